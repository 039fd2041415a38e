using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main hub (UIManager.mainHubPrefab): a column of shop category toggles and a panel listing
/// the items of the open category, which are dragged from there into the world. The Messages
/// category opens the news panel instead, and the PremiumCurrency category lists the packs of
/// premium currency for sale. A touch in the world closes the panel.
/// </summary>
public class MainHubMenu : MonoBehaviour
{
	public RectTransform categoryColumn;
	public GameObject itemPanel;
	public Transform itemList;
	public Text categoryTitle;
	public Text playerLevelText;
	/// <summary>
	/// The button made for each item of the open category (with an InventoryItemButtonInfo).
	/// </summary>
	public GameObject itemButtonPrefab;

	private MainHubUiCategory[] categories = new MainHubUiCategory[0];
	private ShopCategoryType lastSelectedCategory;
	private ShopCategoryType openCategory;
	private bool isOpen;

	public bool IsOpen
	{
		get { return isOpen; }
	}

	/// <summary>
	/// The width of the category column, which an open hub covers on the left of the screen.
	/// </summary>
	public float CategoryWidth
	{
		get { return UIUtils.GetWidth(categoryColumn); }
	}

	void Awake()
	{
		categories = GetComponentsInChildren<MainHubUiCategory>(true);
		foreach (MainHubUiCategory category in categories)
		{
			ShopCategoryType type = category.CategoryType;
			Toggle toggle = category.GetComponentInChildren<Toggle>(true);
			if (toggle)
			{
				toggle.onValueChanged.AddListener(on => OnCategoryToggled(type, on));
			}
		}
		if (categories.Length > 0)
		{
			lastSelectedCategory = categories[0].CategoryType;
		}
		if (itemPanel)
		{
			itemPanel.SetActive(false);
		}
		// The level shown on the hub is the one LevelUpManager keeps up to date.
		if (playerLevelText && UIManager.Instance())
		{
			UIManager.Instance().playerLevelText = playerLevelText;
		}
	}

	void OnCategoryToggled(ShopCategoryType type, bool on)
	{
		if (on)
		{
			ShowCategory(type, true);
		}
		else if (isOpen && openCategory == type)
		{
			Close();
		}
	}

	/// <summary>
	/// The category entry of that type (its toggle is among its children); null if the hub has
	/// none.
	/// </summary>
	public MainHubUiCategory GetCategoryOfType(ShopCategoryType type)
	{
		foreach (MainHubUiCategory category in categories)
		{
			if (category.CategoryType == type)
			{
				return category;
			}
		}
		return null;
	}

	public void ShowLastSelectedCategory()
	{
		ShowCategory(lastSelectedCategory, true);
	}

	/// <summary>
	/// Opens the hub on a category: its toggle is on and the others off, and its items are listed.
	/// </summary>
	public void ShowCategory(ShopCategoryType type, bool playAudio)
	{
		lastSelectedCategory = type;
		openCategory = type;
		isOpen = true;
		SetToggles(type, true);

		if (playAudio && AudioManager.Instance())
		{
			AudioManager.Instance().Play2DAudioOnSourcePool("UI_MENU_APPEAR", -1, AudioManager.MixerGroupType.Ui);
		}
		if (QuestManager.Instance() != null)
		{
			QuestManager.Instance().SomethingHappened(BrasarixEvent.TapMainHudCategory, type.ToString(), string.Empty, 1);
		}

		if (type == ShopCategoryType.Messages)
		{
			if (itemPanel)
			{
				itemPanel.SetActive(false);
			}
			NewsMenuBehaviour.ShowNewsMenu();
			return;
		}

		ListItems(type);
		if (itemPanel)
		{
			itemPanel.SetActive(true);
		}
	}

	public void Close()
	{
		isOpen = false;
		if (itemPanel)
		{
			itemPanel.SetActive(false);
		}
		SetToggles(openCategory, false);
	}

	void SetToggles(ShopCategoryType type, bool on)
	{
		foreach (MainHubUiCategory category in categories)
		{
			Toggle toggle = category.GetComponentInChildren<Toggle>(true);
			if (toggle)
			{
				toggle.SetIsOnWithoutNotify(on && category.CategoryType == type);
			}
		}
	}

	void ListItems(ShopCategoryType type)
	{
		if (!itemList)
		{
			return;
		}
		foreach (Transform old in itemList)
		{
			old.gameObject.SetActive(false);
			Destroy(old.gameObject);
		}

		ShopCategory shopCategory = null;
		ShopDefinitionData shop = CoreController.Instance() ? CoreController.Instance().shopData : null;
		if (shop && shop.shopCategoriesList != null)
		{
			shopCategory = shop.GetShopCategory(type);
		}

		if (categoryTitle)
		{
			categoryTitle.text = shopCategory != null && shopCategory.CategoryLabelAbove.HasValue()
				? shopCategory.CategoryLabelAbove
				: string.Join(" ", StringUtil.SplitCamelCase(type.ToString()));
		}

		if (type == ShopCategoryType.PremiumCurrency)
		{
			ListPremiumCurrencyPacks();
			return;
		}

		if (shopCategory == null || shopCategory.itemList == null || !itemButtonPrefab)
		{
			return;
		}
		foreach (ItemBaseInfo item in shopCategory.itemList)
		{
			GameObject button = Instantiate(itemButtonPrefab);
			button.transform.SetParent(itemList, false);
			button.name = "btn_Item_" + item.name;
			button.EnsureComponent<InventoryItemButtonInfo>().SetItem(item);
		}
	}

	/// <summary>
	/// One buy button per pack the store sells, smallest first.
	/// </summary>
	void ListPremiumCurrencyPacks()
	{
		List<IAPManager.pcBuyableInfo> packs = new List<IAPManager.pcBuyableInfo>(IAPManager.Instance().incrediblyInsecurePremiumCurrencyData.Values);
		packs.Sort((a, b) => a.numberOfQbits.CompareTo(b.numberOfQbits));
		foreach (IAPManager.pcBuyableInfo pack in packs)
		{
			int amount = pack.numberOfQbits;
			GameObject row = new GameObject("btn_Buy_" + amount, typeof(RectTransform), typeof(Image), typeof(Button), typeof(BuyButton));
			row.transform.SetParent(itemList, false);
			row.GetComponent<Image>().sprite = Resources.Load<Sprite>(pack.iconName);
			BuyButton buyButton = row.GetComponent<BuyButton>();
			row.GetComponent<Button>().onClick.AddListener(() =>
			{
				if (AudioManager.Instance())
				{
					AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_YES", -1, AudioManager.MixerGroupType.Ui);
				}
				buyButton.Buy(amount);
			});

			GameObject label = new GameObject("txt_PackAmount", typeof(RectTransform), typeof(Text));
			label.transform.SetParent(row.transform, false);
			label.GetComponent<Text>().text = StringUtil.JoinIfValue(" ", new string[] { amount + " Beebons", pack.cost, pack.blurb });
		}
	}

	// A touch in the world puts the hub away so the world can be seen.

	public void HandleTouchTap()
	{
		if (isOpen)
		{
			Close();
		}
	}

	public void HandleTapnHold()
	{
		if (isOpen)
		{
			Close();
		}
	}

	public void HandleTapnHoldDrag()
	{
		if (isOpen)
		{
			Close();
		}
	}

	/// <summary>
	/// Opens the hub on the premium currency packs.
	/// </summary>
	public static void ShowPremiumCurrencyBuyMenu()
	{
		UIManager.Instance().GetMainHubUiController().ShowCategory(ShopCategoryType.PremiumCurrency, true);
	}
}
