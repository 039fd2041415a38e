/*
 * Decides when to remind the player that location is off, and shows the location prompt. Once the
 * LocationOffCheck quest lock is unlocked, ShowReminderIfNeeded compares the location state saved
 * in PlayerPrefs with the current one. Only a change from on to off shows the prompt, and the
 * current state is then saved. ShowEnableLocation chooses between asking for permission,
 * optionally behind a yes/no explanation menu, and a one-button notice when permission is already
 * granted. Every path through it also saves the current state.
 */
using System;
using UnityEngine;

public class LocationReminderPopup : ScopedSingleton<LocationReminderPopup>, IScopedSingleton
{
    public const string LOCATION_NOT_FOUND_TITLE = "LOC_SvcDisabled";

    public const string FAS_PERMISSION_EXPLANATION = "LOC_FAS_Permission_Explain";
    public const string NO_LOCATION_EXPLANATION = "LOC_NoLoc_Explain";

    public const string OK_TEXT = "BUT_Ok";

    public const string YES_TEXT = "BUT_Yes";
    public const string NO_TEXT = "BUT_No";

    public const string PLAYER_PREFS_LOCATION_KEY = "LocationOn";

    public void OnDestroy()
    {
        Destroy();
    }

    public bool LocationLocallySaved
    {
        // A missing key reads as false, so on a first run location never counts as previously
        // enabled and no prompt appears.
        get { return PlayerPrefs.HasKey(PLAYER_PREFS_LOCATION_KEY) && PlayerPrefs.GetInt(PLAYER_PREFS_LOCATION_KEY) == 1; }
        set { PlayerPrefs.SetInt(PLAYER_PREFS_LOCATION_KEY, value ? 1 : 0); }
    }

	public void ShowReminderIfNeeded()
    {
        Log("ShowReminderIfNeeded: " + IsLocationEnabledbyUser);     
        if (QuestLocks.Unlocked(QuestLocks.LockType.LocationOffCheck))
        {
            CheckPermissionShow();
        }
    }

    public void SaveLocationState()
    {
        Log("SaveLocationState:" + IsLocationEnabledbyUser);
        LocationLocallySaved = IsLocationEnabledbyUser;
    }

    private bool IsLocationEnabledbyUser
    {
        get 
        {
            return LocationServicesBehaviour.Instance.IsLocationEnabledbyUser;
        }
    }


    private void CheckPermissionShow()
    {
        var enabledLastTime = LocationLocallySaved;
        Log("enabledLastTime:" + enabledLastTime);
        Log("IsLocationEnabledbyUser:" + IsLocationEnabledbyUser);

        Log("CheckPermissionShow enabledLastTime:" + enabledLastTime + " IsLocationEnabledbyUser:" + IsLocationEnabledbyUser);
        // If the saved value is 1 and location is now off, the prompt shows; if the saved value is
        // 0, nothing shows. Saving afterwards stores false, so later checks with location still
        // off do not prompt again.
        if (enabledLastTime && !IsLocationEnabledbyUser)
        {
            ShowEnableLocationFas();
        }
        SaveLocationState();
    }

    public void ShowEnableLocationKnowledgeTree()
    {
        // No explanation is passed, so without permission this asks directly with no menu in
        // between.
        ShowEnableLocation();
    }

    public void ShowEnableLocationFas()
    {
        ShowEnableLocation(StringUtil.GetLocalizedString(FAS_PERMISSION_EXPLANATION));
    }

    private void ShowEnableLocation(String permissionExplanation = null)
    {
        Log("ShowEnableLocation");
        var title = StringUtil.GetLocalizedString(LOCATION_NOT_FOUND_TITLE);
        var description = StringUtil.GetLocalizedString(NO_LOCATION_EXPLANATION);

        var ok = StringUtil.GetLocalizedString(OK_TEXT);

        // Without permission, an explanation leads to a Yes/No menu in which Yes closes the menu
        // and requests permission and No only closes it. No explanation means a direct request.
        // With permission already granted, a single-button notice shows instead.
        if(!LocationPermissionGranted)
        {
            if (permissionExplanation.HasValue())
            {
                GenericMenuHandler.ShowTwoButtonMenu(StringUtil.GetLocalizedString(LOCATION_NOT_FOUND_TITLE),
                    permissionExplanation,
                    StringUtil.GetLocalizedString(YES_TEXT),
                    (menu) =>
                    {
                        AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_YES", -1, AudioManager.MixerGroupType.Ui);
                        SingletonBehaviour<SystemUIManager>.Instance.CloseMenu(menu);
                        LocationServicesBehaviour.Instance.AskUserPermission();
                    },
                    StringUtil.GetLocalizedString(NO_TEXT), 
                    (menu) =>
                    {
                        AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_NO", -1, AudioManager.MixerGroupType.Ui);
                        SingletonBehaviour<SystemUIManager>.Instance.CloseMenu(menu);
                    }
                    );
            }
            else {
                LocationServicesBehaviour.Instance.AskUserPermission();
            }
        } else 
        {  
            GenericMenuHandler.ShowOneButtonMenu(title, description, ok);
        }
        // The state is saved as soon as the prompt is shown, before the user answers it.
        SaveLocationState();
        
    }

    private bool LocationPermissionGranted
    {
        get
        {
            return SingletonBehaviour<LocationServicesBehaviour>.Instance.PermissionGranted;
        }
    }

    void Log(string s)
    {
        Debug.Log("#LOCATION#" + s);
    }
}
