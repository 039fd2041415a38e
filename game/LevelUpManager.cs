/*
 * Keeps the player's XP and level, which are stored as fields on CoreController, in step with the
 * XP level table and the HUD. AddXpToPlayerUpdateLevel is the entry point: it turns added XP into
 * levels against the table's per-level thresholds, writes back the level and leftover XP, and
 * refreshes the bar and level text. For a level-up it then grants each gained level's rewards and
 * shows the level-up menu. Past the table's last entry, every further level costs and rewards what
 * the last entry does. A single lazily created instance is used, and it holds no state of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Object = UnityEngine.Object;


public class LevelUpManager
{
    private static LevelUpManager mInstance;
    public LevelUpManager() { }
    public static LevelUpManager Instance()
    {
        if (mInstance == null)
        {
            mInstance = new LevelUpManager();
        }

        return mInstance;
    }

    public void UpdateXpLevelDisplays()
    {
        UpdateXPDisplay();
        UpdateLevelDisplay();
    }

    /// <summary>
    /// Adds a PulseMe component to the level text's object each time it is called.
    /// </summary>
    public void PulsePlayerLevel()
    {
        var ui = CoreController.Instance().GetUiManager();
        if (ui.playerLevelText)
            ui.playerLevelText.gameObject.AddComponent<PulseMe>();
    }

    public void UpdateXPDisplay()
    {
        var ui = CoreController.Instance().GetUiManager();
        // Does nothing until the main hub exists.
        if (ui.MainHubInstantiated())
        {
            int max = GetCurrLevelMaxXP();
            var rootGO = ui.GetMainHubUiController().gameObject;
            Image fillProgress = rootGO.transform.Search<Image>("fil_XPProgress");
            // xpScore holds the XP gained since the last level-up, so it is passed with the range
            // 0..max and the fill bounds 0.088..0.69, not 0..1.
            var mappedProgress = MathUtil.ScaleToRange(CoreController.Instance().xpScore, 0f, max, 0.088f, 0.69f);
            fillProgress.fillAmount = mappedProgress;
        }
    }

    public int GetCurrLevelMaxXP()
    {
        int playerLevel = CoreController.Instance().playerLevel;
        int levelCount = CoreController.Instance().xpLevelData.xpLevelList.Count;
        // The table is indexed by level - 1, and the last entry's threshold stands for every level
        // at or past the table's end. With 5 entries, level 3 reads index 2 and level 8 reads
        // index 4.
        int maxXp = CoreController.Instance().xpLevelData.xpLevelList[levelCount - 1].xpTillNextLevel;

        if (playerLevel < levelCount)
            maxXp = CoreController.Instance().xpLevelData.xpLevelList[playerLevel - 1].xpTillNextLevel;
        return maxXp;
    }

    public void UpdateLevelDisplay()
    {
        var ui = CoreController.Instance().GetUiManager();
        if (ui.playerLevelText)
        {
            ui.playerLevelText.text = CoreController.Instance().playerLevel.ToString();
        }
    }

    public void AddXpToPlayerUpdateLevel(int xpToAdd)
    {
        if (AnalyticsManager.IsAvailable())
        {
            // Recorded before the change, so userXP and userLevel hold the values before this XP
            // is added.
            AnalyticsManager.Instance().RecordEvent(new DeltaDNA.GameEvent("xpEarned").AddParam("xp", xpToAdd).AddParam("userXP", CoreController.Instance().xpScore).AddParam("userLevel", CoreController.Instance().playerLevel));
        }

        int initialLevel = CoreController.Instance().playerLevel;
        int lev = initialLevel;
        int xpOld = CoreController.Instance().xpScore;
        int xp = xpOld + xpToAdd;
        var levelsList = CoreController.Instance().xpLevelData.xpLevelList;
        int masterLevel = levelsList.Count;

        // Below the table's last level the table is walked; at or past it, the last threshold
        // repeats.
        if (lev < masterLevel)
        {
            // Each entry whose level matches the current one is tested in list order, so several
            // levels are gained at once only if the table runs in level order. Example: level 1
            // with 0 XP gains 250, with thresholds 100 (level 1) and 200 (level 2). 250 ≥ 100
            // gives level 2 with 150 XP left, then 150 < 200 stops the walk.
            for (int i = 0; i < levelsList.Count; i++)
            {
                // Zero or negative XP never levels up, even against a zero threshold.
                if (xp > 0 && lev == levelsList[i].level)
                {
                    if (xp >= levelsList[i].xpTillNextLevel)
                    {
                        lev++;
                        xp -= levelsList[i].xpTillNextLevel;
                    }
                    else
                        break;
                }
            }
        }
        else
        {
            int lastKnownLevelTarget = levelsList[masterLevel - 1].xpTillNextLevel;
            // Example: with a last threshold of 300 and 700 XP, two levels are gained and 100 XP
            // is left.
            while (xp >= lastKnownLevelTarget)
            {
                lev++;
                xp -= lastKnownLevelTarget;
            }
        }
        CoreController.Instance().playerLevel = lev;
        CoreController.Instance().xpScore = xp; //it means xp after levelup
        this.UpdateXpLevelDisplays();

        if (initialLevel != lev)
        {
            // The menu shows only the final level reached and its rewards, even when several
            // levels were gained; the rewards of every gained level are still granted below.
            ShowLevelUpMenu(lev);
            //Give Rewards in next lines
            for (int rewardLevel = initialLevel + 1; rewardLevel <= lev; rewardLevel++)
            {
                // Levels past the table take the last entry's rewards: going from level 4 to 6
                // with 5 entries grants index 4 twice.
                int rewardIndex = Mathf.Min(rewardLevel, levelsList.Count) - 1;
                CurrencyCost.AddToUser(CoreController.Instance().xpLevelData.xpLevelList[rewardIndex].playerLevelUpRewards);
            }

            AudioManager.Instance().Play2DAudioOnSourcePool("SHRINE_GEM_COLLECTION", -1, AudioManager.MixerGroupType.Ui);
            if (AnalyticsManager.IsAvailable())
            {
                AnalyticsManager.Instance().RecordEvent(new DeltaDNA.GameEvent("levelUp").AddParam("userLevel", lev).AddParam("userXP", xp).AddParam("levelUpName", lev.ToString()));
            }
        }
    }

    // Lets the player collect getting to a new player level as a reward
     void ShowLevelUpMenu(int newLevel)
    {
        var rootMenu = (GameObject)Object.Instantiate(Resources.Load("PFB_LevelUp"));
        var pnlButtons = rootMenu.Search("btn_Resizable_76H").gameObject;

        //OK Button
        var btnOk = pnlButtons.Search<Button>("btn_Resizable_76H");
        btnOk.GetComponent<Button>().onClick.AddListener(() =>
        {
            AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_YES", -1, AudioManager.MixerGroupType.Ui);
            // The menu is closed through the same SystemUIManager that shows it at the end of this
            // method.
            SystemUIManager.Instance.CloseMenu(rootMenu);
        });

        var hlgRewards = rootMenu.Search("hlg_LevelUpRewards").gameObject;
        var levelList = CoreController.Instance().xpLevelData.xpLevelList;
        // Same clamp as the reward grant: the new level's entry, or the last entry past the
        // table's end.
        var data = levelList[Mathf.Min(newLevel, levelList.Count) - 1];
        int rewardsCount = data.playerLevelUpRewards.Count;

        for (int i = 0; i < rewardsCount; i++)
        {
            var newReward = (GameObject)Object.Instantiate(Resources.Load("PFB_LevelUpReward"));
            // worldPositionStays is false, so each row takes its place from the layout group.
            newReward.transform.SetParent(hlgRewards.transform, false);

            int amt = data.playerLevelUpRewards[i].amount;
            string rewardName = data.playerLevelUpRewards[i].item.displayName;
            string rewardMsg = "+ " + amt + " " + rewardName;

            var itemIconImg = newReward.Search<Image>("ico_RewardType");
            itemIconImg.sprite = data.playerLevelUpRewards[i].item.normalIcon;

            var rewardLabel = newReward.Search<Text>("txt_RewardNameAmount");
            rewardLabel.text = rewardMsg;
        }

        //BTN OK Label
        var txtBtnLabel = pnlButtons.Search("txt_ButtonText").gameObject;
        txtBtnLabel.transform.GetComponent<Text>().text = "Ok";

        //New Level
        var txtNewLevel = rootMenu.Search("txt_NewLevelNumber").gameObject;
        txtNewLevel.transform.GetComponent<Text>().text = newLevel.ToString();

        //Next Level Unlocks Description
        var txtNextLevel = rootMenu.Search("txt_NextLevelUnlocks").gameObject;
        // The reached level's levelUpMsg fills the text for what the next level unlocks.
        txtNextLevel.transform.GetComponent<Text>().text = data.levelUpMsg;

        
        //Show Menu
        SystemUIManager.Instance.ShowMenu(rootMenu, false, true, false, null, allowQueue: true);
    }
}
