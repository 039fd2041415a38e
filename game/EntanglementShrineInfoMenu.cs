/*
 * Builds a shrine info menu and keeps it live. The menu has a title with the current temperature,
 * a level-up button and a row of buttons for active weather conditions. When location is enabled
 * it also has a scrolling ticker with the weather and the time until the next day phase.
 * ShowEntanglementShrineInfoMenu registers as a weather listener, stores the shrine and builds the
 * UI, and OnDestroy unregisters. Weather updates rebuild the weather row unless the shrine is
 * upgrading or building, and Update rewrites the ticker every frame while it exists.
 */
using UnityEngine;
using UnityEngine.UI;

// aka Knowledge Tree
public class EntanglementShrineInfoMenu : MonoBehaviour, IWeatherUpdateListener {

	const string degSymbol = "°";
	/// <summary>
	/// This order sets the left-to-right order of the weather buttons. Conditions not listed here
	/// never get a button.
	/// </summary>
	WeatherManager.Condition[] weatherConditionsForMenu = new WeatherManager.Condition[] { WeatherManager.Condition.SUNNY, WeatherManager.Condition.MOONY, WeatherManager.Condition.CLOUDY, WeatherManager.Condition.FOG, WeatherManager.Condition.RAIN, WeatherManager.Condition.SNOW, WeatherManager.Condition.THUNDERSTORM, WeatherManager.Condition.WIND };

	PocoShrine esShrine;
	GameObject ctnActiveWeather;
	GameObject tickerText;
	/// <summary>
	/// These two cache the last next-phase text and the remaining time it was built from. -1 and
	/// empty mean nothing is cached yet.
	/// </summary>
	float timeToNextPhaseCached = -1f;
	string nextDayPhaseStringCached=string.Empty;

	public void OnDestroy() {
		WeatherManager.Instance().RemoveWeatherListener(this);
	}

	public void ShowEntanglementShrineInfoMenu(PocoShrine shrine, GameObject rootMenu) {

		WeatherManager wm = WeatherManager.Instance();
		// Registration is undone only in OnDestroy.
		wm.AddWeatherListener(this);

		UIUtils.AddOpenMenuBool(rootMenu, shrine.shrineFunction.GetShrineFunctionAsString());
		esShrine = shrine;

		// add the ticker text
		if (SingletonBehaviour<LocationServicesBehaviour>.Instance.IsLocationEnabledbyUser)
		{
			tickerText = rootMenu.Search("bse_MenuMask").AddMenu("PFB_TickerText");
			Marquee mq = tickerText.AddComponent<Marquee>();
			mq.scrollRect = tickerText.GetComponentInSelfOrChildren<ScrollRect>(false);

			int temp = (int)wm.GetCurrentTemperature();
			tickerText.SetTextOnComponent("Text", "Your current weather is " + WeatherHelpers.GetPrettyWeatherConditionString()  + " and " + temp + "°C. " + GetNextDayPhaseText());
		}

		GameObject title = rootMenu.AddMenu("PFB_Title_WithWeather_48pt_100H");
		title.SetTextOnComponent("txt_Title", "Knowledge Tree");
		title.SetTextOnComponent("txt_CurrentTemp", (int)WeatherManager.Instance().GetCurrentTemperature() + degSymbol);

		UIUtils.DisableSellButtons(rootMenu);

		Button lvlUpButton = rootMenu.Search<Button>("btn_LevelUp");

		lvlUpButton.gameObject.SetTextOnComponent("txt_LevelNumber", "L" + shrine.LevelUpProperty.Level);

		if (shrine.isUpgradable()) {
			// Level-up closes this menu, then opens the upgrade menu with the next level's cost
			// and requirements. Confirming there calls UpgradeButtonPressed for this shrine.
			lvlUpButton.onClick.AddListener(delegate {

				AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_YES", -1, AudioManager.MixerGroupType.Ui);
				SingletonBehaviour<SystemUIManager>.Instance.CloseMenu(rootMenu);

				LevelUpDatum d = shrine.LevelUpProperty.GetNextLevelData();
				UpgradeMenu.ShowUpgradeMenu(d.UpgradeCost, d.UpgradeRequirements , () => UpgradeMenu.UpgradeButtonPressed(shrine, null));

				} );
		} else {
			lvlUpButton.interactable = false;
		}

		UIUtils.AddExitButtonFunction(rootMenu);

		// weather types:
		ctnActiveWeather = rootMenu.AddMenu("PFB_ActiveWeather").gameObject;
		// Fills the weather row at once instead of waiting for the first weather update.
		UpdateActiveWeatherButtons();

		// Without location the ticker is never created, so Update skips it. Instead a prompt is
		// added whose button closes the menu and asks for permission.
		if (!SingletonBehaviour<LocationServicesBehaviour>.Instance.IsLocationEnabledbyUser) {
			GameObject warning = rootMenu.AddMenu("PFB_LocationServicesRequired");
			Button b = warning.GetComponentInChildren<Button>();
			b.onClick.AddListener(() => {
				SingletonBehaviour<SystemUIManager>.Instance.CloseMenu(rootMenu);
				SingletonBehaviour<LocationServicesBehaviour>.Instance.AskUserPermission();
			});
		}

		SingletonBehaviour<SystemUIManager>.Instance.ShowMenu(rootMenu, false, true, true, null, true);
	}


