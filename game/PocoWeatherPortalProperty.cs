/*
 * Links a shrine to a remote player and turns that player's gem harvest, fetched from BaaS, into a
 * reward the local player can collect. Update first obtains a player id once BaaS is available,
 * then counts timeToSync down and calls StartRemoteWeatherFetch. The fetch callback stores the
 * remote player's details, scales the server gems into pendingHarvestList through
 * RefreshHarvestData, and shows a ready marker. HarvestFromMenu pays that list out, logs it in
 * harvestHistory, and queues a save. ToStorageString and the StorageObject constructor carry the
 * id, the sync and harvest times, and the history across sessions.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


public class PocoWeatherPortalProperty : PocoShrineFunction
{
    private readonly PocoShrine parentShrine;

    public readonly WeatherPortalPropertyData data;

    /// <summary>
    /// Set when a fetch starts, and nothing in this class clears it. Together with hasSynced, it
    /// limits each instance to one fetch attempt.
    /// </summary>
    private bool remoteWeatherFetchRunning;

    private bool remotePlayerIdRequired;
    /// <summary>
    /// Both times hold tick counts from CoreController's clock, stored as doubles.
    /// timeOfLastHarvest stays 0 until the first harvest.
    /// </summary>
    private double timeOfLastSync;
    private double timeOfLastHarvest;
    /// <summary>
    /// Seconds left before the fetch. A new portal starts at 0, so it fetches as soon as an id is
    /// known. A portal rebuilt from storage waits a random 5 to 30 seconds.
    /// </summary>
    private float timeToSync;
    private bool hasSynced;
    private string harvestdebuggins;

    public string debuggins = "...";

    public HarvestEntry[] harvestFromServer;

    public GameObject harvestReadyEffect;

    /// <summary>
    /// One bucket of harvestHistory: gem amounts keyed by weather condition name, collected in the
    /// period that starts at dayTimeStamp.
    /// </summary>
    [Serializable]
    public class DailyHarvest
    {
        public DateTime dayTimeStamp;
        public Dictionary <string, int> harvestData;
    }
	/// <summary>
	/// The saved form, written as JSON by ToStorageString. data holds the asset name that the
	/// storage constructor loads back.
	/// </summary>
	public class StorageObject
	{
        public string data;
        public double timeOfLastSync;
        public double timeOfLastHarvest;
        public string remotePlayerID;
		public string hardCodedReward;
        public DailyHarvest[] harvestHistoryS;
    };

    public class HarvestEntry
    {
        public string gem;
        public int    num;
    };

    /// <summary>
    /// Newest period first. Slot 0 is the current bucket, and AdjustHarvestHistory shifts older
    /// buckets toward the end, dropping any that fall off.
    /// </summary>
    private DailyHarvest[] harvestHistory;  

    public PocoWeatherPortalProperty(PocoShrine parentShrine, WeatherPortalPropertyData data) : base (parentShrine)
    {
        this.data = data;
        this.parentShrine = parentShrine;

        // The id is requested from BaaS later, in Update.
        remotePlayerIdRequired = true;

        timeToSync = 0.0f;

        harvestHistory = new DailyHarvest[data.harvestHistoryAmount];
    }

    public PocoWeatherPortalProperty(PocoShrine parentShrine, StorageObject storageObject) : base (parentShrine)
    {
        // Resources.Load returns null when no asset of that name exists under a Resources folder,
        // so the saved name must still resolve there.
        data = Resources.Load<WeatherPortalPropertyData>(storageObject.data);
        this.parentShrine = parentShrine;

        // An empty saved id makes the portal ask BaaS for one, just as a new portal does.
        if (string.IsNullOrEmpty(storageObject.remotePlayerID))
        {
            remotePlayerIdRequired = true;
        } 
        else
        {
            remotePlayerID = storageObject.remotePlayerID;
            remotePlayerIdRequired = false;
        }

        timeOfLastSync    = storageObject.timeOfLastSync;
        timeOfLastHarvest = storageObject.timeOfLastHarvest;

        timeToSync = UnityEngine.Random.Range(5.0f, 30.0f);

        harvestHistory = storageObject.harvestHistoryS;
        // Saves without a history get a fresh array of the configured length.
        if (harvestHistory == null)
        {
            harvestHistory = new DailyHarvest[data.harvestHistoryAmount];
        }
    }

    public string remotePlayerID    { get; private set; }
    public string remotePlayerName  { get; private set; }

    public bool readyToHarvest            { get; private set; }

    public bool harvested            { get; private set; }

    public int remotePlayerLevel    { get; private set; }
    public string remotePlayerLocation { get; private set; }
    public WeatherManager.Condition remotePlayerWeather { get; private set; }

    public TimeSpan TimeSinceLastHarvest { get { return new TimeSpan(CoreController.Instance().GetCurrentDateTime().Ticks - (long)timeOfLastHarvest); } }

	public HarvestEntry[] pendingHarvestList { get; private set; }

    private GameObject connectingDlg {get;set;}

    public override string ToStorageString()
    {
        StorageObject storageObject = new StorageObject();
        storageObject.data            = data.name;
        storageObject.remotePlayerID  = remotePlayerID;
        storageObject.timeOfLastSync  = timeOfLastSync;
        storageObject.timeOfLastHarvest = timeOfLastHarvest;
        storageObject.harvestHistoryS = harvestHistory;

        return LitJson.JsonMapper.ToJson(storageObject);
    }

    public override string GetDebugStatusText()
    {
        // debuggins starts as "..." and each fetch overwrites it, so the player-id fallback
        // appears only if it is emptied.
        return "WEATHER PORTAL\n" + Shrine.Data.MainPrefab + "\n" + (debuggins.Length > 0 ? debuggins : "player: " + remotePlayerID) + "\n" + harvestdebuggins;
    }

    private List <CurrencyCost> ToReward(HarvestEntry[] entries)
    {
        List <CurrencyCost> rewards = new List<CurrencyCost>();

        foreach (var resource in entries)
        {
            // Gem names must match a WeatherManager.Condition member exactly; Enum.Parse throws on
            // any other string.
            WeatherManager.Condition wcond = (WeatherManager.Condition)Enum.Parse(typeof(WeatherManager.Condition), resource.gem);
            WeatherGemDefinitionData def = WeatherManager.Instance().GetWeatherGemDataForCondition(wcond);
            rewards.Add(new CurrencyCost(def, resource.num));
        }

        return rewards;
    }

    public List <CurrencyCost> GetPendingHarvestReward
    {
        get {
            // While this quest lock is on, the quest's fixed tree reward replaces the server
            // harvest, for both display and payout.
            if (QuestLocks.Locked(QuestLocks.LockType.NormalTreeLoot))
            {
                return QuestManager.Instance().questData.ftueTreeReward;
            }

            // Builds a new list from pendingHarvestList on every read.
            return ToReward(pendingHarvestList); 
        }
    }

    public void HarvestFromMenu()
    {
        if (!readyToHarvest)
        {
            return;
        }

        AudioManager.Instance().Play2DAudioOnSourcePool("SHRINE_GEM_COLLECTION", -1, AudioManager.MixerGroupType.Ui);
        DeltaDNA.GameEvent evt = new DeltaDNA.GameEvent("treePortalHarvest");
        var evt2 = evt.AddParam("growth", Shrine.growthFunction.percentage * 100.0f)
                      .AddParam("location", remotePlayerLocation);

        int totalAmount = 0;

        // The history is logged from the same reward list that is paid out below, so what is
        // logged matches what is given.
        AddToHarvestHistory(GetPendingHarvestReward);

        //give the player some resources!
        foreach (var resource in GetPendingHarvestReward)
        {
            StorageRuntimeManager.Instance().AddItemCount(resource.item, resource.amount);
            totalAmount += resource.amount;
        }

        evt2.AddParam("amount", totalAmount);
        if (AnalyticsManager.IsAvailable())
        {
            AnalyticsManager.Instance().RecordEvent(evt2);
        }

        QuestManager.Instance().SomethingHappened(BrasarixEvent.Collect, Shrine.Descriptor, string.Empty, 1);

        Vector3 gemInPos = parentShrine.Position;
        // The loot shooter effect spawns at the shrine's position.
        GameObject.Instantiate(data.lootShooter, gemInPos, Quaternion.identity);

        RemoveHarvestReadyEffect();
        readyToHarvest = false;
        harvested = true;
        // The next fetch window starts at the sync whose gems were just collected, not at the
        // moment of collection, so the next request covers everything since that sync.
        timeOfLastHarvest = timeOfLastSync;
        CoreController.Instance().QueueSaveLevel();
    }

    public override void Start()
    {

    }

    public override void OnShow()
    {
        // OnHide destroys the marker, so it is redrawn whenever the shrine is shown again while a
        // harvest waits.
        if (readyToHarvest)
        {
            DrawHarvestReadyEffect();
        }
    }

    public override void OnHide()
    {
        RemoveHarvestReadyEffect();
    }

    public override void Update()
    {
        if (remotePlayerIdRequired)
        {
            if (CoreController.Instance().baasAvailable)
            {
                remotePlayerIdRequired = false;
                GetRemotePlayerId();
            }
        }

        //only 1 harvest at a time please!
        if (!hasSynced && !string.IsNullOrEmpty(remotePlayerID) && !remoteWeatherFetchRunning)
        {
            // Counts down only while an id is known and no fetch has run or is running. hasSynced
            // is never cleared here, so each instance fetches at most once.
            timeToSync -= Time.deltaTime;

            if (timeToSync <= 0.0f)
            {
                StartRemoteWeatherFetch();
            }
        }    
    }

    private void GetRemotePlayerId()
    {
        // The id arrives in the promise callback on a later frame. Until then, Update's countdown
        // waits because remotePlayerID is empty.
        BaaSManager.Instance().GetActivePlayerId().Then(id =>
        {
            remotePlayerID = id;
        }).WithDefaultErrorHandling().Done();
    }

    private void DrawHarvestReadyEffect()
    {
        if (parentShrine.ShrineBehaviour)
        {
            // Spawns the marker at the shrine with a random rotation about the vertical axis, then
            // attaches it to the shrine object at zero offset. Nothing is drawn when the shrine
            // has no behaviour object.
            harvestReadyEffect = GameObject.Instantiate(data.harvestReadyIndicator, this.ShrineBehaviour.transform.position, Quaternion.Euler(0,UnityEngine.Random.value*360.0f,0));
            global::ShrineBehaviour.AttachEffectToGameObject(harvestReadyEffect, this.ShrineBehaviour.gameObject, Vector3.zero);
        }
    }

    private void RemoveHarvestReadyEffect()
    {
        if (parentShrine.ShrineBehaviour && harvestReadyEffect)
        {
            GameObject.Destroy(harvestReadyEffect);
        }
    }

    /// <summary>
    /// Until the first harvest a sync asks for one day of harvest; after that it asks for the time
    /// since the last harvest.
    /// </summary>
    private void StartRemoteWeatherFetch()
    {
        remoteWeatherFetchRunning = true;

        TimeSpan timeSinceHarvest = TimeSpan.FromDays(1d);

        if (timeOfLastHarvest > 0)
        {
            timeSinceHarvest = new TimeSpan(CoreController.Instance().GetCurrentDateTime().Ticks-(long)timeOfLastHarvest);
        }

        // The window is sent to the server in milliseconds. For example, a harvest 6 hours ago
        // sends 21,600,000.
        BaaSManager.Instance().GetHarvestDataForPlayer(remotePlayerID, timeSinceHarvest.TotalMilliseconds).Then(harvestData =>
        {
            // hasSynced is set as soon as the server answers, even if the answer holds no gems.
            hasSynced            = true;
            readyToHarvest       = true;

            timeOfLastSync = CoreController.Instance().GetCurrentDateTime().Ticks;

            debuggins  = "player: " + remotePlayerID+"\n";
            debuggins += "level "+ harvestData["level"] +"\n";
            debuggins += "loc: "+ harvestData["loc"] +"\n";
            debuggins += harvestData["weather"] +"\n";

            debuggins += string.Format("yield % base {0:P} * growth {1:P} = {2:P}\n", data.percentagePortalYield / 100.0f,
                                       Shrine.growthFunction.percentage, data.percentagePortalYield / 100.0f * Shrine.growthFunction.percentage);

            // The reply must carry level, loc, weather, playername and gems entries. weather is
            // parsed by name into a Condition.
            remotePlayerLevel    = (int)harvestData["level"];
            remotePlayerLocation = harvestData["loc"].ToString();
            remotePlayerWeather = (WeatherManager.Condition)Enum.Parse(typeof(WeatherManager.Condition), harvestData["weather"].ToString());
            remotePlayerName     = harvestData["playername"].ToString();

            // The gems node is serialized back to JSON and then mapped into HarvestEntry objects.
            harvestFromServer = LitJson.JsonMapper.ToObject<HarvestEntry[]>(harvestData["gems"].ToJson());

            harvestdebuggins = string.Empty;

            // An empty harvest marks the portal as harvested with nothing to collect, so no marker
            // is drawn.
            if (harvestFromServer.Length == 0)
            {
                readyToHarvest = false;
                harvested = true;
            }
            else
            {
                int howMany = harvestFromServer.Length;
                // A maxGemTypes above 0 caps how many gem kinds are offered. For example, 5 server
                // entries with a cap of 3 give 3 pending entries. A cap of 0 or less keeps them
                // all.
                if (data.maxGemTypes > 0)
                {
                    howMany = Math.Min(harvestFromServer.Length, data.maxGemTypes);
                }

                // The array must exist before RefreshHarvestData runs, because that method fills
                // it slot by slot.
                pendingHarvestList = new HarvestEntry[howMany];

                RefreshHarvestData();
                DrawHarvestReadyEffect();

                // If a connecting dialog is open, it is closed and replaced by the tree info menu
                // now that the harvest is known.
                if (connectingDlg != null)
                {
                    SystemUIManager.Instance.CloseMenu(connectingDlg);
                    connectingDlg = null;
                    GenericMenuHandler.ShowTreeInfoMenu(Shrine.GetFunction<PocoTreeFunction>());
                }
            }
        }).WithDefaultErrorHandling().Done();
    }

    /// <summary>
    /// Can be called again to rebuild pendingHarvestList with a new start offset and the current
    /// growth. harvestdebuggins keeps appending until the next fetch resets it.
    /// </summary>
    public void RefreshHarvestData()
    {
        if (harvestFromServer != null)
        {
            //shuffle!
            int startOffset = 0;
            if (data.maxGemTypes > 0)
            {
                // This is not a full shuffle: it picks a random start index and takes consecutive
                // entries, wrapping around. For example, 5 entries, 3 slots and offset 3 read
                // indices 3, 4 and 0. With no cap, the offset is 0 and server order is kept.
                startOffset = UnityEngine.Random.Range(0, harvestFromServer.Length);
            }

            for (int i=0;i<pendingHarvestList.Length;i++)
            {
                int readIndex = (i+startOffset) % harvestFromServer.Length;

                HarvestEntry entry = harvestFromServer[readIndex];

                // Scales the server count by the portal yield percent and shrine growth, truncates
                // it, then clamps it to 1..100. For example, yield 50, growth 0.8 and num 10 give
                // 4, and a num of 0 still gives 1.
                int amount = (int)(((data.percentagePortalYield / 100.0f) * Shrine.growthFunction.percentage) * entry.num);
                if (amount < 1)
                {
                    amount = 1;
                }
                if (amount > 100)
                {
                    amount = 100;
                }
                harvestdebuggins += string.Format("{0} {1} ({2})\n", entry.gem, amount, entry.num);

                pendingHarvestList[i] = new HarvestEntry();
                pendingHarvestList[i].gem = entry.gem;
                pendingHarvestList[i].num = amount;
            }
        }
    }

    private void AddToHarvestHistory(List<CurrencyCost> incomingHarvest)
    {
        // Makes sure slot 0 is the bucket for the current period before adding to it.
        AdjustHarvestHistory();

        DailyHarvest harvest = harvestHistory[0];

        if (harvest != null)
        {
            for (int i=0;i<incomingHarvest.Count;i++)
            {
                ItemBaseInfo item = incomingHarvest[i].item;
                // Only weather gems are counted, keyed by condition name; other reward items are
                // skipped.
                if (item is WeatherGemDefinitionData)
                {
                    WeatherGemDefinitionData gemData = (item as WeatherGemDefinitionData);
                    string weatherCondition = gemData.weatherCondition.ToString();
                    
                    Dictionary <string, int> harvestData = harvest.harvestData;

                    if (!harvestData.ContainsKey(weatherCondition))
                    {
                        harvestData.Add(weatherCondition, 0);
                    }

                    harvestData[weatherCondition] += incomingHarvest[i].amount;
                }
            }
        }
    }

    public void AdjustHarvestHistory()
    {
        // Uses the device clock, unlike the sync and harvest times, which come from
        // CoreController.
        DateTime now = DateTime.Now;
        DailyHarvest harvest = harvestHistory[0];

        if (harvest == null)
        {
            harvest = new DailyHarvest();
            // The first bucket is stamped at the start of the current minute.
            harvest.dayTimeStamp = now.AddSeconds(now.Second * -1);
            harvest.harvestData = new Dictionary<string, int>();
            harvestHistory[0] = harvest;
        }
        else
        {
            TimeSpan span = now.Subtract(harvest.dayTimeStamp);

            int secondsDiff = (int)span.TotalSeconds;

            //let's do this so we just add a new day when the time has gone by, rather

            int toAdd = secondsDiff / data.harvestTimeIncrements;

            // toAdd is the number of whole increments since slot 0 began. For example, with
            // 86,400-second increments and a stamp 2.5 days old, secondsDiff is 216,000 and toAdd
            // is 2. The cap means a long absence clears the history instead of shifting past its
            // end.
            if (toAdd > data.harvestHistoryAmount)
            {
                toAdd = data.harvestHistoryAmount;
            }

            if (toAdd > 0)
            {
                // Walks from the end down, so each bucket moves toAdd slots older before its
                // source is overwritten. The first toAdd slots become null, and entries pushed
                // past the end are dropped.
                for (int i=harvestHistory.Length-1;i>=0;i--)
                {
                    if (i >= toAdd)
                    {
                        harvestHistory[i] = harvestHistory[i-toAdd];
                    }
                    else
                    {
                        harvestHistory[i] = null;
                    }
                }

                DailyHarvest newHarvest = new DailyHarvest();
              
                // Rounds the stamp down to a multiple of harvestTimeIncrements in Unix seconds.
                // For example, with 3,600-second increments and 7,250 seconds, the remainder of 50
                // is subtracted.
                int seconds = (int)TimeUtil.DateTimeToUnixSeconds(now);//round to nearest day for our timestamp
                int remainder = seconds % data.harvestTimeIncrements;
                newHarvest.dayTimeStamp = now.AddSeconds(remainder*-1);

                newHarvest.harvestData = new Dictionary<string, int>();

                harvestHistory[0] = newHarvest;
            }
        }
    }

    /// <summary>
    /// Sums every non-null bucket by condition name, so the result covers the whole kept history.
    /// </summary>
    public Dictionary <string, int> GetGemTotals()
    {
        Dictionary < string, int> totals = new Dictionary<string,int>();

        for (int i=0;i<harvestHistory.Length;i++)
        {
            DailyHarvest harvest = harvestHistory[i];
            if (harvest != null)
            {
                foreach (var pair in harvest.harvestData)
                {
                    if (!totals.ContainsKey(pair.Key))
                    {
                        totals.Add(pair.Key, 0);

                    }

                    totals[pair.Key] += pair.Value;

                }
            }
                 
        }

        return totals;
    }
}
