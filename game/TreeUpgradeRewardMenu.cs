/*
 * Shows the PFB_KickBack reward popup with a title, a gem amount and an optional social avatar.
 * Its Collect button runs the caller's action and then closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public static class TreeUpgradeRewardMenu
{
    public static void ShowTreeUpgradeRewardMenu(string title, int QBitAmount, string avatarurl, Action listenerAction)
    {
		GameObject rootMenu = (GameObject)GameObject.Instantiate (Resources.Load ("PFB_KickBack"));

		// The avatar is loaded only when the BaaS service is available and a URL is given;
		// otherwise the prefab's default icon stays.
		if (CoreController.Instance ().baasAvailable && !avatarurl.IsNullOrEmpty ()) 
		{
			BaaSManager.Instance ().SetImageToSocialAvatar (avatarurl, rootMenu, "ico_PlayerAvatar");
		}

		GameObject reward = rootMenu.transform.Find ("pnl_Reward").gameObject;
		reward.SetTextOnComponent ("txt_PlayerName", title);
        reward.SetTextOnComponent("txt_GemAmount", QBitAmount.ToString());

        Button collectButton = reward.Search<Button>("btn_Collect");
        // The caller's action runs before the menu closes.
        collectButton.onClick.AddListener(delegate () { listenerAction(); SystemUIManager.Instance.CloseMenu(rootMenu); });

        SystemUIManager.Instance.ShowMenu(rootMenu);
    }
}
