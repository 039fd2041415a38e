using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gem storage panel of the storage bar: a button per weather gem in the inventory with the
/// amount held. Tapping a gem shows its name and amount; any tap in the world clears that again
/// (TouchHandler).
/// </summary>
public class StorageMenu : MonoBehaviour
{
	private static StorageMenu mInstance;

	/// <summary>
	/// The panel naming the gem last tapped, and its two texts.
	/// </summary>
	public GameObject gemInfo;
	public Text gemInfoName;
	public Text gemInfoAmount;

	/// <summary>
	/// Where the gem buttons are built.
	/// </summary>
	public Transform gemList;

	private ItemBaseInfo shownGem;
	private readonly List<KeyValuePair<ItemBaseInfo, Text>> gemAmounts = new List<KeyValuePair<ItemBaseInfo, Text>>();

	public static StorageMenu Instance()
	{
		if (!mInstance)
		{
			mInstance = FindObjectOfType<StorageMenu>();
		}
		return mInstance;
	}

	void Start()
	{
		ClearGemInfo();
		BuildGemButtons();
	}

	void BuildGemButtons()
	{
		CoreController core = CoreController.Instance();
		if (!gemList || !core || !core.coreControllerData || !core.coreControllerData.inventoryData)
		{
			return;
		}

		foreach (ItemBaseInfo item in core.coreControllerData.inventoryData.inventoryItemsList)
		{
			if (!(item is WeatherGemDefinitionData))
			{
				continue;
			}
			ItemBaseInfo gem = item;
			GameObject button = new GameObject("btn_Gem_" + gem.name, typeof(RectTransform), typeof(Image), typeof(Button));
			button.transform.SetParent(gemList, false);
			button.GetComponent<Image>().sprite = gem.normalIcon;
			button.GetComponent<Button>().onClick.AddListener(() => ShowGemInfo(gem));

			GameObject amount = new GameObject("txt_Amount", typeof(RectTransform), typeof(Text));
			amount.transform.SetParent(button.transform, false);
			amount.GetComponent<Text>().text = gem.GetUserAmount().ToString();
			gemAmounts.Add(new KeyValuePair<ItemBaseInfo, Text>(gem, amount.GetComponent<Text>()));
		}
	}

	void Update()
	{
		// Amounts follow the storage as gems are gained and spent.
		foreach (KeyValuePair<ItemBaseInfo, Text> gemAmount in gemAmounts)
		{
			if (gemAmount.Value)
			{
				gemAmount.Value.text = gemAmount.Key.GetUserAmount().ToString();
			}
		}
		if (shownGem && gemInfoAmount)
		{
			gemInfoAmount.text = shownGem.GetUserAmount().ToString();
		}
	}

	public void ShowGemInfo(ItemBaseInfo gem)
	{
		shownGem = gem;
		if (gemInfoName)
		{
			gemInfoName.text = gem.displayName;
		}
		if (gemInfoAmount)
		{
			gemInfoAmount.text = gem.GetUserAmount().ToString();
		}
		if (gemInfo)
		{
			gemInfo.SetActive(true);
		}
	}

	public void ClearGemInfo()
	{
		shownGem = null;
		if (gemInfo)
		{
			gemInfo.SetActive(false);
		}
	}
}
