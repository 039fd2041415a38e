using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The info menu of a tree: its name, level and growth state, and a Level Up button that opens the
/// upgrade menu while the tree can be upgraded; a portal tree whose harvest is ready offers Harvest.
/// </summary>
public static class TreeMenu
{
	public static GameObject ShowTreeInfoMenu(PocoTreeFunction tree)
	{
		PocoShrine shrine = tree.Shrine;
		GameObject menu = GenericMenuHandler.CreateCenteredMenu("PFB_GenericMenu_LG");
		UIUtils.AddOpenMenuBool(menu, tree.GetShrineFunctionAsString());
		UIUtils.DisableSellButtons(menu);

		string title = shrine.Data.niceName.HasValue() ? shrine.Data.niceName : tree.GetShrineFunctionAsString();
		menu.AddTextMenu("PFB_Title_48pt_90H", title);

		string state = shrine.isBuilding() ? "Growing" : shrine.isUpgrading() ? "Upgrading" : "Fully grown";
		menu.AddTextMenu("PFB_txt_36pt", state);

		PocoWeatherPortalProperty portal = shrine.GetFunction<PocoWeatherPortalProperty>();
		if (portal != null && portal.readyToHarvest)
		{
			Button harvestButton = menu.AddMenu("PFB_ResizableButtonAnchored").GetComponentInSelfOrChildren<Button>();
			harvestButton.GetComponentInChildren<Text>().text = "Harvest";
			harvestButton.onClick.AddListener(delegate
			{
				portal.HarvestFromMenu();
				SystemUIManager.Instance.CloseMenu(menu);
			});
		}

		Button levelUpButton = menu.Search<Button>("btn_LevelUp");
		if (shrine.LevelUpProperty != null)
		{
			levelUpButton.gameObject.SetTextOnComponent("txt_LevelNumber", "L" + shrine.LevelUpProperty.Level);
		}
		if (shrine.isUpgradable())
		{
			levelUpButton.onClick.AddListener(delegate
			{
				AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_YES", -1, AudioManager.MixerGroupType.Ui);
				SystemUIManager.Instance.CloseMenu(menu);
				LevelUpDatum next = shrine.LevelUpProperty.GetNextLevelData();
				UpgradeMenu.ShowUpgradeMenu(next.UpgradeCost, next.UpgradeRequirements, () => UpgradeMenu.UpgradeButtonPressed(shrine, null));
			});
		}
		else
		{
			levelUpButton.interactable = false;
		}

		UIUtils.AddExitButtonFunction(menu);
		SystemUIManager.Instance.ShowMenu(menu);
		return menu;
	}
}