	/// <summary>
	/// Under a minute left always shows "1 min". Otherwise the text is rebuilt only when nothing is
	/// cached or the time differs from the cached time by over 60 seconds. For example, with 300s
	/// cached, a call at 250s reuses the old text, while a call at 230s rebuilds it and caches 230.
	/// Every path stores its result as the cached text.
	/// </summary>
	string GetNextDayPhaseText() {

		float timeToNextPhase;
		string sbTimeToNextPhase = string.Empty;
		string nextPhase = DayNightController.Instance().GetNextDayPhase(out timeToNextPhase);

		if (timeToNextPhase < 60f) {
			sbTimeToNextPhase += nextPhase;
			sbTimeToNextPhase += " in ";
			sbTimeToNextPhase += ("1 min");
		} else if (nextDayPhaseStringCached == string.Empty || Mathf.Abs(timeToNextPhaseCached - timeToNextPhase) > 60f) {
			sbTimeToNextPhase += nextPhase;
			sbTimeToNextPhase += " in ";
			sbTimeToNextPhase += (TimeUtil.GetPrettyHoursMinsSecs(timeToNextPhase, false));

			timeToNextPhaseCached = timeToNextPhase;
		} else {
			sbTimeToNextPhase = nextDayPhaseStringCached;
		}

		nextDayPhaseStringCached = sbTimeToNextPhase;
		return sbTimeToNextPhase;
	}

	public void Update() {

		if (tickerText) {
			int temp = (int)WeatherManager.Instance().GetCurrentTemperature();
			tickerText.SetTextOnComponent("Text", "Your current weather is " + WeatherHelpers.GetPrettyWeatherConditionString() + " and " + temp + "°C. " + GetNextDayPhaseText());
		}
	}

	private void UpdateActiveWeatherButtons() {

		// Returns early when the row container does not exist.
		if (!ctnActiveWeather) {
			return;
		}

		GameObject container = ctnActiveWeather.transform.Find("slg_ActiveWeatherButtons/hlg_ActiveWeatherButtons").gameObject;
		// Old buttons are destroyed first, but Destroy takes effect at the end of the frame, so
		// old and new children share the container until then.
		for (int i=0; i< container.transform.childCount; i++) {
			GameObject.Destroy(container.transform.GetChild(i).gameObject);
		}

		for (int i = 0; i < weatherConditionsForMenu.Length; i++) {

			WeatherManager.Condition w = weatherConditionsForMenu[i];
			int intensity = (int)WeatherHelpers.GetWeatherIntensityPct(w);

			// Intensity is truncated to a whole percent before this check, so 0.7% gives 0 and no
			// button.
			if (intensity <= 0) { continue; }

			GameObject type = container.AddMenu("PFB_btn_ActiveWeatherType");
			GameObject title = type.transform.Find("txt_Title").gameObject;
			GameObject icon = type.transform.Find("ico_WeatherType").gameObject;

			title.transform.GetComponent<Text>().text = WeatherHelpers.GetWeatheryString(w, true);
			WeatherGemDefinitionData gem = WeatherManager.Instance().GetWeatherGemDataForCondition(w);
			icon.transform.GetComponent<Image>().sprite = gem.normalIcon;

			GameObject intensityGameObject = type.transform.Find("bse_ButtonIntensityRadial").gameObject;
			GameObject filGO = intensityGameObject.transform.Find("fil_ButtonIntensity").gameObject;
			GameObject txtGO = intensityGameObject.transform.Find("txt_IntensityPercentage").gameObject;

			// For example, an intensity of 45 fills 0.45 of the radial image and shows "45%".
			float fillAmount = intensity / 100f;
			filGO.GetComponent<Image>().fillAmount = fillAmount;
			txtGO.GetComponent<Text>().text = intensity + "%";
		}
	}

	#region IWeatherUpdateListener

	public void WeatherUpdated(WeatherChangedData data)
	{
		if (!esShrine.isUpgrading () && !esShrine.isBuilding ()) {
			UpdateActiveWeatherButtons ();
		}
	}
	#endregion
}
