/*
 * Builds and shows UI menus from prefabs loaded with Resources.Load: message menus with zero, one
 * or two buttons, error menus, a store list, a creature info menu and an item detail popup. The
 * static Show methods create a private instance, whose CreateGenericMenu or CreateErrorMenu
 * instantiates the prefab and stores it in rootMenu. The helper methods then fill text and buttons
 * on that stored object, so rootMenu must be set before any of them runs. Each finished menu is
 * passed to SystemUIManager.ShowMenu, and its exit handlers call SystemUIManager.CloseMenu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GenericMenuHandler
{
    /// <summary>
    /// The prefab instance this handler builds; it is set by CreateGenericMenu, CreateErrorMenu,
    /// ShowStoreMenu or ShowItemDetailedInfoMenu and read by every helper and button listener.
    /// </summary>
    private GameObject rootMenu;
    
    /// <summary>
    /// Only this class can construct a handler, so outside code reaches it through the static Show
    /// methods.
    /// </summary>
    private GenericMenuHandler()
    {
    }

    // Creates a CanvasRenderer menu of the type specified in the 
    // parameter and anchors it to the screen object provided.
    public static GameObject CreateCenteredMenu(string menuName)
    {
        GameObject newMenu = (GameObject) MonoBehaviour.Instantiate(Resources.Load(menuName));
        // Passing true keeps the world position, and the position is assigned just below anyway.
        newMenu.transform.SetParent(UnityEngine.Object.FindObjectOfType<MainCanvas>().transform, true);

        // Provisional spot at horizontal centre and a tenth of the screen height, e.g. 1920x1080
        // gives (960, 108, 0), before UIUtils.SetMenuPosCenterScreen is applied.
        Vector3 newPos = new Vector3(Screen.width / 2f, Screen.height * 0.1f, 0f);
        newMenu.transform.position = newPos;

        UIUtils.SetMenuPosCenterScreen(newMenu);

        return newMenu;
    }
    
    // Creates a CanvasRenderer menu of the type specified in the 
    // parameter and anchors it to the screen object provided.
    public static GameObject CreateErrorMenu(string menuName)
    {
        GameObject newMenu = (GameObject)MonoBehaviour.Instantiate(Resources.Load(menuName));
        // Same as CreateCenteredMenu except the parent is the ErrorCanvas rather than the
        // MainCanvas.
        newMenu.transform.SetParent(UnityEngine.Object.FindObjectOfType<ErrorCanvas>().transform, true);

        Vector3 newPos = new Vector3(Screen.width / 2f, Screen.height * 0.1f, 0f);
        newMenu.transform.position = newPos;

        UIUtils.SetMenuPosCenterScreen(newMenu);

        return newMenu;
    }
    
    
    /// <summary>
    /// Requires rootMenu to be set; it writes into the prefab's children named txt_Title_48 and
    /// txt_Body_32.
    /// </summary>
    private void SetTitleAndBodyText(string titleTxt, string bodyTxt, Color? bodyTxtColor = null)
    {
        // Set some text
        rootMenu.SetTextOnComponent("txt_Title_48", titleTxt);
        
        // Careful of redundancy here
        Text bodyText = rootMenu.SetTextOnComponent("txt_Body_32", bodyTxt);
        // A null colour gives opaque white, so the colour is always reset rather than left as the
        // prefab's.
        bodyText.color = bodyTxtColor == null ? new Color(1, 1, 1, 1) : bodyTxtColor.Value;
    }
    
    /// <summary>
    /// Reuses the button already in the prefab: with a handler it gets the label and a click
    /// listener, and with a null handler it is hidden and the label is ignored.
    /// </summary>
    private void SetOrHideSingleButton(string buttonTxt, Action<GameObject> buttonFn)
    {
        Button button = rootMenu.Search<Button>("btn_Resizable_76H");
        if (buttonFn != null)
        {
            // The lambda reads the rootMenu field when clicked, so the handler receives the menu
            // object this handler built.
            button.onClick.AddListener(() => buttonFn(rootMenu));
            Text textItem = button.GetComponentInChildren<Text>();
            textItem.text = buttonTxt;
        }
        else
        {
            button.gameObject.SetActive(false);
        }
    }

    // -----NO BUTTON MENU------
    public static void ShowNoButtonMenu(string title, string bodyTxt, Action<GameObject> exitButtonFn =
        null, bool showBlackBG = false, bool allowLocks = true)
    {
        // With an empty label and null handler, the regular button is hidden and only the exit
        // button remains.
        GenericMenuHandler menu = new GenericMenuHandler();

        menu.CreateGenericMenu(title, bodyTxt, "", null, exitButtonFn, showBlackBG, allowLocks);
    }
    
    // -----ONE BUTTON MENU------
    public static void ShowOneButtonMenu(string title, string bodyTxt, string oneButtonText,
        bool showBlackBG = false)
    {
        // Default action for the lone button: play the "no" click and close the menu it was
        // passed.
        Action<GameObject> defaultFunction = delegate(GameObject menu)
        {
            AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_NO", -1, AudioManager.MixerGroupType.Ui);
            SystemUIManager.Instance.CloseMenu(menu);
        };
        
        // The delegate serves the button only: on exit, the generic menu itself closes the menu and
        // plays the click.
        ShowOneButtonMenu(title, bodyTxt, oneButtonText, defaultFunction, null, showBlackBG);
    }

    public static void ShowOneButtonMenu(string title, string bodyTxt, string oneButtonText, Action buttonFn,
        Action exitButtonFn = null, bool showBlackBG = false)
    {
        // Wraps the parameterless callbacks so they fit the Action<GameObject> overload; a null
        // callback stays null, which hides the button or adds nothing to the exit button.
        ShowOneButtonMenu(title, bodyTxt, oneButtonText, IgnoreMenuParam(buttonFn), IgnoreMenuParam(exitButtonFn), showBlackBG);
    }

    private static Action<GameObject> IgnoreMenuParam(Action action)
    {
        // The menu argument is discarded and the wrapped action is called with no arguments.
        return action != null ? menu => action() : null;
    }

    // -----TWO BUTTON MENU------
    public static void ShowTwoButtonMenu(string title, string bodyTxt, string yesButtonText, Action<GameObject> yesButtonFn,
        string noButtonText, Action<GameObject> noButtonFn, bool showBlackBG = false)
    {
        GenericMenuHandler menu = new GenericMenuHandler();
        // The single button says yes; the exit button only closes, as no does.
        menu.CreateGenericMenu(title, bodyTxt, yesButtonText, yesButtonFn, null, showBlackBG);
        // Must run after CreateGenericMenu because AddButton appends to the rootMenu created
        // there; the "no" button is a second prefab added beside the built-in one.
        menu.AddButton(noButtonText, noButtonFn);
    }

    /// <summary>
    /// Unlike SetOrHideSingleButton, the handler is not checked for null, and a null handler would
    /// fail only when the button is clicked.
    /// </summary>
    private void AddButton(string buttonTxt, Action<GameObject> buttonFn)
    {
        Button button = rootMenu.AddMenu("PFB_ResizableButtonAnchored").GetComponentInSelfOrChildren<Button>();
        // The handler gets rootMenu so it can close or inspect the menu it belongs to.
        button.onClick.AddListener(() => buttonFn(rootMenu));
        button.GetComponentInChildren<Text>().text = buttonTxt;
    }

    public static GameObject ShowErrorMenu(string title, string bodyTxt, Action exitButtonFn = null, bool showBlackBG = false, bool allowLocks = true)
    {
        GenericMenuHandler menu = new GenericMenuHandler();
        // The Action exit callback goes into the error menu's ShowMenu call, not onto the exit
        // button.
        menu.CreateErrorMenu(title, bodyTxt, "", null, exitButtonFn, showBlackBG, allowLocks);
        // Returned so callers can hold on to or close the error menu themselves.
        return menu.rootMenu;
    }
    
    public static void ShowOneButtonMenu(string title, string bodyTxt, string oneButtonText,
        Action<GameObject> buttonFn, Action<GameObject> exitButtonFn = null, bool showBlackBG = false)
    {
        GenericMenuHandler menu = new GenericMenuHandler();
        // The exit button still closes the menu and plays the "no" click before exitButtonFn runs.
        menu.CreateGenericMenu(title, bodyTxt, oneButtonText, buttonFn, exitButtonFn, showBlackBG);
    }
    
    // ------STORE MENU-------

    public void ShowStoreMenu(string button1Cost, Action button1Fn, bool button1Active, string button2Cost, Action button2Fn, Sprite button2Icon, string button3Cost, Action button3Fn, Sprite button3Icon, string button4Cost, Action button4Fn, Sprite button4Icon)
    {
        AudioManager.Instance().MissingAudio(__FUNCTION_._ + " not implememnted");
        AudioManager.Instance().Play2DAudioOnSourcePool("UI_MENU_APPEAR", -1, AudioManager.MixerGroupType.Ui);
        // Sets rootMenu, which CreateStoreButton relies on, so the store rows must be added after
        // this.
        rootMenu = (GameObject) MonoBehaviour.Instantiate(Resources.Load("hlg_Store"));
        rootMenu.transform.SetParent(GameObject.FindObjectOfType<MainCanvas>().transform, false);

        // The first row uses the icon-style buy button and hides the plain one, the opposite of
        // the rows built by CreateStoreButton, and it does not set the row icon.
        GameObject tmpRow = (GameObject) MonoBehaviour.Instantiate(Resources.Load("mnu_StoreItem"));
        tmpRow.transform.SetParent(rootMenu.transform, false);
        
        tmpRow.transform.FindChild("txt_FreeIn").gameObject.SetActive(false);
        tmpRow.transform.FindChild("btn_Buy_NoIcon").gameObject.SetActive(false);
        tmpRow.transform.FindChild("txt_StoreItemTitle").GetComponent<Text>().text = "Call 1 Meteor";

        GameObject button1 = tmpRow.transform.FindChild("btn_Buy_WithIcon").gameObject;
        button1.transform.FindChild("txt_Buy_NoIcon").GetComponent<Text>().text = button1Cost;
        // button1Active only controls whether the button is interactable; the row is shown either
        // way.
        button1.GetComponent<Button>().interactable = button1Active;

        button1.GetComponent<Button>().onClick.AddListener(delegate()
        {
            // The null check is made at click time, so a null callback leaves a clickable button
            // that does nothing.
            if (button1Fn != null)
            {
                button1Fn();
            }
        });
        CreateStoreButton(button2Cost, button2Fn, button2Icon, "Call 1 Meteor", true);
        // Rows three and four are passed false, so their buy buttons start non-interactable
        // whatever callback is given.
        CreateStoreButton(button3Cost, button3Fn, button3Icon, "Call 5 Meteors", false);
        CreateStoreButton(button4Cost, button4Fn, button4Icon, "Call 10 Meteors", false);
        
        
        // Shown only once all four rows are attached under rootMenu.
        SystemUIManager.Instance.ShowMenu(rootMenu, false);
    }
    
    private void CreateStoreButton(string costTxt, Action buttonFn, Sprite icon, string titleText, bool active = true)
    {
        // Each call adds one row under rootMenu in call order, so row order on screen follows the
        // order of the calls.
        GameObject tmpRow = (GameObject) MonoBehaviour.Instantiate(Resources.Load("mnu_StoreItem"));
        tmpRow.transform.SetParent(rootMenu.transform, false);
        tmpRow.transform.FindChild("txt_FreeIn").gameObject.SetActive(false);
        tmpRow.transform.FindChild("btn_Buy_WithIcon").gameObject.SetActive(false);
        tmpRow.transform.FindChild("ico_StoreItem").GetComponent<Image>().sprite = icon;
        tmpRow.transform.FindChild("txt_StoreItemTitle").GetComponent<Text>().text = titleText;
        
        GameObject button1 = tmpRow.transform.FindChild("btn_Buy_NoIcon").gameObject;
        button1.transform.FindChild("txt_Buy_NoIcon").GetComponent<Text>().text = costTxt;
        // active only sets interactable; a non-interactable button keeps its listener.
        button1.GetComponent<Button>().interactable = active;
        button1.GetComponent<Button>().onClick.AddListener(delegate()
        {
            if (buttonFn != null)
            {
                buttonFn();
            }
        });
    }

    // ---DYNAMIC MENU

    // Fermions
    public static void ShowFermionInfoMenu(FermionBehaviour fermion)
    {
        // --------------------------- Add Info bit
        GameObject menu = CreateCenteredMenu("PFB_GenericMenu_LG");
        
        // The menu is registered under the "QUARK" key before its contents are built.
        UIUtils.AddOpenMenuBool(menu, "QUARK");

        menu.Search("btn_LevelUp").SetActive(false);

        UIUtils.DisableSellButtons(menu);
        
        menu.AddTextMenu("PFB_Title_48pt_90H", fermion.PocoFermion.FermionDef.name);

        menu.AddMenu("PFB_Quark_PreferenceIcons");
        menu.SetImageOnComponent("ico_Quark_Head_LG", fermion.PocoFermion.FermionDef.headIcon);

        menu.AddTextMenu("PFB_txt_36pt", fermion.PocoFermion.fsm.CurrentState.UIString);
        
        // -------------------------- Add action bit
        Button actionButton = menu.AddMenu("PFB_ResizableButtonAnchored").GetComponentInSelfOrChildren<Button>();

        // The action button has two forms: during a job it cancels the job, otherwise it is
        // labelled "Rest" and recalls the creature to shelter.
        if (fermion.PocoFermion.InDoJobState())
        {
            actionButton.gameObject.GetComponentInSelfOrChildren<Text>().text = fermion.PocoFermion.fsm.CurrentState.UIStringCancel;
            actionButton.onClick.AddListener(delegate
            {
                AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_YES", -1, AudioManager.MixerGroupType.Ui);
                // The quest event is reported only when CancelJob returns true; the menu closes
                // either way.
                if (fermion.PocoFermion.CancelJob())
                {
                    QuestManager.Instance().SomethingHappened(BrasarixEvent.QuarkJobCancel, string.Empty, string.Empty, 1);
                }

                SystemUIManager.Instance.CloseMenu(menu);
            });
        }
        else
        {
            actionButton.gameObject.GetComponentInSelfOrChildren<Text>().text = "Rest";
            actionButton.onClick.AddListener(delegate
            {
                // Recalls the creature and closes the menu; no click sound is played on this path.
                fermion.PocoFermion.RecallToShelter();
                SystemUIManager.Instance.CloseMenu(menu);
            });
        }

        // Set the JobPrefIcon based on preferred weather gem
        WeatherManager.Condition cond = fermion.PocoFermion.WeatherSkills.ListForSave()[0];
        // Uses the first entry of the saved weather skill list as the preferred gem, so that list
        // must hold at least one entry.
        WeatherGemDefinitionData gem =
            WeatherManager.Instance().GetWeatherGemDataForCondition(cond);
        menu.SetImageOnComponent("ico_GemPreference", gem.normalIcon);

        // -------------------------- Add close bit

        GameObject btnExit = menu.transform.Find("btn_Exit").gameObject;
        // Closing by the exit button clears menuShowing as well as closing the menu.
        btnExit.GetComponent<Button>().onClick.AddListener(delegate
        {
            SystemUIManager.Instance.CloseMenu(menu);
            fermion.PocoFermion.menuShowing = false;
        });

        // Every way of closing the menu clears the creature's menuShowing flag.
        SystemUIManager.Instance.ShowMenu(menu, false, true, true, () => fermion.PocoFermion.menuShowing = false);
    }
    
    /// <summary>
    /// The popup is parented to the given object and placed next to the item button by
    /// PositionItemDetailedInfoMenu.
    /// </summary>
    public void ShowItemDetailedInfoMenu(GameObject parent, InventoryItemButtonInfo InventoryItemInfo)
    { 
        ItemBaseInfo itemBaseInfo = InventoryItemInfo.buttonItemBaseInfo;
        AudioManager.Instance().Play2DAudioOnSourcePool("UI_MENU_APPEAR", -1, AudioManager.MixerGroupType.Ui);
        rootMenu = (GameObject) MonoBehaviour.Instantiate(Resources.Load("hlg_ItemDetailedInfo"));
        rootMenu.transform.SetParent(parent.transform);
        rootMenu.Search<Image>("ico_Item").sprite = itemBaseInfo.LGIcon;
        GameObject descTimeCostVLG = rootMenu.transform.Find("vlg_Description_Time_Cost").gameObject;
        descTimeCostVLG.transform.FindChild("txt_ItemDescription").GetComponent<Text>().text =
            itemBaseInfo.longDescription;
    
        // Calculate the build time for the item
        List<CurrencyCost> itemCost = itemBaseInfo.GetCost();

        // The duration fields are filled only when levelUpData is set; otherwise the prefab's own
        // text stays.
        if (itemBaseInfo.levelUpData)
        {
            GameObject buildTimeText = descTimeCostVLG.transform.Find("pnl_Duration/hlg_Duration/ico_Clock/txt_Time").gameObject;
            GameObject buildTimeUnitText = descTimeCostVLG.transform.Find("pnl_Duration/hlg_Duration/txt_TimeType").gameObject;
            string timeStr = TimeUtil.GetPrettyHoursMinsSecs(itemBaseInfo.GetBuildTime(), true);
            // Expects a number and a unit separated by a space, e.g. "12 min" gives "12" in the
            // time field and "min" in the unit field; a string with no space leaves no second
            // element.
            string[] timeSplit  = timeStr.Split(' ');
            buildTimeText.GetComponent<Text>().text = timeSplit[0];
            buildTimeUnitText.GetComponent<Text>().text = timeSplit[1];
        }

        GameObject textCostVLG = descTimeCostVLG.AddMenu("PFB_vlg_Cost");
        GameObject textCostHLG = textCostVLG.transform.FindChild("glg_Cost").gameObject;
        
        // Adds one icon-and-amount panel for each currency in the cost list, in list order.
        for (int i = 0; i < itemCost.Count; i++)
        {
            GameObject menu =
                textCostHLG.AddMenu("pnl_Icon62x62_Text_30pt");
            
            menu.Search<Image>("ico_GemCost").sprite = itemCost[i].item.normalIcon;
            menu.Search<Text>("txt_Amount").text = itemCost[i].amount.ToString();
        }

        // An empty cost list shows one "Free" panel only when ShopMenu.everythingFree is set;
        // otherwise the cost area stays empty.
        if (itemCost.Count == 0 && ShopMenu.everythingFree)
        {
            GameObject menu =
                textCostHLG.AddMenu("pnl_Icon62x62_Text_30pt");
            menu.Search<Text>("txt_Amount").text = "Free";
        }
        
        // Positioned before showing, while rootMenu is already under its parent.
        PositionItemDetailedInfoMenu(InventoryItemInfo);
        // The InventoryItemInfo here is the parent object in the shop menu.
        SystemUIManager.Instance.ShowMenu(rootMenu, false);

    }

    /// <summary>
    /// Places rootMenu above the item button, using the size of the hub's pnl_ItemDetailedInfoSizer
    /// panel rather than the size of rootMenu.
    /// </summary>
    public void PositionItemDetailedInfoMenu(InventoryItemButtonInfo InventoryItemInfo)
    {
        // Set vars
        MainHubMenu mainHubMenu = UIManager.Instance().GetMainHubUiController();
        RectTransform infoMenuToBePositioned = InventoryItemInfo.GetComponent<RectTransform>();
        float panX = UIUtils.GetWidth(infoMenuToBePositioned);
        float panY = UIUtils.GetHeight(infoMenuToBePositioned);
        float spacingVert = 3f;

        // Find x and y pos
        float newDetailedMenuCenterX = InventoryItemInfo.transform.position.x + panX / 2f;
        RectTransform pnlItemDetailedInfoSizer = mainHubMenu.transform.Search<RectTransform>("pnl_ItemDetailedInfoSizer");
        float detailedItemInfoWidth = UIUtils.GetWidth(pnlItemDetailedInfoSizer);
        float detailedItemInfoHeight = UIUtils.GetHeight(pnlItemDetailedInfoSizer);
        // Centres the popup on the button's x plus half its width, e.g. x 100, width 80 and popup
        // width 300 give 140 - 150 = -10.
        float xPos = newDetailedMenuCenterX - detailedItemInfoWidth / 2;
        // Sits a full button height plus 3 units above the button, e.g. button y 200 and height 80
        // gives 283.
        float yPos = InventoryItemInfo.transform.position.y + (panY + spacingVert);
        float oldZPos = InventoryItemInfo.transform.position.z;
        Vector3 newPosition = new Vector3(xPos, yPos, oldZPos);
        // FitSensiblyWithinHub then adjusts the point for the popup's width and height before it
        // is applied.
        newPosition = UIUtils.FitSensiblyWithinHub(newPosition, detailedItemInfoWidth, detailedItemInfoHeight);

        // Set position
        rootMenu.transform.position = newPosition;
    }

    /// <summary>
    /// Shared builder for the message menus: play the appear sound if an AudioManager exists,
    /// create the centred prefab, wire the exit button, fill text and the single button, then show.
    /// </summary>
    public void CreateGenericMenu(string titleTxt, string bodyTxt, string singleRegButtonText = "",
        Action<GameObject> singleRegButtonFn = null, Action<GameObject> exitButtonFn = null, bool showBG = false,
        bool allowLocks = true)
    {
        if (AudioManager.Instance())
        {
            AudioManager.Instance().Play2DAudioOnSourcePool("UI_MENU_APPEAR", -1, AudioManager.MixerGroupType.Ui);
        }

        rootMenu = CreateCenteredMenu("PFB_GenericMessageMenu_SM");
        // On exit, the menu closes first, then the "no" click plays, and only then is exitButtonFn
        // called with the closed menu.
        rootMenu.Search<Button>("btn_Exit").onClick.AddListener(delegate
        {
            SystemUIManager.Instance.CloseMenu(rootMenu);
            AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_NO", -1, AudioManager.MixerGroupType.Ui);
            if (exitButtonFn != null)
            {
                exitButtonFn(rootMenu);
            }
        });

        // These helpers read rootMenu, so they must come after it is created above.
        SetTitleAndBodyText(titleTxt, bodyTxt);
        SetOrHideSingleButton(singleRegButtonText, singleRegButtonFn);
        SystemUIManager.Instance.ShowMenu(rootMenu, showBG, true, allowLocks, null, true);
    }

    /// <summary>
    /// Same sequence as CreateGenericMenu but on the error canvas; its exit button only closes, and
    /// the Action callback is handed to ShowMenu instead.
    /// </summary>
    public void CreateErrorMenu(string titleTxt, string bodyTxt, string singleRegButtonText = "",
        Action<GameObject> singleRegButtonFn = null, Action exitButtonFn = null, bool showBG = false,
        bool allowLocks = true)
    {
        if (AudioManager.Instance())
        {
            AudioManager.Instance().Play2DAudioOnSourcePool("UI_MENU_APPEAR", -1, AudioManager.MixerGroupType.Ui);
        }

        rootMenu = CreateErrorMenu("PFB_GenericMessageMenu_SM");
        rootMenu.Search<Button>("btn_Exit").onClick.AddListener(delegate
        {
            SystemUIManager.Instance.CloseMenu(rootMenu);
        });

        SetTitleAndBodyText(titleTxt, bodyTxt);
        SetOrHideSingleButton(singleRegButtonText, singleRegButtonFn);
        SystemUIManager.Instance.ShowMenu(rootMenu, false, true, true, exitButtonFn, true);
    }

    /// <summary>
    /// Plain holder for a button's label, click action and icon; interactible defaults to true.
    /// </summary>
    public class ButtonInfo
    {
        public String text;
        public Action action;
        public Sprite icon;
        public bool interactible = true;
    }
    
    /// <summary>
    /// Passes straight through to TreeMenu.ShowTreeInfoMenu.
    /// </summary>
    public static void ShowTreeInfoMenu(PocoTreeFunction tree)
    {
        TreeMenu.ShowTreeInfoMenu(tree);
    }
}
