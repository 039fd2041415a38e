/*
 * Drives the heads-up display by running scripted input through the test host, using commands such
 * as "wait", "click", "tap" and "show". It then inspects the "show" dump of object paths and
 * texts, or the live components. Many tests first call CompleteQuests, because the hub, storage
 * bar and shop only appear after that. Static switches such as the test-purchase flag, the
 * free-everything cheat and location access are always restored in finally blocks, so one test
 * cannot leak into the next. A shared helper places shrines in view and returns their screen
 * points for taps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The HUD on the main canvas, the menus it opens, the shop and purchases.</summary>
public class HudTests : GameTest
{
	static UIManager UI { get { return UIManager.Instance(); } }
	static ItemBaseInfo Stardust { get { return CoreController.Instance().GetStardustItemInfo(); } }
	static ItemBaseInfo Beebons { get { return CoreController.Instance().GetPremiumCurrencyItemInfo(); } }

	/// <summary>Places a shrine from its data close in front of the camera, above the hills; returns it and where it shows on the screen.</summary>
	PocoShrine Place(string data, float x, out Vector3 onScreen)
	{
		// The ground height is taken from the KnowledgeTree object, and the shrine is set 3 units
		// above it at z = -12.
		float ground = Engine.SceneObjects().First(g => g.name == "KnowledgeTree").transform.position.y;
		var shrine = (PocoShrine)Poco.Factory.CreateFromData(Resources.Load<ShrineData>(data), new Vector3(x, ground + 3f, -12f), 0f);
		// One frame passes before the shrine's position is projected to the screen.
		Host.Step();
		onScreen = Camera.main.WorldToScreenPoint(shrine.Position);
		return shrine;
	}

	[Fact]
	public void HudComesWithTheQuestsAndItsCounterFollowsThePremiumCurrency()
	{
		// Before the quests are complete, the dump shows only the home button, with no storage bar
		// and no hub.
		string before = Run("wait 0.5\nshow\n");
		Assert.Contains("PFB_HomeButton(Clone)/txt_Home: Home", before);
		Assert.DoesNotContain("PFB_StorageBar", before);
		Assert.DoesNotContain("PFB_MainHub", before);

		CompleteQuests();
		string after = Run("wait 0.5\nshow\n");
		Assert.Contains("MainCanvas(Clone)/PFB_MainHub(Clone)/hlg_Categories/tgl_Shelters/txt_Label: Shelters", after);
		Assert.Contains("PFB_MainHub(Clone)/btn_PlayerLevelNumber/txt_PlayerLevelNumber: 1", after);
		Assert.Contains("PFB_StorageBar(Clone)/PFB_GemStorage(Clone)/glg_Gems/btn_Gem_SunGem/txt_Amount: 0", after);
		Assert.Contains("PFB_StorageBar(Clone)/ctn_PremiumCurrency/PFB_PremiumCurrency(Clone)/txt_PremiumCurrencyAmount: 0", after);
		// Completing the quests also leaves the storage bar's animator flag "open" set.
		Assert.True(UI.storageBar.GetComponent<Animator>().GetBool("open"));
		// Asked to stay open during a quick show's hold, the bar stays open.
		var timer = new GemStorageTimer(UI.storageBar.GetComponent<Animator>());
		// A quick show followed by Show(true) asks the bar to stay open, so it is still open after
		// its short hold would have run out.
		timer.QuickShow();
		timer.Show(true);
		Run("wait 0.1\n");
		Assert.True(UI.storageBar.GetComponent<Animator>().GetBool("open"));
		Assert.True(UI.pcStoreButton.GetComponent<Button>().interactable);

		Beebons.AddToUser(40);
		// After crediting 40 Beebons, the display is refreshed explicitly before the dump reads
		// it.
		UI.UpdatePremiumCurrencyDisplay();
		Assert.Contains("txt_PremiumCurrencyAmount: 40", Run("show\n"));
	}

	[Fact]
	public void HubOpensOnItsCategoriesClosesOnAWorldTapAndLocks()
	{
		CompleteQuests();
		// Clicking a category toggle opens the hub on that category, and clicking another switches
		// category. Clicking the open category again closes the hub.
		string shelters = Run("wait 0.5\nclick tgl_Shelters\nshow\n");
		Assert.True(UI.MainHubOpen);
		Assert.Contains("pnl_Items/txt_CategoryTitle: Shelters", shelters);
		Assert.Contains("glg_Items/btn_Item_UpQuarkShelter/txt_ItemCost: 100 Stardust", shelters);
		Assert.Contains("txt_CategoryTitle: Bombs", Run("click tgl_Bombs\nshow\n"));
		Run("click tgl_Bombs\n");
		Assert.False(UI.MainHubOpen);

		// Reopening the hub remembers the last category, Bombs.
		UI.OpenMainHub();
		Assert.True(UI.GetMainHubUiController().GetCategoryOfType(ShopCategoryType.Bombs).IsOpen());
		// The tap at screen point (1000, 300) lands outside the hub and closes it.
		Run("tap 1000 300\n");
		Assert.False(UI.MainHubOpen);

		var level = UI.GetMainHubUiController().gameObject.Search<Button>("btn_PlayerLevelNumber");
		UI.OpenMainHub();
		// Locking closes an open hub and disables the level button until the hub is unlocked.
		UI.LockMainHub();
		Assert.False(UI.MainHubOpen);
		Assert.False(level.interactable);
		UI.UnlockMainHub();
		Assert.True(level.interactable);
	}

	[Fact]
	public void StoryMenuTurnsGameplayTouchOffUntilItCloses()
	{
		Vector3 pad;
		Place("Shrines/SunShrine", 2f, out pad);
		// The shrine is tapped first, opening the story panel. A tree tap while the story is open
		// brings up no Knowledge Tree menu.
		string story = Run("tap " + pad.x + " " + pad.y + "\nshow\n" + TapTree() + "show\n");
		Assert.Contains("StoryCanvas(Clone)/pnl_Story/txt_StoryTitle: Sunny", story);
		Assert.DoesNotContain("Knowledge Tree", story);
		// After the story is closed and 0.3 s have passed, the same tree tap opens the tree menu,
		// and exactly one CloseStoryPanel event has been logged.
		Assert.Contains("txt_Title: Knowledge Tree", Run("click btn_Close\nwait 0.3\n" + TapTree() + "show\n"));
		Assert.Equal(1, EventDatabase.Instance.Count("CloseStoryPanel"));
	}

	[Fact]
	public void MessageErrorAndFailureDialogsShowTheirTextsAndCloseWithTheirButtons()
	{
		GenericMenuHandler.ShowOneButtonMenu("Hello", "A message.", "Fine");
		// The dump runs before and after the click. btn_Resizable_76H is the message's single
		// button.
		string shown = Run("show\nclick btn_Resizable_76H\nwait 0.1\nshow\n");
		Assert.Contains("PFB_GenericMessageMenu_SM(Clone)/txt_Body_32: A message.", shown);
		Assert.Contains("btn_Resizable_76H/txt_ButtonText: Fine", shown);
		// Only the text from the last error-canvas section onward is searched, so this checks that
		// the message is gone after the click.
		Assert.DoesNotContain("A message.", shown.Substring(shown.LastIndexOf("[ErrorCanvas")));
		// A no-button menu's exit runs the caller's action.
		bool exited = false;
		GenericMenuHandler.ShowNoButtonMenu("Hush", "No buttons.", menu => exited = true);
		Run("wait 2\nclick btn_Exit\n");
		// Clicking the exit of a no-button menu calls the action passed in, with the menu as its
		// argument.
		Assert.True(exited);

		bool retried = false;
		// Clicking the exit of the retry dialog runs the retry action and then removes the dialog.
		DialogFactory.ShowRetryFailureDialog(() => retried = true);
		string error = Run("show\nclick btn_Exit\nwait 0.1\nshow\n");
		Assert.Contains("ErrorCanvas(Clone)/PFB_GenericMessageMenu_SM(Clone)/txt_Title_48: Server Error", error);
		Assert.True(retried);
		Assert.DoesNotContain("Server Error", error.Substring(error.LastIndexOf("[ErrorCanvas")));

		DialogFactory.ShowRewardedVideoFailureDialog();
		Assert.Contains("txt_Title_48: Could Not Play Advert", Run("show\n"));
		// Clearing the error canvas dismisses the advert failure dialog without any click.
		Object.FindObjectOfType<ErrorCanvas>().Clear();
		Assert.DoesNotContain("Could Not Play Advert", Run("wait 0.1\nshow\n"));
	}

	[Fact]
	public void KnowledgeTreeMenuTellsTheWeatherAndItsLevelUpButtonOpensTheUpgradeMenu()
	{
		// Location access is switched on so the tree menu reports the weather. It is switched off
		// again in the finally block.
		Input.location.isEnabledByUser = true;
		try
		{
			var weather = WeatherManager.Instance();
			weather.temperature = 12f;
			weather.intensityPct[WeatherManager.Condition.RAIN] = 40f;
			string menu = Run(TapTree() + "show\n");
			// A temperature of 12 and rain at 40% produce both the ticker sentence and the 40%
			// intensity label.
			Assert.Contains("PFB_TickerText(Clone)/Content/Text: Your current weather is rainy and 12°C.", menu);
			Assert.Contains("PFB_btn_ActiveWeatherType(Clone)/bse_ButtonIntensityRadial/txt_IntensityPercentage: 40%", menu);
			var ticker = Object.FindObjectOfType<ScrollRect>();
			float scrolled = ticker.horizontalNormalizedPosition;

			weather.intensityPct[WeatherManager.Condition.SUNNY] = 75f;
			// The broadcast rebuilds the active weather buttons to include Sunny. Meanwhile the
			// ticker keeps scrolling, so its position after 0.5 s exceeds the value read earlier.
			weather.BroadcastWeatherChangeNotification();
			Assert.Contains("hlg_ActiveWeatherButtons/PFB_btn_ActiveWeatherType(Clone)/txt_Title: Sunny", Run("wait 0.5\nshow\n"));
			Assert.True(ticker.horizontalNormalizedPosition > scrolled);

			Stardust.AddToUser(100);
			// With exactly 100 stardust, Level Up lists the cost of 100. Confirming spends all of
			// it and starts the tree's upgrade.
			string upgrade = Run("click btn_LevelUp\nshow\n");
			Assert.Contains("PFB_GenericMessageMenu_SM(Clone)/txt_Title_48: Level Up", upgrade);
			Assert.Contains("PFB_hlg_BulletListItem(Clone)/PFB_txt_30pt(Clone): 100", upgrade);
			Run("click btn_Resizable_76H\n");
			Assert.Equal(0, Stardust.GetUserAmount());
			Assert.True(PocoManager.Instance().GetEntanglementShrine().isUpgrading());
		}
		finally
		{
			Input.location.isEnabledByUser = false;
		}
	}

	[Fact]
	public void StickerBookDimsTheCreaturesNotYetEarnedAndPulsesTheMarkedOnes()
	{
		var book = new GameObject("BookOfHadron", typeof(RectTransform));
		book.AddComponent<BookOfHadronHandler>();
		SystemUIManager.Instance.ShowMenu(book);
		// Logging the "UP" event earns that creature, so its icon shows at full alpha while Down
		// stays dimmed at 50/255 ≈ 0.196.
		EventDatabase.Instance.LogEvent("UP");
		// With the mask 1 << 1 = 2 passed to OnShow, the assertions expect Down to pulse and Up
		// not to.
		book.SendMessage("OnShow", 1 << 1);
		Assert.Contains("BookOfHadron/txt_Title_72pt(Clone): Sticker Book", Run("show\n"));
		Image up = book.Search<Image>("ico_Up"), down = book.Search<Image>("ico_Down");
		Assert.Equal(1f, up.color.a);
		Assert.Equal(50f / 255f, down.color.a, 3);
		Assert.Null(up.GetComponent<PulseMe>());
		Assert.NotNull(down.GetComponent<PulseMe>());
	}

	[Fact]
	public void TotemProgressPopupTellsTheTimeLeftAndATapFlipsItsMode()
	{
		Vector3 at;
		var totem = Place("Shrines/SunTotem", -2f, out at).GetFunction<PocoDataTransmitter>();
		totem.HandleTouchTapOnRoot();
		var popup = Object.FindObjectOfType<TotemProgressMenu>();
		// The popup sits at or above the fraction screenMatSize of the screen height.
		Assert.True(popup.transform.position.y >= Screen.height * popup.screenMatSize);
		// Taps on the popup cycle its mode: first nothing is shown, then the time left, then the
		// full info, then nothing again.
		Assert.DoesNotContain("txt_Time", Run("wait 0.5\nshow\n"));
		string time = Run("click PFB_TotemProgressMenu(Clone)\nshow\n");
		// The expected text is built with the same clock formatter, applied to the totem's own
		// remaining time.
		Assert.Contains("PFB_TotemProgressMenu(Clone)/TimeRemaining/txt_Time: " + TimeUtil.SecondsToNiceClockString(totem.TimeRemaining(), true, false), time);
		string full = Run("click PFB_TotemProgressMenu(Clone)\nshow\n");
		Assert.Contains("FullInfo/txt_Summary: <b>Sun Totem</b>\n Collecting at 75% efficiency.", full);
		// The fill is partway, strictly between 0.01 and 0.99.
		Assert.InRange(popup.fillImage.fillAmount, 0.01f, 0.99f);
		Run("click PFB_TotemProgressMenu(Clone)\n");
		Assert.False(popup.timeRemaining.activeSelf || popup.fullInfo.activeSelf);
	}

	[Fact]
	public void RewardPopupNamesThePlayerAndCollectRunsTheActionThenCloses()
	{
		int collected = 0;
		// The collect action counts its calls, and the popup shows the player name and gem amount
		// passed in.
		TreeUpgradeRewardMenu.ShowTreeUpgradeRewardMenu("Alice", 25, "http://avatar", () => collected++);
		string shown = Run("show\nclick btn_Collect\nwait 0.1\nshow\n");
		Assert.Contains("PFB_KickBack(Clone)/pnl_Reward/txt_PlayerName: Alice", shown);
		Assert.Contains("pnl_Reward/txt_GemAmount: 25", shown);
		Assert.Equal(1, collected);
		// In the last main-canvas section of the dump, the popup and its name are gone after
		// Collect.
		Assert.DoesNotContain("Alice", shown.Substring(shown.LastIndexOf("[MainCanvas")));
	}

	[Fact]
	public void MenuHelpersBuildInfoCostAndRewardPanelsAndPlaceMenus()
	{
		UIUtils.ShowInfoMenu("About", "Some words.");
		var menu = GenericMenuHandler.CreateCenteredMenu("PFB_GenericMessageMenu_SM");
		// The menu, with its open-menu bool attached, then receives a cost panel and a reward
		// panel before it is shown.
		UIUtils.AddOpenMenuBool(menu, "QUARK");
		string heard = "";
		menu.GetComponent<CallBackBehaviour>().callOnStart = () => heard += "start ";
		menu.GetComponent<CallBackBehaviour>().callOnUpdate = () => heard += "update ";
		menu.AddCostPanel("It costs", new List<CurrencyCost> { new CurrencyCost(Stardust, 40) });
		menu.AddRewardPanel("You get", new List<CurrencyCost> { new CurrencyCost(Beebons, 7) });
		SystemUIManager.Instance.ShowMenu(menu);
		string shown = Run("show\n");
		Assert.Contains("gmu_InfoVerticalResizer(Clone)/PFB_txt_32pt(Clone): Some words.", shown);
		Assert.Contains("PFB_vlg_Cost(Clone)/glg_Cost/PFB_Icon50x50_Text_36pt(Clone)/txt_Amount: 40", shown);
		Assert.Contains("PFB_vlg_Rewards(Clone)/PFB_txt_48pt(Clone): You get", shown);
		Host.Step();
		// One frame after showing, the start callback has fired and then the update callback.
		Assert.StartsWith("start update ", heard);

		// Reporting a tap anywhere advances the quest, so the hint now points at the QuarkDrag
		// goal.
		QuestManager.Instance().SomethingHappened(BrasarixEvent.TapAnywhere, string.Empty, string.Empty, 1);
		Assert.Equal("QuarkDrag", QuestManager.Instance().GetTaskForHint().goalEvent);

		// 3725.9 s is 3600 + 120 + 5.9, shown as "1h 2m 5s". The fraction is dropped, and hour and
		// minute parts are omitted when they are zero.
		Assert.Equal("1h 2m 5s remaining", UIUtils.GetTimeRemaining(3725.9f));
		Assert.Equal("7s remaining", UIUtils.GetTimeRemaining(7f));

		UI.OpenMainHub();
		// With the hub open, a 200 × 100 box at x = 50 is pushed right to 180, and at x = 1000 it
		// is pulled left to 860. Its y is kept.
		Assert.Equal(new Vector3(180f, 500f, 0f), UIUtils.FitSensiblyWithinHub(new Vector3(50f, 500f, 0f), 200f, 100f));
		Assert.Equal(new Vector3(860f, 500f, 0f), UIUtils.FitSensiblyWithinHub(new Vector3(1000f, 500f, 0f), 200f, 100f));
	}

	[Fact]
	public void LootIconsFlyFromTheWorldToTheirHudTargetUnderTheirText()
	{
		CompleteQuests();
		Run("wait 0.5\n");
		var target = UI.pcPanel.transform.Search<RectTransform>("ico_PremiumCurrency");
		// Shooting 5 Beebons sends 1 to 4 floaters toward the premium currency icon, along with a
		// "+5" text.
		LootShooterManager.Instance.ShootLoot(Vector3.zero, Beebons, 5);
		Run("wait 0.3\n");
		var floaters = Object.FindObjectsOfType<LootFloater>();
		Assert.InRange(floaters.Length, 1, 4);
		float away = Vector3.Distance(floaters[0].transform.position, target.position);
		Assert.Contains("MainCanvas(Clone)/PFB_InGameText(Clone): +5", Run("wait 0.5\nshow\n"));
		Assert.True(Vector3.Distance(floaters[0].transform.position, target.position) < away);
		// Two seconds later every floater and text floater has been removed.
		Run("wait 2\n");
		Assert.Empty(Object.FindObjectsOfType<LootFloater>());
		Assert.Empty(Object.FindObjectsOfType<TextFloater>());

		LootShooterManager.Instance.ShootLoot(Vector3.zero, Stardust, 3);
		Run("wait 0.5\n");
		// Stardust has no HUD target, so the shot is only logged and spawns nothing.
		Assert.Contains("No loot shoot target found for: Stardust", Log.ToString());
		Assert.Empty(Object.FindObjectsOfType<LootFloater>());
	}

	/// <summary>
	/// Makes a named UI image parented to the canvas at the given screen position, to act as a
	/// source, target or host.
	/// </summary>
	static RectTransform Spot(string name, Vector3 at)
	{
		var go = new GameObject(name, typeof(RectTransform), typeof(Image));
		SystemUIManager.Instance.ParentToCanvas(go);
		go.transform.position = at;
		return (RectTransform)go.transform;
	}

	[Fact]
	public void StardustIconFliesToItsTargetThenPops()
	{
		RectTransform from = Spot("from", new Vector3(100f, 100f, 0f)), to = Spot("to", new Vector3(900f, 1700f, 0f));
		to.sizeDelta = new Vector2(40f, 40f);
		var icon = Spot("icon", Vector3.zero).gameObject.AddComponent<StardustIconSlider>();
		icon.Init(from, to);
		// After 0.2 s the icon is between the two points in x. By 0.7 s it is exactly on the
		// target and smaller than the target's 40 width. By 1.7 s it is destroyed.
		Run("wait 0.2\n");
		Assert.InRange(icon.transform.position.x, 101f, 899f);
		Run("wait 0.5\n");
		Assert.Equal(to.position, icon.transform.position);
		Assert.True(((RectTransform)icon.transform).sizeDelta.x < 40f);
		Run("wait 1\n");
		Assert.False(icon);
	}

	[Fact]
	public void SmallEffectsCountFlashAndFade()
	{
		var text = Spot("txt_Count", Vector3.zero).gameObject.AddComponent<Text>();
		var counter = text.gameObject.AddComponent<NumberLerper>();
		counter.text = text;
		// The counter runs from 0 to 100 over 1 s, so it is near 50 halfway (40 to 60 allows for
		// frame timing) and exactly 100 after 1.1 s.
		counter.LerpNumber(0, 100, 1f);
		Run("wait 0.5\n");
		Assert.InRange(int.Parse(text.text), 40, 60);
		Run("wait 0.6\n");
		Assert.Equal("100", text.text);

		var icon = Spot("ico_Flash", Vector3.zero).gameObject;
		var flasher = text.gameObject.AddComponent<IconFlasher>();
		flasher.animObject = icon;
		// The flash activates the icon at once and deactivates it after 0.5 s.
		flasher.FlashIcon(0.5f);
		Assert.True(icon.activeSelf);
		Run("wait 0.6\n");
		Assert.False(icon.activeSelf);

		var bubble = Spot("SpeechBubble", Vector3.zero).gameObject.AddComponent<SpeechBubble>();
		bubble.anchorObject = Engine.SceneObjects().First(g => g.name == "KnowledgeTree");
		bubble.duration = 10f;
		bubble.fadeTime = 0.5f;
		// With linear curves, after 1 s the bubble has reached full scale and sits on its anchor's
		// screen point. Dismissing it fades it over 0.5 s, after which it is destroyed.
		bubble.fadeCurve = bubble.scaleCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		Run("wait 1\n");
		Assert.Equal(Vector3.one, bubble.transform.localScale);
		Assert.Equal(Camera.main.WorldToScreenPoint(bubble.anchorObject.transform.position), bubble.transform.position);
		bubble.Dismiss();
		Run("wait 0.6\n");
		Assert.False(bubble);
	}

	[Fact]
	public void UnpaidPackLeavesTheCurrencyAndShowsTheFailureWhileAPaidOneCreditsIt()
	{
		// By default a test purchase is declined, so the first buy shows a store error and credits
		// nothing.
		Assert.Contains("Purchasing Initialisation: PASS", Log.ToString());
		CompleteQuests();
		string packs = Run("wait 5\nclick btn_Add\nshow\n");
		Assert.Contains("glg_Items/btn_Buy_125/txt_PackAmount: 125 Beebons $0.99 Bargain!", packs);
		Assert.Contains("glg_Items/btn_Buy_5600/txt_PackAmount: 5600 Beebons $19.99 Best Deal!", packs);

		string failed = Run("click btn_Buy_125\nshow\n");
		Assert.Contains("ErrorCanvas(Clone)/PFB_GenericMessageMenu_SM(Clone)/txt_Title_48: Store Error", failed);
		Assert.Equal(0, Beebons.GetUserAmount());
		Run("click btn_Exit\n");

		// The success flag is static, so it is reset in the finally block even if the run throws.
		UnityPurchasing.testPurchasesSucceed = true;
		string paid;
		try { paid = Run("click btn_Buy_280\nwait 0.1\nshow\n"); }
		finally { UnityPurchasing.testPurchasesSucceed = false; }
		// The paid 280 pack credits 280, refreshes the counter and triggers a world save.
		Assert.Equal(280, Beebons.GetUserAmount());
		Assert.Contains("txt_PremiumCurrencyAmount: 280", paid);
		Assert.Contains("#save#world saved", paid);
		// The analytics log file holds one purchaseFailed event with reason PaymentDeclined and
		// one purchaseSucceeded event.
		string events = File.ReadAllText(Path.Combine(Application.persistentDataPath, "ddna-events.log"));
		Assert.Contains("{\"name\":\"purchaseFailed\",\"params\":{\"productID\":\"com.selvavik.brasarix.beebon125\",\"reason\":\"PaymentDeclined\"}}", events);
		Assert.Contains("{\"name\":\"purchaseSucceeded\",\"params\":{\"productID\":\"com.selvavik.brasarix.beebon280\"}}", events);
	}

	[Fact]
	public void SlideToPayPaysOnlyWhenPulledFullyAndAffordable()
	{
		RectTransform from = Spot("from", new Vector3(100f, 100f, 0f)), to = Spot("to", new Vector3(900f, 1700f, 0f));
		// Builds a slider whose controller knows affordability and the payment action, then steps
		// a frame so the controller starts.
		Slider Slider(bool canAfford, Action paid)
		{
			var slider = Spot("sld_Cost", Vector3.zero).gameObject.AddComponent<Slider>();
			slider.gameObject.AddComponent<CostSliderController>().Init(from, to, from.GetComponent<Image>(), canAfford, paid);
			Host.Step();
			return slider;
		}
		int payments = 0;
		var poor = Slider(false, () => payments++);
		// An unaffordable slider snaps back to 0 even when fully pulled, and it never pays.
		poor.value = 1f;
		poor.GetComponent<CostSliderController>().OnPointerUp(null);
		Assert.Equal(0f, poor.value);

		var rich = Slider(true, () => payments++);
		rich.value = 0.5f;
		// A half pull also snaps back to 0 without paying.
		rich.GetComponent<CostSliderController>().OnPointerUp(null);
		Assert.Equal(0f, rich.value);
		rich.value = 1f;
		rich.GetComponent<CostSliderController>().OnPointerUp(null);
		// A full pull released twice still pays only once. The payment lands after the stardust
		// icon's flight: at 0.3 s it has not landed, and by 1.3 s it has.
		rich.GetComponent<CostSliderController>().OnPointerUp(null);
		Run("wait 0.3\n");
		Assert.NotEmpty(Object.FindObjectsOfType<StardustIconSlider>());
		Assert.Equal(0, payments);
		Run("wait 1\n");
		Assert.Equal(1, payments);
	}

	[Fact]
	public void ShopCatalogueFindsCategoriesAndItemsByTypeAndTest()
	{
		var shop = CoreController.Instance().shopData;
		// The totem category holds exactly one item, and there is no message category.
		Assert.Equal("Sun Totem", shop.GetShopCategory(ShopCategoryType.Totems).itemList.Single().displayName);
		Assert.Null(shop.GetShopCategory(ShopCategoryType.Messages));
		var shelter = ShopDefinitionData.GetShopItem<ShelterDefinitionData>(ShopCategoryType.Shelters, s => s.type == FermionType.UP);
		Assert.Equal("Up Quark Shelter", shelter.displayName);
		// The typed lookup returns null when no item matches the predicate, or when the category
		// holds no item of that type.
		Assert.Null(ShopDefinitionData.GetShopItem<ShelterDefinitionData>(ShopCategoryType.Shelters, s => s.type == FermionType.DOWN));
		Assert.Null(ShopDefinitionData.GetShopItem<ShelterDefinitionData>(ShopCategoryType.Totems, s => true));
	}

	[Fact]
	public void EverythingFreeCheatLetsTheUnaffordableThrough()
	{
		var tree = PocoManager.Instance().GetEntanglementShrine();
		var shrine = Resources.Load<ShrineDefinitionData>("Items/SunShrine");
		Vector3 at;
		Place("Shrines/SunShrine", 2f, out at);
		string title = string.Empty, message = string.Empty;
		// A second shrine is refused while the tree is below level 2, and the refusal text comes
		// back through the ref message.
		Assert.False(shrine.ItemPreDragCheck(ref title, ref message));
		Assert.Equal("You need a Level 2 Knowledge Tree to have more than 1 shrine.", message);
		// While the static cheat is on, costs read "Free", the shrine check passes and the tree
		// upgrade starts without taking stardust. The cheat is reset in the finally block.
		ShopMenu.everythingFree = true;
		try
		{
			CompleteQuests();
			Assert.Contains("btn_Item_UpQuarkShelter/txt_ItemCost: Free", Run("wait 0.5\nclick tgl_Shelters\nshow\n"));
			Assert.True(shrine.ItemPreDragCheck(ref title, ref message));
			UpgradeMenu.UpgradeButtonPressed(tree, null);
		}
		finally { ShopMenu.everythingFree = false; }
		Assert.True(tree.isUpgrading());
		Assert.Equal(0, Stardust.GetUserAmount());
	}

	[Fact]
	public void SludgeBombIsPricedByItsDistanceInItsCostPopup()
	{
		var bomb = Resources.Load<SludgeBombDefinitionData>("Items/SludgeBomb");
		// The price follows distance: 30 away costs 10, shown in red when unaffordable, and 75
		// away costs 25.
		Assert.False(bomb.UpdateCostIfCanAfford(new Vector3(30f, 5f, 0f)));
		string near = Run("show\n");
		Assert.Contains("MainCanvas(Clone)/PFB_ClearingCost(Clone)/txt_Title: Clear Overgrowth", near);
		Assert.Contains("PFB_ClearingCost(Clone)/txt_CostAmount: 10", near);
		var amount = Object.FindObjectsOfType<Text>().Single(t => t.name == "txt_CostAmount");
		Assert.Equal(Color.red, amount.color);

		Stardust.AddToUser(20);
		// With 20 stardust, the spot 50 away is affordable and the amount turns white.
		Assert.True(bomb.UpdateCostIfCanAfford(new Vector3(30f, 0f, 40f)));
		Assert.Equal(Color.white, amount.color);
		Assert.False(bomb.UpdateCostIfCanAfford(new Vector3(0f, 0f, 75f)));
		Assert.Equal("25", amount.text);
		Assert.False(bomb.UpdateCostIfCanAfford(new Vector3(900f, 0f, 0f)));
		// 900 away switches the cost to Beebons.
		Assert.Same(Beebons, bomb.GetCost().Single().item);

		bomb.AddToUser(1);
		// Holding one sludge bomb makes the cost 0 and affordable. Cleanup removes the cost popup.
		Assert.True(bomb.UpdateCostIfCanAfford(new Vector3(900f, 0f, 0f)));
		Assert.Equal("0", amount.text);
		bomb.Cleanup();
		Assert.DoesNotContain("Clear Overgrowth", Run("wait 0.1\nshow\n"));
	}
}
