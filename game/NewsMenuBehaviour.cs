/*
 * Builds the news menu from the PFB_News prefab. It marks unseen engagements as seen, wires the
 * exit button, and adds one row for each collectable engagement. Rows with a reward use the
 * image-and-button prefab, and their Collect button claims the reward and rebuilds the list. Each
 * row's destroy action is stored so that the next Refresh can remove it before building new rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using I2.Loc;

public class NewsMenuBehaviour : MonoBehaviour
{
    /// <summary>
    /// Child object and prefab names searched for or instantiated inside the menu.
    /// </summary>
    private readonly string vlgNewsitems = "vlg_NewsItems";
    private readonly string pfbNewsImglTitlebodyButr = "PFB_News_ImgL_TitleBody_ButR";
    private readonly string pfbNewsTitlebody = "PFB_News_TitleBody";
    private readonly string imgNewsitem = "img_NewsItem";
    private readonly string txtTitle = "txt_Title";
    private readonly string txtBody = "txt_Body";
    private readonly string txtButtontext = "txt_ButtonText";
    private readonly string btnNewsitem = "btn_NewsItem";

    /// <summary>
    /// Cleanup actions for the rows built by the last Refresh.
    /// </summary>
    private List<Action> refreshActions = new List<Action>();

    private static readonly string PfbNews = "PFB_News";
    public static NewsMenuBehaviour Create()
    {
        GameObject newsMenu = GameObject.Instantiate(Resources.Load(PfbNews)) as GameObject;
        // Init runs at creation and returns this, so Create hands back a menu that is already
        // shown.
        return newsMenu.AddComponent<NewsMenuBehaviour>().Init();
    }

    public static GameObject ShowNewsMenu()
    {
        return Create().gameObject;
    }

    NewsMenuBehaviour Init()
    {
        Brasarix.EngagementManager.Instance.SetUnseenToSeen();

        var exitButton = gameObject.Search("btn_Exit", false);
        if (exitButton == null)
        {
            exitButton = gameObject.Search("btn_Exit ", false); // incorrect spelling seems to have snuck in
        }

        // Closing untoggles the Messages category toggle in the main hub, plays a click sound and
        // closes this menu.
        exitButton.GetComponent<Button>().onClick.AddListener(() =>
        {
            var newsButton = UIManager.Instance().GetMainHubUiController().GetCategoryOfType(ShopCategoryType.Messages);
            newsButton.GetComponentInChildren<Toggle>().isOn = false;
            AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_NO", -1, AudioManager.MixerGroupType.Ui);
            SystemUIManager.Instance.CloseMenu(gameObject);
        });

        gameObject.SetTextOnComponent("txt_NewsTitle", "HUD_News".GetLocalizedString());

        Refresh();

        SystemUIManager.Instance.ShowMenu(gameObject);
        return this;
    }

    void Refresh()
    {
        // The old rows are destroyed before new ones are added, so rows are not duplicated between
        // refreshes.
        foreach (var action in refreshActions)
        {
            action();
        }

        refreshActions = new List<Action>();

        foreach (var engagement in Brasarix.EngagementManager.Instance.GetActiveEngagements())
        {
            if (engagement.Collectable)
            {
                AddEngagement(engagement);
            }
        }
    }

    void AddEngagement(Brasarix.Engagement engagement)
    {
        var rewardCost = engagement.GetReward();
        var showReward = rewardCost != null;
        // A non-null reward picks the prefab with an image and a Collect button; otherwise the row
        // has only a title and body.
        var prefab = showReward ? pfbNewsImglTitlebodyButr : pfbNewsTitlebody;
        var newsMenu = gameObject.Search(vlgNewsitems, false).AddMenu(prefab);
        refreshActions.Add(() => Destroy(newsMenu));
        string reward, itemLocalizedName, itemLocalizedTerm;

        if (showReward)
        {
            // The plural term is tried first; when it is missing, the HUD_ variant is tried
            // instead, then the singular term.
            itemLocalizedTerm = rewardCost.item.localizedDisplayName + "s"; // plural some items (e.g. Dark Growth), most items otherwise don't exist in the dictionary with an "s" so will fall back to singular MNU version
            
			// if we haven't found it, look under the 'HUD_' version (e.g. Dark Growth is defined in HUD_)
            if (!LocalizationManager.TryGetTermTranslation(itemLocalizedTerm, out itemLocalizedName))
            {
                // This swap only changes terms that contain "MNU_".
                itemLocalizedTerm = itemLocalizedTerm.Replace("MNU_", "HUD_");
                // If all three lookups fail, itemLocalizedName has no translation and the message is
                // formatted without a real name.
                if (!LocalizationManager.TryGetTermTranslation(itemLocalizedTerm, out itemLocalizedName))
                {
                    LocalizationManager.TryGetTermTranslation(rewardCost.item.localizedDisplayName, out itemLocalizedName);
                }
            }

            // The amount and the item name are passed as the message's format arguments.
            reward = engagement.Message.GetLocalizedString(rewardCost.amount.ToString(), itemLocalizedName);
        }
        else
        {
            reward = engagement.Message.GetLocalizedString();
        }

        var heading = engagement.Heading.GetLocalizedString();

        newsMenu.SetTextOnComponent(txtTitle, heading);
        newsMenu.SetTextOnComponent(txtBody, reward);

        if (showReward)
        {
            newsMenu.SetImageOnComponent(imgNewsitem, rewardCost.item.normalIcon);
            newsMenu.SetTextOnComponent(txtButtontext, "BUT_Collect".GetLocalizedString());

            var button = newsMenu.Search<Button>(btnNewsitem);
            if (engagement.Collectable)
            {
                button.onClick.AddListener(() => { CollectReward(engagement); });
            }

            // The button is disabled when the engagement cannot be collected.
            button.interactable = engagement.Collectable;
        }
    }

    void CollectReward(Brasarix.Engagement engagement)
    {
        // After collecting, Refresh rebuilds the list, which drops the engagement once it is no
        // longer Collectable.
        engagement.CollectReward();
        Refresh();
    }
}
