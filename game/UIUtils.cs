/*
 * Static helpers that build, fill and place menus. They load prefabs from Resources under a
 * parent, wire exit, sell and upgrade buttons, fill cost, reward and bullet-list panels, and
 * format timers. Placement works by measuring a RectTransform's screen rectangle with
 * GetScreenRect, which CalculateMenuPos calls repeatedly while it nudges a candidate position away
 * from the screen margins. FitSensiblyWithinHub clamps a position sideways between the hub's
 * category panel and its safe-area padding. Most builders use the GameObject extensions AddMenu,
 * Search and EnsureComponent to create or find children by name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine.EventSystems;

public static class UIUtils
{
	/// <summary>
	/// Shared event type read by AddButtonTrigger each time it runs, so changing it affects only
	/// triggers added afterwards.
	/// </summary>
	public static EventTriggerType buttonTriggerType = EventTriggerType.PointerUp;

    #region UI RELATED



    /// <summary>
    /// The exit button is always wired; with the default arguments the level-up and both sell
    /// buttons are hidden as well.
    /// </summary>
    public static void SetExitAndNoSellNoUpgrade(GameObject menu, bool noSell = true, bool noUpgrade = true)
    {
        AddExitButtonFunction(menu);
        if (noUpgrade)
        {
            menu.Search("btn_LevelUp").SetActive(false);
        }
        
        if (noSell)
        {
            DisableSellButtons(menu);
        }
    }

    public static void AddExitButtonFunction(GameObject menu)
    {
        // The closure captures menu, so the click sound plays and that same menu is closed.
        menu.SetCallbackOnComponent("btn_Exit", delegate
        {
            AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_NO", -1, AudioManager.MixerGroupType.Ui);
            SystemUIManager.Instance.CloseMenu(menu);
        });
    }

    public static GameObject AddMenuItem(GameObject menu, string item)
    {

        // Returns null when no resource exists under that name; SetParent with false keeps the
        // prefab's local layout values instead of its world position.
        Object itemObject = Resources.Load(item);
        if (itemObject)
        {
            GameObject itemObj = Object.Instantiate(itemObject) as GameObject;
            itemObj.transform.SetParent(menu.transform, false);
            itemObj.transform.localScale = Vector3.one;
            return itemObj;
        }
        return null;
    }

    public static void ShowInfoMenu(string title, string text)
    {
        GameObject resizer = Object.Instantiate(Resources.Load("gmu_InfoVerticalResizer")) as GameObject;

        // The title is added before the body text, so it sits first under the resizer.
        GameObject titleMenu = AddMenuItem(resizer, "PFB_txt_36pt");
        titleMenu.GetComponent<Text>().text = title;

        GameObject textMenu = AddMenuItem(resizer, "PFB_txt_32pt");
        textMenu.GetComponent<Text>().text = text;

        SystemUIManager.Instance.ShowMenu(resizer, false, true, true, null, true);
    }

    public static void AddOpenMenuBool(GameObject menuGameObject, string menuName)
    {
        if (QuestManager.Instance() != null)
        {
            // The bool is set while the menu exists, and the delegate removes the same name again,
            // keeping the quest variables in step with the menu.
            string varName = "MENUOPEN:" + menuName;
            CallBackBehaviour callbackBehaviour = menuGameObject.EnsureComponent<CallBackBehaviour>();
            QuestManager.Instance().AddBool(varName, true);
            callbackBehaviour.callOnDisable = delegate
            {
                QuestManager.Instance().RemoveBool(varName);
            };
        }
    }

    public static Vector3 CalculateMenuPos(Vector3 totemScreenPos, float menuZPos, float screenMatSize, float xOffset, float yOffset, RectTransform bounds, Transform transform)
	{
		// screenMatSize and yOffset are fractions of the screen height, xOffset is a fraction of the screen width

		float screenMatSizePixel = Screen.height * screenMatSize;
		float horizontalPadding = Screen.width * xOffset;
		float verticalOffset = Screen.height * yOffset;

		float xPos = totemScreenPos.x;
		float yPos = totemScreenPos.y + verticalOffset;

		Vector3[] corners = new Vector3[4];
		// The same corners array is reused as scratch for every measurement. Each step re-measures
		// at the current candidate position before testing the next margin.
		Rect screenRect = GetScreenRect(bounds, new Vector3(xPos, yPos, menuZPos), corners, transform);

        // A bottom edge inside the margin means the raised position does not fit, so the menu
        // moves sideways by the padding and drops the vertical offset.
        if (screenRect.min.y < screenMatSizePixel)
		{
			xPos += horizontalPadding;
			yPos = totemScreenPos.y;
		}

		screenRect = GetScreenRect(bounds, new Vector3(xPos, yPos, menuZPos), corners, transform);

		if ( screenRect.min.x < screenMatSizePixel)
		{
			// Pushes right by exactly the overlap. With a 50px margin and min.x of 30, xPos grows
			// by 20.
			xPos += screenMatSizePixel - screenRect.min.x;
		}

		screenRect = GetScreenRect(bounds, new Vector3(xPos, yPos, menuZPos), corners, transform);

		if (screenRect.max.x > Screen.width - screenMatSizePixel)
		{
			// Moving left by twice the padding undoes the earlier rightward shift and places the
			// menu the same distance on the other side.
			xPos -= 2.0f * horizontalPadding;
		}

		screenRect = GetScreenRect(bounds, new Vector3(xPos, yPos, menuZPos), corners, transform);

		if (screenRect.min.y < screenMatSizePixel)
		{
			// The last check lifts the menu by its overlap with the bottom margin. On a
			// 1000px-high screen with screenMatSize 0.05, a min.y of 30 adds 20.
			yPos += screenMatSizePixel - screenRect.min.y;
		}

		return new Vector3(xPos, yPos, menuZPos);
	}

    public static Rect GetScreenRect(RectTransform rectTransform, Vector3 atPosition, Vector3[] corners, Transform transform)
    {
        // Moves transform to atPosition only long enough to measure bounds there, then restores
        // the caller's position.
        Vector3 temp = transform.position;
        transform.position = atPosition;
        Rect rect = GetScreenRect(rectTransform, corners);
        transform.position = temp;
        return rect;
    }

    public static Rect GetScreenRect(RectTransform rectTransform, Vector3[] corners)
    {
        rectTransform.GetWorldCorners(corners);

        float xMin = Mathf.Infinity, xMax = Mathf.NegativeInfinity, yMin = Mathf.Infinity, yMax = Mathf.NegativeInfinity;
        for (int i = 0; i < 4; i++)
        {
            // A null camera is the form Unity expects for Screen Space Overlay canvases. Each
            // corner is overwritten with its screen coordinate, so callers also get the converted
            // corners.
            Vector3 screenCoord = RectTransformUtility.WorldToScreenPoint(null, corners[i]);
            if (screenCoord.x < xMin)
                xMin = screenCoord.x;
            if (screenCoord.x > xMax)
                xMax = screenCoord.x;
            if (screenCoord.y < yMin)
                yMin = screenCoord.y;
            if (screenCoord.y > yMax)
                yMax = screenCoord.y;
            corners[i] = screenCoord;
        }
        // Taking min and max over all four corners gives an axis-aligned box, even when the rect
        // is rotated.
        return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
    }

    public static void SetMenuPosCenterScreen(GameObject menu)
    {
        float horizontal = Screen.width * 0.5f;
        float vertical = Screen.height * 0.5f;

        menu.transform.position = new Vector3(horizontal, vertical, 1);
    }

    #region header icons
    public static Color GetWeatherColour(WeatherManager.Condition weather)
	{
		switch(weather)
		{
		case WeatherManager.Condition.MOONY:
			// Unlisted conditions fall through to default, which logs a warning and returns pure
			// red.
			return new Color(199/255f, 138/255f, 255/255f);//convert 255 rgb into a float between 0 and 1
		case WeatherManager.Condition.RAIN:
			return new Color(110/255f, 203/255f, 244/255f);// 110, 203, 244
		case WeatherManager.Condition.SUNNY:
			return new Color(249/255f, 217/255f, 61/255f);//249, 217, 61

		default:
			UnityEngine.Debug.LogWarning("THIS WEATHER POWER COLOUR IS NOT SUPPORTED");
			return new Color(1,0,0);//0-1 value,default colour
		}
	}

    public static void AddCostPanel(this GameObject resizerMenu, string header, List<CurrencyCost> cost)
    {
        GameObject costPanel = resizerMenu.AddMenu("PFB_vlg_Cost");
        GameObject hlgText = costPanel.AddMenu("PFB_txt_36pt");
        // Moving the header to first sibling puts it before the prefab's cost grid; an empty cost
        // list leaves only the header.
        hlgText.transform.SetAsFirstSibling();
        hlgText.GetComponent<Text>().text = header;
        GameObject hlgCost = costPanel.transform.Find("glg_Cost").gameObject;
        for (int i = 0; i < cost.Count; i++)
        {
            CurrencyCost c = cost[i];
            GameObject icon50x50TextPanel = hlgCost.AddMenu("PFB_Icon50x50_Text_36pt");
            GameObject icon = icon50x50TextPanel.transform.Find("ico_GemCost").gameObject;
            GameObject text = icon50x50TextPanel.transform.Find("txt_Amount").gameObject;
            icon.GetComponent<Image>().sprite = c.item.normalIcon;
            text.GetComponent<Text>().text = c.amount.ToString();
        }
    }

    /// <summary>
    /// Same construction as AddCostPanel, using the rewards prefab, a larger header and larger
    /// icons.
    /// </summary>
    public static void AddRewardPanel(this GameObject resizerMenu, string header, List<CurrencyCost> reward)
    {
        GameObject costPanel = resizerMenu.AddMenu("PFB_vlg_Rewards");
        GameObject hlgText = costPanel.AddMenu("PFB_txt_48pt");
        hlgText.transform.SetAsFirstSibling();
        hlgText.GetComponent<Text>().text = header;
        GameObject hlgCost = costPanel.transform.Find("glg_Rewards").gameObject;
        for (int i = 0; i < reward.Count; i++)
        {
            CurrencyCost c = reward[i];
            GameObject icon128x128TextPanel = hlgCost.AddMenu("PFB_Icon128x128_Text_36pt");
            GameObject icon = icon128x128TextPanel.transform.Find("ico_GemCost").gameObject;
            GameObject text = icon128x128TextPanel.transform.Find("txt_Amount").gameObject;
            icon.GetComponent<Image>().sprite = c.item.normalIcon;
            text.GetComponent<Text>().text = c.amount.ToString();
        }
    }

    public static void AddCostRequirementsBulletList(GameObject menu, List<CurrencyCost> cost, List<PowerBuildingManager.Requirement> requirements)
    {
        GameObject bulletList = menu.AddMenu("PFB_vlg_BulletList");

        // Costs are listed before requirements. Requirements pass a null sprite, so they get no
        // icon.
        for (int i = 0; i < cost.Count; i++)
        {
            CurrencyCost c = cost[i];
            SetupBulletPoint(bulletList, c.CanAfford(), c.amount.ToString(),c.item.normalIcon);
        }

        for (int i = 0; i < requirements.Count; i++)
        {
            PowerBuildingManager.Requirement r = requirements[i];
            SetupBulletPoint(bulletList, r.IsMet(), r.NiceString, null);
        }
    }

    public static void SetupBulletPoint(GameObject bulletList, bool canGet, string text, Sprite sprite)
    {
        GameObject bulletListItem = bulletList.AddMenu("PFB_hlg_BulletListItem");
        GameObject bulletPoint = bulletListItem.AddMenu("PFB_BulletPoint");
        GameObject resource;
        GameObject resourceIcon;
        // Unity's object truthiness skips the icon when sprite is null or destroyed, leaving
        // bullet and text only.
        if (sprite)
        {
            resource = bulletListItem.AddMenu("PFB_BulletListIcon");
            resourceIcon = resource.transform.Find("ico_42x42").gameObject;
            resourceIcon.GetComponent<Image>().sprite = sprite;
        }
        GameObject requirementText = bulletListItem.AddMenu("PFB_txt_30pt");
        requirementText.GetComponent<Text>().text = text;
    }
    #endregion

    #endregion

    /// <summary>
    /// Because of the Conditional attribute, calls to this method, including evaluation of their
    /// arguments, are dropped unless UI_DEBUG is defined.
    /// </summary>
    [Conditional("UI_DEBUG")]
	public static void Log(string s)
	{
		UnityEngine.Debug.Log("#ui#" + s);
	}

	public static float GetWidth(RectTransform rect)
	{
		if (rect == null)
		{
			return 0.0f;
		}
		Vector3[] corners = new Vector3[4];
		rect.GetWorldCorners(corners);
		// GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corner 3 minus
		// corner 0 gives the width in world units.
		return corners[3].x - corners[0].x;
	}

	public static float GetHeight(RectTransform rect)
	{
		if (rect == null)
		{
			return 0.0f;
		}
		Vector3[] corners = new Vector3[4];
		rect.GetWorldCorners(corners);
		// Top-right y minus bottom-left y gives the height in world units.
		return corners[2].y - corners[0].y;
	}

	public static Vector3 FitSensiblyWithinHub(Vector3 pos, float width, float height)
	{
		float x = pos.x;
		float y = pos.y;
		float z = pos.z;

		// pos is treated as the left edge, and width extends it to the right.
		float left = pos.x;
		float right = pos.x + width;

		MainHubMenu hub = UIManager.Instance().GetMainHubUiController();
		RectTransform bufferPanel = hub.transform.Search<RectTransform>("pnl_SafeAreaPadding");
		float hubWidth = UIUtils.GetWidth(bufferPanel);
		float screenRight = Screen.width - hubWidth;
		// When the hub is open, the usable area starts after its category column plus the padding
		// width. If bufferPanel is null, GetWidth yields 0.
		float screenLeft = hub.IsOpen == true ? hub.CategoryWidth + hubWidth : 0.0f;

		if (left <= screenLeft)
		{
			x = screenLeft;
		}

		// This runs after the left clamp and overrides it when both apply. With a 1920px screen
		// and 40px padding, x 1800 and width 200 become 1680.
		if (right >= screenRight)
		{
			x = screenRight - width;
		}

		return new Vector3(x, y, z);
	}

	public static void DisableSellButtons(GameObject menuObject)
	{
		menuObject.Search<Button>("btn_Sell_Solid").gameObject.SetActive(false);
		menuObject.Search<Button>("btn_Sell_Transparent").gameObject.SetActive(false);
	}

	public static string GetTimeRemaining(float secondsRemaining)
	{
		// Fractions are floored away. For example, 3725.7 becomes 3725, which formats as "1h 2m 5s
		// remaining".
		int secondsLeft = (int) System.Math.Floor(secondsRemaining);

		int hoursLeft = secondsLeft / 60 / 60;
		int minutesLeft = (secondsLeft / 60) % 60;
		int secondsDisplay = secondsLeft % 60;

		string s = string.Empty;


		// Zero hours and zero minutes are omitted, but seconds are always written, so 59 gives
		// "59s remaining".
		if (hoursLeft > 0)
		{
			s += hoursLeft + "h ";
		}

		if (minutesLeft > 0)
		{
			s += minutesLeft + "m ";
		}

		s += secondsDisplay + "s remaining";

		return s;
	}

	public static void AddButtonTrigger(GameObject go, System.Action callback)
	{
		EventTrigger trigger = go.EnsureComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = buttonTriggerType;
		entry.callback.AddListener((data) => { callback(); });
		// Existing entries are cleared, so the trigger ends with this single callback.
		trigger.triggers.Clear();
		trigger.triggers.Add(entry);
	}
}
