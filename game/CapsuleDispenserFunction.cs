/*
 * Runs a meteor crater shrine. A tap opens a menu with three options: a free meteor paid for by a
 * rewarded video, and regular and super meteors paid with premium currency. A purchase launches a
 * comet trail toward the crater and creates the loot items around the crater at once. When the
 * comet lands, CapsuleLanded spawns the breakable meteor, and MeteorBrokenOpen activates each loot
 * item. The hasMeteorInCrater and lootGenerated flags gate new meteors: one can be placed only
 * when both are false, and lootGenerated clears only when ResetLoot has removed the last item. An
 * ad allowance refills over time, and ToStorageString and the storage constructor save and rebuild
 * all of this state.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Audio;
using Supersonic;
using DeltaDNA;

public class CapsuleDispenserFunction : PocoShrineFunction, ICapsuleLandingListener {
    /// <summary>
    /// Used both as the quest lock key checked on tap and as the value GetShrineFunctionAsString
    /// reports.
    /// </summary>
    public const string SHRINE_NAME = "CAPSULEDISPENSER";
    /// <summary>
    /// Serialized by LitJson in ToStorageString. lootNorrozoList is only filled when hasLootInCrater
    /// is true, so it can be null when loading.
    /// </summary>
    public struct StorageObject {
        /// <summary>
        /// Asset name of the CapsuleDispenserFunctionData. The storage constructor reloads it with
        /// Resources.Load, so an asset by that name must still exist in a Resources folder or data
        /// ends up null.
        /// </summary>
        public string data;
        public bool hasLootInCrater;
        public bool hasMeteorInCrater;
        public int availableAds;
        /// <summary>
        /// Holds the running ad refill timer (adResetTimer), not the configured interval
        /// data.adResetTime.
        /// </summary>
        public float adResetTime;
        /// <summary>
        /// Picks the restored meteor's type and colour and the loot table used to rebuild loot
        /// visuals.
        /// </summary>
        public MeteorTypes savedMeteorType;
        public List<PocoMeteorLoot.StorageObject> lootNorrozoList;
    };

    /// <summary>
    /// Set when a comet is dispatched and cleared in MeteorBrokenOpen. While it is set, taps are
    /// ignored and no new meteor can be placed.
    /// </summary>
    private bool hasMeteorInCrater;
    private CapsuleDispenserFunctionData data { get; set;}
    /// <summary>
    /// True from CreateMeteorLoot until ResetLoot removes the last loot item. Like
    /// hasMeteorInCrater, it blocks taps and new meteors.
    /// </summary>
    public bool lootGenerated { get; private set;}

    /// <summary>
    /// Type of the current or last meteor, kept so that a restore picks the same loot table and
    /// meteor colour.
    /// </summary>
    private MeteorTypes savedMeteorType;

    /// <summary>
    /// Loot items owned by the crater. It is filled by CreateMeteorLoot or from storage and shrunk
    /// by ResetLoot.
    /// </summary>
    private List<PocoMeteorLoot> meteorLootList;
    /// <summary>
    /// Evaluated as a field initializer before either constructor body runs. It is used only for
    /// the currency icon on the paid buttons.
    /// </summary>
    private ItemBaseInfo premiumInfo = CoreController.Instance().GetPremiumCurrencyItemInfo();

    /// <summary>
    /// Free meteors that can still be claimed through a rewarded video, refilled one at a time up
    /// to data.adLimit.
    /// </summary>
    private int availableAds;
    /// <summary>
    /// Seconds accumulated toward the next single refill of availableAds.
    /// </summary>
    private float adResetTimer;

    /// <summary>
    /// Builds a fresh dispenser with an empty crater, the full ad allowance and a timer starting at
    /// 0.
    /// </summary>
    public CapsuleDispenserFunction( PocoShrine parentShrine, CapsuleDispenserFunctionData data ) : base(parentShrine) {
        this.data = data;
        lootGenerated = false;
        hasMeteorInCrater = false;
        savedMeteorType = MeteorTypes.REGULAR;
        meteorLootList = new List<PocoMeteorLoot>();
        availableAds = data.adLimit;

        CoreController.Instance().AddToSimList(this);
    }
    /// <summary>
    /// Restores a dispenser from a StorageObject written by ToStorageString. It rebuilds the
    /// in-world meteor and loot directly instead of replaying the comet flight.
    /// </summary>
    public CapsuleDispenserFunction( PocoShrine parentShrine, StorageObject storageObject) : base(parentShrine) {
        data = Resources.Load<CapsuleDispenserFunctionData>(storageObject.data);
        lootGenerated = storageObject.hasLootInCrater;
        hasMeteorInCrater = storageObject.hasMeteorInCrater;
        availableAds = storageObject.availableAds;
        adResetTimer = storageObject.adResetTime;
        savedMeteorType = storageObject.savedMeteorType;
        meteorLootList = new List<PocoMeteorLoot>();
        // The meteor is rebuilt before the loot so that CreateLootFromStorageObject can tell from
        // hasMeteorInCrater whether loot should already be scattered.
        if (hasMeteorInCrater) {
            CreateMeteorFromStorageObject(storageObject);
        }
        if (lootGenerated) {
            CreateLootFromStorageObject(storageObject);
        }
        CoreController.Instance().AddToSimList(this);
    }

    /// <summary>
    /// Adds one ad per data.adResetTime seconds while the count is below data.adLimit, and the
    /// timer runs only in that state. Example: with adResetTime 3600, adLimit 3 and availableAds 1,
    /// the count becomes 2 just after 3600 s. The timer then restarts at 0, dropping that frame's
    /// overshoot.
    /// </summary>
    public override void Update() {
        if (availableAds < data.adLimit) {
            adResetTimer += Time.deltaTime;
            if (adResetTimer > data.adResetTime) {
                adResetTimer = 0;
                availableAds += 1;
            }
        }
    }

    /// <summary>
    /// Applies a lump of elapsed time in one step. Example: adResetTimer 1000, deltaTime 8000 and
    /// adResetTime 3600 give resettingTime 9000 and two refills (floor of 2.5). Below the limit the
    /// timer keeps the 1800 s remainder; at the limit it is zeroed. data.adResetTime must be
    /// positive for the division.
    /// </summary>
    public override void SimTime(float deltaTime) {
        float resettingTime = adResetTimer + deltaTime;
        int adResetCount = Mathf.FloorToInt(resettingTime / data.adResetTime);
        availableAds = Mathf.Min(data.adLimit, availableAds + adResetCount);
        if (availableAds < data.adLimit) {
            adResetTimer = resettingTime % data.adResetTime;
        }
        else {
            adResetTimer = 0;
        }
    }

    public bool CreateProceduralMeshNode() {
        // we handle this ourselves
        return false;
    }


    /// <summary>
    /// Opens the meteor menu only when three things hold: the crater position is entangled, the
    /// crater holds neither meteor nor loot, and the shrine's quest lock is open. The tap analytics
    /// event is recorded only after the menu has been built.
    /// </summary>
    public void HandleTouchTap() {
        if( !EntanglementField.Instance().IsEntangled( Position ) || lootGenerated || hasMeteorInCrater ) {
			return; 
		}
        if(!QuestLocks.Unlocked(QuestLocks.LockType.Shrine, SHRINE_NAME)) {
            return;
        }
        CreateMeteorMenu();
        if(AnalyticsManager.IsAvailable()) {
            GameEvent meteorDispenserTapped = new GameEvent("meteorCraterTapped");
            AnalyticsManager.Instance().RecordEvent(meteorDispenserTapped);
        }
    }

    /// <summary>
    /// Builds one generic menu holding three items made from the same PFB_PurchaseItem prefab:
    /// free, regular and super. Each item is set up by toggling and filling its children, and then
    /// the menu is shown. Each button handler closes the root menu itself.
    /// </summary>
    private void CreateMeteorMenu() {
        AudioManager.Instance().Play2DAudioOnSourcePool("UI_MENU_APPEAR");

        GameObject rootMenu = (GameObject) GameObject.Instantiate( Resources.Load( "PFB_GenericMenu_LG" ) );
        UIUtils.SetExitAndNoSellNoUpgrade( rootMenu, true, true );

        GameObject title = rootMenu.AddMenu( "PFB_Title_48pt_90H" );
        title.SetTextOnComponent( "txt_Title", "Meteors" );

        GameObject purchase = rootMenu.AddMenu( "PFB_slg_PurchaseItems" );
        GameObject purchaseSlg = purchase.Search("hlg_PurchaseItems");

        // free version
        GameObject freeItem = purchaseSlg.AddMenu( "PFB_PurchaseItem" );
        freeItem.SetTextOnComponent( "txt_ItemName", "Free Meteor" );
        GameObject freeItemsDispenserObject = freeItem.Search("div_Items").gameObject;
        freeItemsDispenserObject.SetActive(true);

        Transform freePurchaseMenu = freeItem.transform.Find("bse_Purchase");
        freePurchaseMenu.Find("txt_SmallTitle").GetComponent<Text>().text = "Contains 1 Prize";

        // The free item has three states. It shows a claimable button when a video is ready and
        // allowance remains, a waiting message when a video is ready but the allowance is spent,
        // and a no-video message otherwise.
        bool adsAvailable = Supersonic.Agent.isRewardedVideoAvailable();
        if(adsAvailable && availableAds > 0  ) {
            freePurchaseMenu.transform.Find("hlg_FreeMeteorIn").gameObject.SetActive(false);
            Transform freePurchaseButton = freePurchaseMenu.transform.Find("btn_Purchase");
            // The suffixes Free, Regular and Super make the three otherwise identical prefab
            // buttons distinguishable by name.
            freePurchaseButton.name += "Free";
            freePurchaseButton.gameObject.SetActive(true);
            // The free and super buttons are interactable only once the AllMeteors quest lock is
            // open; the regular button has no such check.
            freePurchaseButton.GetComponent<Button>().interactable = QuestLocks.Unlocked(QuestLocks.LockType.AllMeteors);
            freePurchaseMenu.transform.Find("txt_SubText").gameObject.SetActive(true);
            freePurchaseMenu.transform.Find("txt_SubText").GetComponent<Text>().text = "Watch Advert";
            freePurchaseButton.Find("ico_Amount").gameObject.SetActive(false);
            freePurchaseButton.Find("txt_ButtonText").GetComponent<Text>().text = "Free";
            freePurchaseButton.GetComponent<Button>().onClick.AddListener(() => {
                // The target dispenser is set before the video is requested. RewardedVideoPrize on
                // this object is the method that places the free regular meteor.
                RewardedVideoThingDoer.Instance().TargetDispenser = this;
                SingletonBehaviour<SystemUIManager>.Instance.CloseMenu( rootMenu ); 
                if(AnalyticsManager.IsAvailable()) {
                    GameEvent adRequestEvent = new GameEvent("adRequest");
                    adRequestEvent.AddParam("adProvider", "UNKNOWN")
                                    .AddParam("adProviderVersion", "UNKNOWN")
                                    .AddParam("adRequestTimeMs", 0)
                                    .AddParam("adSdkVersion", "UNKNOWN")
                                    .AddParam("adStatus", "UNKNOWN")
                                    .AddParam("adType", "UNKNOWN")
                                    .AddParam("adWaterfallIndex", 0);
                    AnalyticsManager.Instance().RecordEvent(adRequestEvent);

                    GameEvent adShowEvent = new GameEvent("adShow");
                    adShowEvent.AddParam("adProvider", "UNKNOWN")
                                .AddParam("adProviderVersion", "UNKNOWN")
                                .AddParam("adSdkVersion", "UNKNOWN")
                                .AddParam("adStatus", "UNKNOWN")
                                .AddParam("adType", "UNKNOWN");
                    AnalyticsManager.Instance().RecordEvent(adShowEvent);
                }
                Supersonic.Agent.showRewardedVideo();
                // The allowance is spent as soon as the video is requested, whether or not a
                // reward follows. Update or SimTime refill it later.
                availableAds = availableAds - 1;
            });
        }
        else if(availableAds <= 0 && adsAvailable != false){

            Button freePurchaseButton = freePurchaseMenu.Search<Button>("btn_Purchase");
            freePurchaseButton.gameObject.SetActive(false);
            freePurchaseMenu.transform.Find("txt_SubText").gameObject.SetActive(false);
            Transform freeMeteorInBox = freePurchaseMenu.transform.Find("hlg_FreeMeteorIn");
            freeMeteorInBox.gameObject.SetActive(true);
            freeMeteorInBox.Search<Image>("ico_clock").gameObject.SetActive(false);
            freeMeteorInBox.Find("txt_FreeMeteorIn").GetComponent<Text>().text = "Free Meteor available within the next hour!";
        } else {
            Button freePurchaseButton = freePurchaseMenu.Search<Button>( "btn_Purchase" );
            freePurchaseButton.gameObject.SetActive(false);
            freePurchaseMenu.transform.Find("txt_SubText").gameObject.SetActive(false);
            Transform freeMeteorInBox = freePurchaseMenu.transform.Find("hlg_FreeMeteorIn");
            freeMeteorInBox.gameObject.SetActive(true);
            freeMeteorInBox.Search<Image>("ico_clock").gameObject.SetActive(false);
            freeMeteorInBox.Find("txt_FreeMeteorIn").GetComponent<Text>().text = "No video available - check back later";
        }

        ////////////////////
        // regular version
        ////////////////////

        GameObject premiumItem = purchaseSlg.AddMenu( "PFB_PurchaseItem" );
        GameObject premiumItemsDispenserObject = premiumItem.Search("div_Items").gameObject;
        premiumItemsDispenserObject.SetActive(true);
        premiumItem.transform.Find("txt_ItemName").GetComponent<Text>().text = "Meteor";

        Transform purchaseMenu = premiumItem.transform.Find("bse_Purchase");
        purchaseMenu.Find("txt_SmallTitle").GetComponent<Text>().text = "Contains " + data.numRegularLoot + " Prize";
        purchaseMenu.transform.Find("hlg_FreeMeteorIn").gameObject.SetActive(false);
        purchaseMenu.transform.Find("txt_SubText").gameObject.SetActive(false);
        Transform purchaseButton = purchaseMenu.transform.Find("btn_Purchase");
        purchaseButton.name += "Regular";
        purchaseButton.gameObject.SetActive(true);
        purchaseButton.Find("txt_ButtonText").GetComponent<Text>().text = data.regularCost.ToString();
        purchaseButton.Find("ico_Amount").GetComponent<Image>().sprite = premiumInfo.normalIcon;

        // A true result closes the menu. The buy methods return false only when the cost can't be
        // afforded; the menu then closes and a one-button notice names the price.
        purchaseButton.GetComponent<Button>().onClick.AddListener( delegate () {
            if (BuyRegularMeteor()) {
                AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_YES");
                SingletonBehaviour<SystemUIManager>.Instance.CloseMenu(rootMenu);
            } else {
                SingletonBehaviour<SystemUIManager>.Instance.CloseMenu(rootMenu);
                GenericMenuHandler.ShowOneButtonMenu("Meteors", string.Format("You need {0} Qbits to buy a meteor - you don't have enough", data.regularCost), "Oh.", (GameObject menu) => {
                    AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_NO");
                    SingletonBehaviour<SystemUIManager>.Instance.CloseMenu(menu);
                }, null, false);
            }
        });


        ////////////////////
        // super version
        ////////////////////

        GameObject superItem = purchaseSlg.AddMenu( "PFB_PurchaseItem" );
        superItem.transform.Find("txt_ItemName").GetComponent<Text>().text = "Super Meteor";
        // Unlike the other items, the super item takes its icon from data and leaves div_Items as
        // the prefab sets it.
        superItem.transform.Find("ico_Meteor").GetComponent<Image>().sprite = data.superMeteorSprite;

        purchaseMenu = superItem.transform.Find("bse_Purchase");
        purchaseMenu.Find("txt_SmallTitle").GetComponent<Text>().text = "Contains " + data.numSuperLoot + " Prizes";
        purchaseMenu.transform.Find("hlg_FreeMeteorIn").gameObject.SetActive(false);
        purchaseMenu.transform.Find("txt_SubText").gameObject.SetActive(true);
        purchaseMenu.transform.Find("txt_SubText").GetComponent<Text>().text = "1 Epic Prize Guaranteed";
        purchaseButton = purchaseMenu.transform.Find("btn_Purchase");
        purchaseButton.name += "Super";
        purchaseButton.gameObject.SetActive(true);
        purchaseButton.Find("txt_ButtonText").GetComponent<Text>().text = data.superCost.ToString();
        purchaseButton.Find("ico_Amount").GetComponent<Image>().sprite = premiumInfo.normalIcon;

        purchaseButton.GetComponent<Button>().interactable = QuestLocks.Unlocked(QuestLocks.LockType.AllMeteors);
        purchaseButton.GetComponent<Button>().onClick.AddListener( () => {
            if (BuySuperMeteor()) {
                AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_YES");
                SingletonBehaviour<SystemUIManager>.Instance.CloseMenu(rootMenu);
            } else {
                SingletonBehaviour<SystemUIManager>.Instance.CloseMenu(rootMenu);
                GenericMenuHandler.ShowOneButtonMenu("Meteors", string.Format("You need {0} Qbits to buy a super meteor - you don't have enough", data.superCost), "Oh.", (GameObject menu) => {
                    AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_NO");
                    SingletonBehaviour<SystemUIManager>.Instance.CloseMenu(menu);
                }, null, false);
            }
        });



        SingletonBehaviour<SystemUIManager>.Instance.ShowMenu(rootMenu, false, true);
    }

    /// <summary>
    /// The ad reward path always places a regular meteor, logs it as FREE and charges no currency.
    /// </summary>
    private void UseFreeMeteor() {
        PlaceBoughtCometInWorld(MeteorTypes.REGULAR);
        MeteorDeliveryTelemetry(MeteorTypes.REGULAR, "FREE");
    }

    /// <summary>
    /// The flying-in sound plays before the affordability check, so it also plays on failure. When
    /// the cost is affordable, the comet is placed and logged first and data.regularCost is removed
    /// afterwards. The return value reflects only affordability, not whether
    /// PlaceBoughtCometInWorld placed anything.
    /// </summary>
    private bool BuyRegularMeteor() {
        AudioManager.Instance().Play2DAudioOnSourcePool("METEOR_FLYING_IN");
        int price = data.regularCost;
        CurrencyCost prem = new CurrencyCost( CoreController.Instance().GetPremiumCurrencyItemInfo(), price );
        if( CurrencyCost.CanAfford( prem ) ) {
            PlaceBoughtCometInWorld(MeteorTypes.REGULAR);
            MeteorDeliveryTelemetry(MeteorTypes.REGULAR, "PREMIUM");
            List<CurrencyCost> costs = new List<CurrencyCost>();
            costs.Add(prem);
            CurrencyCost.RemoveFromUser( costs );
            UIManager.Instance().UpdatePremiumCurrencyDisplay();
            return true; // success
        }
        return false; // failed
    }

    /// <summary>
    /// Same flow as BuyRegularMeteor, using data.superCost and MeteorTypes.SUPER.
    /// </summary>
    private bool BuySuperMeteor() {
        AudioManager.Instance().Play2DAudioOnSourcePool("METEOR_FLYING_IN");
        int price = data.superCost;
        CurrencyCost prem = new CurrencyCost( CoreController.Instance().GetPremiumCurrencyItemInfo(), price );
        if( CurrencyCost.CanAfford( prem ) ) {
            PlaceBoughtCometInWorld(MeteorTypes.SUPER);
            MeteorDeliveryTelemetry(MeteorTypes.SUPER, "PREMIUM");
            List<CurrencyCost> costs = new List<CurrencyCost>();
            costs.Add(prem);
            CurrencyCost.RemoveFromUser( costs );
            UIManager.Instance().UpdatePremiumCurrencyDisplay();
            return true; // success
        }
        return false; // failed
    }

    /// <summary>
    /// Gives a free super meteor, logged as FTUE, only when the crater is empty. Otherwise nothing
    /// is placed or logged.
    /// </summary>
    public void SpawnFtueMeteor() {
        if(!hasMeteorInCrater && !lootGenerated) {
            PlaceBoughtCometInWorld(MeteorTypes.SUPER);
            MeteorDeliveryTelemetry(MeteorTypes.SUPER, "FTUE");
        }
    }

    public void RewardedVideoPrize() {
        UseFreeMeteor();
    }

    /// <summary>
    /// Returns false and does nothing while a meteor or loot is present. Otherwise it reports the
    /// purchase to the quest system, launches the comet trail toward the crater and marks the
    /// crater occupied. It also generates the loot at once, before the comet lands and before the
    /// breakable meteor exists.
    /// </summary>
    public bool PlaceBoughtCometInWorld(MeteorTypes type) {        
        if(!hasMeteorInCrater && !lootGenerated) {
            QuestManager.Instance().SomethingHappened(BrasarixEvent.BuyCapsule, string.Empty, string.Empty, 1);
            GameObject trailObj;
            if(type == MeteorTypes.SUPER) {
                // Trails are instantiated at the world origin, and their Destination is then set
                // to the crater position.
                trailObj = UnityEngine.Object.Instantiate( data.superCometTrail, new Vector3(0, 0, 0), Quaternion.identity );
            }
            else {
                trailObj = UnityEngine.Object.Instantiate( data.cometTrail, new Vector3(0, 0, 0), Quaternion.identity );
            }
            CapsuleComet trailObjComet = trailObj.GetComponent<CapsuleComet>();
            trailObjComet.Destination = GetMeteorPos();
            // This object is the landing listener, so CapsuleLanded below handles the arrival.
            trailObjComet.Owner = this;
            trailObjComet.meteorType = type;
            savedMeteorType = type;
            hasMeteorInCrater = true;
            Vector3 meteorPos = GetMeteorPos();
            // Loot is centred at the crater bottom, the same height that CapsuleLanded and the
            // restore path use for the meteor.
            meteorPos.y += data.craterBottomOffset;
            CreateMeteorLoot(meteorPos, type);
            return true;
        }
        return false;
    }

    /// <summary>
    /// numLoot stays 0 for types other than SUPER and REGULAR, such as SEARCH.
    /// </summary>
    private void MeteorDeliveryTelemetry(MeteorTypes type, string boughtWith) {
        if(AnalyticsManager.IsAvailable()) {
            int numLoot = 0;
            if(type == MeteorTypes.SUPER) {
                numLoot = data.numSuperLoot;
            }
            else if(type == MeteorTypes.REGULAR) {
                numLoot = data.numRegularLoot;
            }
            GameEvent meteorDelivered = new GameEvent("meteorDelivered");
            meteorDelivered.AddParam("type", type)
                            .AddParam("boughtWith", boughtWith)
                            .AddParam("numLoot", numLoot);
            AnalyticsManager.Instance().RecordEvent(meteorDelivered);
        }
    }

    private Vector3 GetMeteorPos() {
        return Position;
    }

    // Capsule listener stuff
    public void CapsuleLanded(Vector3 pos, MeteorTypes type) {
        // pos is a copy of the struct, so raising it by craterBottomOffset does not change the
        // caller's vector.
        pos.y += data.craterBottomOffset;
        CreateBreakableMeteor(pos, type);
        AudioManager.Instance().Play2DAudioOnSourcePool("METEOR_HIT_GROUND", -1, AudioManager.MixerGroupType.Sfx);
    }

    /// <summary>
    /// Spawns the meteor the player breaks open. It is rotated by a random 0 to 90 degrees on each
    /// axis and coloured by its type.
    /// </summary>
    private void CreateBreakableMeteor(Vector3 pos, MeteorTypes type) {
        GameObject meteor = UnityEngine.Object.Instantiate( data.breakableMeteor, pos, Quaternion.identity);
        BreakableMeteor meteorObject = meteor.GetComponent<BreakableMeteor>();
        savedMeteorType = type;
        meteor.transform.Rotate(UnityEngine.Random.Range(0f, 90f), UnityEngine.Random.Range(0f, 90f), UnityEngine.Random.Range(0f, 90f));
        meteorObject.meteorType = type;
        meteorObject.Owner = this;
        meteorObject.SetMeteorColor();
    }

    // Breakable Meteor Listener
    public void MeteorBrokenOpen(Vector3 pos, MeteorTypes type) {
        // Clearing hasMeteorInCrater does not empty the crater, because lootGenerated stays true
        // until every loot item is reset. Loot created at purchase is activated only here.
        QuestManager.Instance().SomethingHappened(BrasarixEvent.MeteorBrokenOpen, string.Empty, string.Empty, 1);
        hasMeteorInCrater = false;
        for(int i = 0; i < meteorLootList.Count; ++i) {
            meteorLootList[i].CreateMeteorBehavior();
        }
    }

    /// <summary>
    /// Creates data.numSuperLoot items for SUPER and data.numRegularLoot for every other type,
    /// SEARCH included. The items are spaced evenly on a circle of radius data.centerDistanceOffset
    /// in the x/z plane, or placed at the centre when there is only one.
    /// </summary>
    private void CreateMeteorLoot(Vector3 pos, MeteorTypes type) {
        int numLoot = 0;
        if(type == MeteorTypes.SUPER) {
            numLoot = data.numSuperLoot;
        }
        else {
            numLoot = data.numRegularLoot;
        }
        
        for (int i = 0; i < numLoot; ++i) {
            Vector3 lootPos = pos;
            if(numLoot > 1) {
                // Angle in radians for item i. Example: 4 items give 0, 90, 180 and 270 degrees,
                // so the offsets are (d,0), (0,d), (-d,0) and (0,-d) in x and z.
                float angle = Mathf.PI / 180 * (360f/(numLoot)) * i;
                Vector2 dirVec = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
                dirVec.Normalize();
                lootPos.x += dirVec.x * data.centerDistanceOffset;
                lootPos.z += dirVec.y * data.centerDistanceOffset;
            }


            MeteorLootData meteorLootData = ScriptableObject.CreateInstance<MeteorLootData>();
            LootTypeTable.LootTypeData tableData;
            LootTypeTable tableToUse;
            // When a flower is forced, the type comes from regularLootTable.ForceFlowerLootType
            // while superLootTable is used for visuals, whatever the meteor type.
            if(MeteorLootData.ForceApplicableFlower()) {
                tableData = data.regularLootTable.ForceFlowerLootType();
                tableToUse = data.superLootTable;
            }
            else if(type == MeteorTypes.SUPER) {
                tableData = data.superLootTable.DecideType();
                tableToUse = data.superLootTable;
            }
            else if(type == MeteorTypes.SEARCH) {
                tableData = data.searchLootTable.DecideType();
                tableToUse = data.searchLootTable;
            }
            else {
                tableData = data.regularLootTable.DecideType();
                tableToUse = data.regularLootTable;
            }

            meteorLootData.lootType = tableData.type;
            // For a super meteor, only the first item passes 3 to DecideRarity; every other item
            // passes -1.
            if(type == MeteorTypes.SUPER) {
                if(i == 0) {
                    meteorLootData.DecideRarity(tableData.rarities, 3);
                }
                else {
                    meteorLootData.DecideRarity(tableData.rarities, -1);
                }
            }
            else {
                meteorLootData.DecideRarity(tableData.rarities, -1);
            }
           
            PocoMeteorLoot meteorLoot = (PocoMeteorLoot) Poco.Factory.CreateFromData(meteorLootData, lootPos, 0);
            meteorLoot.DecideTypeAndVisual(tableToUse);
            // ResetLoot is the callback that removes the item from meteorLootList once it is used.
            meteorLoot.SetResetAction(ResetLoot);
            meteorLoot.ghostOffset = data.ghostOffset;
            meteorLoot.craterPos = Position;
            meteorLoot.minDragDistance = data.minDragDistance;
            meteorLootList.Add(meteorLoot);
            // The ground sound plays once per meteor, attached to the first item.
            if(i == 0) {
                AudioManager.Instance().PlayAudioOnPoco(meteorLootList[i], "METEOR_ON_GROUND", -1, AudioManager.Instance().sfxMixerGrp);
            }
        }
        lootGenerated = true;

    }

    /// <summary>
    /// Requires lootNorrozoList to be non-null, which ToStorageString ensures whenever
    /// hasLootInCrater is true. The table follows savedMeteorType as in CreateMeteorLoot, but
    /// without the forced-flower case.
    /// </summary>
    private void CreateLootFromStorageObject(StorageObject storageObject) {
        for(int i = 0; i < storageObject.lootNorrozoList.Count; ++i) {
            LootTypeTable tableToUse;
            if(savedMeteorType == MeteorTypes.SUPER) {
                tableToUse =data.superLootTable;
            }
            else if(savedMeteorType == MeteorTypes.SEARCH) {
                tableToUse = data.searchLootTable;
            }
            else {
                tableToUse =data.regularLootTable;
            }
            PocoMeteorLoot meteorLoot = (PocoMeteorLoot) Poco.Factory.CreateFromStorageObject(storageObject.lootNorrozoList[i]);
            meteorLoot.DecideTypeAndVisualFromStorageObject(tableToUse);
            meteorLoot.SetResetAction(ResetLoot);
            meteorLoot.ghostOffset = data.ghostOffset;
            
            meteorLootList.Add(meteorLoot);
            // If the meteor was already broken when saved, the loot is activated now, as
            // MeteorBrokenOpen would have done.
            if(!hasMeteorInCrater) {
                meteorLoot.CreateMeteorBehavior();
            }
        }
    }

    /// <summary>
    /// Rebuilds the breakable meteor directly at the crater bottom, skipping the comet flight and
    /// CapsuleLanded.
    /// </summary>
    private void CreateMeteorFromStorageObject(StorageObject storageObject) {
        Vector3 pos = Position;
        pos.y += data.craterBottomOffset;
        GameObject meteor = UnityEngine.Object.Instantiate( data.breakableMeteor, pos, Quaternion.identity);
        BreakableMeteor meteorObject = meteor.GetComponent<BreakableMeteor>();
        meteor.transform.Rotate(UnityEngine.Random.Range(0f, 90f), UnityEngine.Random.Range(0f, 90f), UnityEngine.Random.Range(0f, 90f));
        meteorObject.meteorType = savedMeteorType;
        meteorObject.Owner = this;
        meteorObject.SetMeteorColor();
    }

    /// <summary>
    /// When the last item is removed, lootGenerated clears and the crater accepts a new meteor
    /// again. An item not in the list changes nothing, but the count check still runs.
    /// </summary>
    private void ResetLoot(PocoMeteorLoot meteorUsed) {
        meteorLootList.Remove(meteorUsed);
        if(meteorLootList.Count == 0) {
            lootGenerated = false;
        }
    }

    /// <summary>
    /// Captures the flags, ad counters and data asset name. The loot items serialize themselves
    /// through ToStorageObject.
    /// </summary>
    public override string ToStorageString() {
        StorageObject storageObject = new StorageObject {
            data = data.name,
            hasLootInCrater = lootGenerated,
            hasMeteorInCrater = hasMeteorInCrater,
            savedMeteorType = savedMeteorType,
            availableAds = availableAds,
            adResetTime = adResetTimer
        };
        // Loot is written only when lootGenerated is true. If it is false, the loader never reads
        // lootNorrozoList.
        if(lootGenerated) {
            storageObject.lootNorrozoList = new List<PocoMeteorLoot.StorageObject>();
            for(int i = 0; i < meteorLootList.Count; ++i){
                storageObject.lootNorrozoList.Add(meteorLootList[i].ToStorageObject());
            }
        }
        return LitJson.JsonMapper.ToJson( storageObject );
    }
    /// <summary>
    /// Any tap on the shrine's root is handled as a tap on the crater.
    /// </summary>
    public override void HandleTouchTapOnRoot( GameObject whatWasActuallyTapped = null){
        HandleTouchTap();
    }

    public override string GetShrineFunctionAsString(){
        return SHRINE_NAME;
    }

    /// <summary>
    /// Nothing can be dragged onto this shrine.
    /// </summary>
    public override bool IsValidDragTarget( PocoFermion fermion ){
        return false;
    }

}
