/*
 * Sets up in-app purchases of five consumable premium-currency packs, each keyed by store product
 * id with its qbit count, icon and blurb. The lazily built singleton registers every key and
 * starts UnityPurchasing.Initialize. OnInitialized keeps the store controller and rebuilds the
 * pack table with localized prices. BuyBeebons picks a pack by amount and starts a purchase, and
 * ProcessPurchase credits it through GiveLoots. Failures become analytics events, with dialogs
 * only in non-debug builds.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using System;
using LitJson;


public class IAPManager : IStoreListener
{
	/// <summary>
	/// cost holds a price only after OnInitialized replaces this table with the store's localized
	/// strings.
	/// </summary>
	public Dictionary<string, pcBuyableInfo> incrediblyInsecurePremiumCurrencyData;

	//table for all products and id's to feed a dictionary for new prices
	public class pcBuyableInfo
	{
		public int numberOfQbits;
		public string cost;
		public string blurb;
		public string iconName;

		public pcBuyableInfo(int qbitsCount, string currencyCost, string icon, string adText = "")
		{
			this.numberOfQbits = qbitsCount;
			this.cost = currencyCost;
			this.blurb = adText;
			this.iconName = icon;
		}
	}
	public Dictionary<string, ProductDefinition> products = new Dictionary<string, ProductDefinition>();

	private static string qb125PackIcon = "ico_PCPack_01";
	private static string qb280PackIcon = "ico_PCPack_02";
	private static string qb700PackIcon = "ico_PCPack_03";
	private static string qb2000PackIcon = "ico_PCPack_04";
	private static string qb5600PackIcon = "ico_PCPack_05";

	private IAPManager()
	{
		incrediblyInsecurePremiumCurrencyData = new Dictionary<string, pcBuyableInfo>();

		//prod
		incrediblyInsecurePremiumCurrencyData.Add("com.selvavik.brasarix.beebon125", new pcBuyableInfo(125, string.Empty, qb125PackIcon, "Bargain!"));
		incrediblyInsecurePremiumCurrencyData.Add("com.selvavik.brasarix.beebon280", new pcBuyableInfo(280, string.Empty, qb280PackIcon, string.Empty));
		incrediblyInsecurePremiumCurrencyData.Add("com.selvavik.brasarix.beebon700", new pcBuyableInfo(700, string.Empty, qb700PackIcon, string.Empty));
		incrediblyInsecurePremiumCurrencyData.Add("com.selvavik.brasarix.beebon2000", new pcBuyableInfo(2000, string.Empty, qb2000PackIcon, string.Empty));
		incrediblyInsecurePremiumCurrencyData.Add("com.selvavik.brasarix.beebon5600", new pcBuyableInfo(5600, string.Empty, qb5600PackIcon, "Best Deal!"));

		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		foreach (var item in incrediblyInsecurePremiumCurrencyData)
		{
			// productNames is declared below but still exists here, because C# runs field
			// initializers before the constructor body.
			productNames.Add(item.Key);
		}

		foreach (var name in productNames)
		{
			builder.AddProduct(name, ProductType.Consumable);
		}

		// Initialization completes later through OnInitialized or OnInitializeFailed; controller
		// stays null until the first of these succeeds.
		UnityPurchasing.Initialize(this, builder);
	}

	public List<string> productNames = new List<string>();

	private static IAPManager mInstance;
	/// <summary>
	/// The first call builds the instance, and with it registers the products and starts store
	/// initialization.
	/// </summary>
	public static IAPManager Instance()
	{
		if (mInstance == null)
		{
			mInstance = new IAPManager();
		}

		return mInstance;
	}

	public void SetUp()
	{
	}

	private void BuyAThing(string productId)
	{
		if (AnalyticsManager.IsAvailable())
		{
			AnalyticsManager.Instance().RecordEvent(new DeltaDNA.GameEvent("purchaseStarted").AddParam("productID", productId));
		}

		// The outcome arrives later through ProcessPurchase or OnPurchaseFailed.
		controller.InitiatePurchase(productId);
	}




	/// <summary>
	/// Needs an exact qbit count and takes the first match; for example, 700 buys the beebon700
	/// pack, while 600 does nothing at all.
	/// </summary>
	public void BuyBeebons(int amount)
	{
		foreach (var pack in incrediblyInsecurePremiumCurrencyData)
		{
			if (pack.Value.numberOfQbits == amount)
			{
				BuyAThing(pack.Key);
				return;
			}
		}
	}



	private IStoreController controller;
	// 실제 스토어 통신 객체.
	// Unity실제 Store의 interface를 포장한 object임

	private IExtensionProvider extensions;
	// Retailer Store Platform Specific features에 액세스 할 수 있는 대표 개체 입니다. 
	// 예를 들어 Apple App Store를 사용하는 경우 IAppleExtensions 인터페이스를 사용할 수 있습니다. 

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{// 스토어 로딩 완료

		// 디버그 출력, PASS
		Debug.Log("Purchasing Initialisation: PASS");


		// 컨트롤러 재할당
		this.controller = controller;


		// 로컬 가격 데이터로 딕셔너리 갱신
		incrediblyInsecurePremiumCurrencyData = GetLocalisedPricesForProductCatalog(this.controller);

		// 스토어 리턴 값 할당.
		this.extensions = extensions;
	}

	public Dictionary<string, pcBuyableInfo> GetLocalisedPricesForProductCatalog(IStoreController controller)
	{
		Dictionary<string, pcBuyableInfo> loweredKeysToNewData = new Dictionary<string, pcBuyableInfo>();

		// Keeps only products found both in the store catalog and in the current table. A pack the
		// store does not return drops out of the new table, so BuyBeebons and GiveLoots stop
		// knowing it.
		foreach (var item in controller.products.all)
		{
			var productId = item.definition.id;
			var newPrice = item.metadata.localizedPriceString;

			if (incrediblyInsecurePremiumCurrencyData.ContainsKey(productId))
			{
				pcBuyableInfo current = incrediblyInsecurePremiumCurrencyData[productId];
				pcBuyableInfo newData = new pcBuyableInfo(current.numberOfQbits, newPrice,
				  current.iconName, current.blurb);

				loweredKeysToNewData.Add(productId, newData);
			}
		}
		return loweredKeysToNewData;
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// The failure reason is not used; debug builds show no dialog.
		if (!Debug.isDebugBuild)
			DialogFactory.ShowPurchasingInitialisationFailureDialog();
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		string productId = args.purchasedProduct.definition.id;
		// The product is looked up again in the controller's catalog by the purchased id.
		Product product = controller.products.WithID(productId);

		if (product == null)
		{
			LogPurchaseFailure(productId, "unrecognized");
		}

		else if (product.availableToPurchase)
		{//purchase successful
			GiveLoots(product);
			//Instead of manually calling ConfirmPendingPurchase, we can just select PurchaseProcessingResults.Complete

			Debug.Log(string.Format("ProcessPurchase: PASS. Product '{0}'", productId));

			if (AnalyticsManager.IsAvailable())
			{
				AnalyticsManager.Instance().RecordEvent(new DeltaDNA.GameEvent("purchaseSucceeded").AddParam("productID", productId));
			}
		}

		else
		{
			Debug.Log(string.Format("ProcessPurchase: FAIL. Product '{0}' not available for purchase.", productId));
			LogPurchaseFailure(productId, "unavailable");
		}
		// Complete is returned on every path, so the store treats the transaction as finished even
		// when nothing was credited.
		return PurchaseProcessingResult.Complete;
	}

	// 구매 실패시 호출 함수
	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
		if (!Debug.isDebugBuild)
		{
			string reason = Enum.GetName(typeof(PurchaseFailureReason), p);
			LogPurchaseFailure(i.definition.id, reason);
			// A cancellation is logged like any failure but shows no dialog.
			switch (p)
			{
				case PurchaseFailureReason.UserCancelled: //the user canceled the purchase
					//user closed the dialog, or selected cancel
					break;
				default:
					DialogFactory.ShowPurchasingFailureDialog();
					break;
			}
		}
	}

	public void LogPurchaseFailure(string productId, string reason)
	{
		if (AnalyticsManager.IsAvailable())
		{
			AnalyticsManager.Instance().RecordEvent(new DeltaDNA.GameEvent("purchaseFailed").AddParam("productID", productId).AddParam("reason", reason));
		}
	}

	// Purchasing successfully, give product to player
	public void GiveLoots(Product product)
	{
		var productId = product.definition.id;

		// An id missing from the table credits nothing but still queues a save.
		if (incrediblyInsecurePremiumCurrencyData.ContainsKey(productId))
		{
			CurrencyItemInfo premiumCurrency = CoreController.Instance().GetPremiumCurrencyItemInfo();
			premiumCurrency.AddToUser(incrediblyInsecurePremiumCurrencyData[productId].numberOfQbits);
			CoreController.Instance().GetUiManager().UpdatePremiumCurrencyDisplay();
		}
		CoreController.Instance().QueueSaveLevel();
	}

	/// <summary>
	/// Because of Conditional, calls to Log are dropped at compile time unless IAP_MANAGER_DEBUG is
	/// defined.
	/// </summary>
	[System.Diagnostics.Conditional("IAP_MANAGER_DEBUG")]
	public void Log(string s)
	{
		Debug.Log("#iap# " + s);
	}

	public static string ACH_DO_THE_THING = "ACHIEVEMENT_ID_PLACEHOLDER_1";
	public static string ACH_ANOTHER_THING = "ACHIEVEMENT_ID_PLACEHOLDER_2";
	public static string ACH_YOU_DID_A_THIRD_THING = "ACHIEVEMENT_ID_PLACEHOLDER_3";
	public static string ACH_UNSTOPPABLE_THING_MACHINE = "ACHIEVEMENT_ID_PLACEHOLDER_4";
	public static string ACH_THE_FINAL_THING = "ACHIEVEMENT_ID_PLACEHOLDER_5";

	public static string ACH_TESTING_DO_THE_THING = "TEST_ACHIEVEMENT_ID_PLACEHOLDER_1";
	public static string ACH_TESTING_ANOTHER_THING = "TEST_ACHIEVEMENT_ID_PLACEHOLDER_2";
	public static string ACH_TESTING_YOU_DID_A_THIRD_THING = "TEST_ACHIEVEMENT_ID_PLACEHOLDER_3";
	public static string ACH_TESTING_UNSTOPPABLE_THING_MACHINE = "TEST_ACHIEVEMENT_ID_PLACEHOLDER_4";
	public static string ACH_TESTING_THE_FINAL_THING = "TEST_ACHIEVEMENT_ID_PLACEHOLDER_5";
}
