/*
 * Builds a sticker book menu with one image per fermion definition. Types with no recorded events
 * are dimmed, and those flagged in a bit mask get a pulse effect. OnShow adds the title and grid
 * prefabs and collects every Image under this object. It then matches each definition's type to an
 * image by sprite name segments, caching matches by lower-cased type. FirstTime and OnClose work
 * through the event database and quest singletons by event name.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BookOfHadronHandler : MonoBehaviour
{
    public static string BOOKOFHADRON_EventName = "BOOKOFHADRON";

    static public bool FirstTime { get { return (EventDatabase.Instance.Count(BOOKOFHADRON_EventName) == 0); } }

    static void OnClose()
    {
        QuestManager.Instance().SomethingHappened("CLOSEBOOKOFHADRON", 1);
    }


    void OnShow(int pulseMask = 0)
    {
        AudioManager.Instance().Play2DAudioOnSourcePool("UI_MENU_APPEAR", -1, AudioManager.MixerGroupType.Ui);

        // Get the fermion definitions
        FermionDefinitionData l_DefinitionData = CoreController.Instance().fermionDefinitionData;

        UIUtils.AddMenuItem(gameObject, "txt_Title_72pt").GetComponent<Text>().text = "Sticker Book";
        UIUtils.AddMenuItem(gameObject, "boh_ItemGroup01"); // fermion grid as child of parent

        // Populate the fermions
        allImages = GetComponentsInChildren<Image>();

        // Images are gathered after the grid prefab is added so its children can be found. Bit i
        // of pulseMask selects definition i: pulseMask 5 (binary 101) pulses the first and third
        // definitions.
        for (int i = 0; i < l_DefinitionData.fermionDefinitionList.Count; i++)
        {
            FermionDefinition l_Def = l_DefinitionData.fermionDefinitionList[i];
            Image l_Image = GetImageFromFermionId(l_Def.type.ToString());
            if (l_Image)
            {
                int eventMask = (1 << i);
                if ((eventMask & pulseMask) != 0)
                {
                    l_Image.gameObject.AddComponent<PulseMe>();
                }
                int l_Count = EventDatabase.Instance.Count(l_Def.type.ToString());
                // A fermion with a count of zero or below gets alpha unearnedAlpha/255, so the
                // default 50 gives about 0.2. Earned fermions are fully opaque.
                l_Image.color = new Color(1.0f, 1.0f, 1.0f, ((l_Count <= 0) ? unearnedAlpha / 255.0f : 1.0f));
            }
        }
    }

    /// <summary>
    /// Searches allImages only on a cache miss. Failed lookups are not stored, so an id with no
    /// matching image is searched again on every call.
    /// </summary>
    Image GetImageFromFermionId(string fermionId)
    {
        string key = fermionId.ToLower();
        if (!images.ContainsKey(key))
        {
            Image image = FindImageForId(key);
            if (image)
            {
                images[key] = image;
            }
        }
        if (images.ContainsKey(key))
            return images[key];
        return null;
    }

    Image FindImageForId(string id)
    {
        foreach (Image image in allImages)
        {
            // A sprite named, for example, "boh_quark_up" splits into segments, and any segment
            // equal to the lower-cased id counts as a match. The first matching image in allImages
            // wins.
            string[] split = image.sprite.name.Split('_');
            if (ArrayUtil.FindIndex(split, (string w) => w.ToLower() == id) != -1)
            {
                return image;
            }
        }
        return null;
    }



    Image[] allImages = null;
    Dictionary<string, Image> images = new Dictionary<string, Image>();
    /// <summary>
    /// Alpha on a 0–255 scale, applied to fermions with no recorded events.
    /// </summary>
    public int unearnedAlpha = 50;
}
