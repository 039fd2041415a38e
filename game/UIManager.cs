/*
 * Builds and runs the game's always-present HUD: a storage bar holding the gem storage and premium
 * currency panel, a home button, and a main hub menu that is created on demand. It also routes
 * inventory drag events to objects in the 3D scene. Awake builds the storage bar (hidden) and the
 * home button. Each Update polls quest locks to reveal the storage bar, create the hub and enable
 * the currency store button, then ticks the gem storage timer. Drag calls share itemBeingDragged
 * and the camera lock override, so ItemStartDrag has to come before ItemDrag and ItemStopDrag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using Dragging;

public class UIManager : MonoBehaviour {

    public GameObject storagePrefab;
    public GameObject mainHubPrefab;
    public GameObject homeButtonPrefab;
    public GameObject debugCanvasPrefab;

    [HideInInspector]
    public Text playerLevelText;
    [HideInInspector]
    public GameObject storageBar;
    [HideInInspector]
    public GameObject homeButton;
    [HideInInspector]
    public GameObject pcPanel;
    /// <summary>
    /// Both stay null until SetupPCDisplay builds the premium currency panel, so their users check
    /// for null first.
    /// </summary>
    public GameObject pcStoreButton { get; set; }
    public Text premiumCurrencyText { get; set; }
    [HideInInspector]
    public FermionBehaviour lastSelectedFermion;

    /// <summary>
    /// Reading this creates the main hub if it does not exist yet, through GetMainHubUiController.
    /// </summary>
    public bool MainHubOpen {
        get {
            return GetMainHubUiController().IsOpen;
        }
    }

    [HideInInspector]
    public MainCanvas mainCanvas;

    [HideInInspector]
    public StoryCanvas storyCanvas;

    private ItemBaseInfo itemBeingDragged;

    private MainHubMenu mainHubController;
    private GameObject mainHub;
    private static UIManager mInstance = null;
    private GemStorageTimer gemStorageTimer;

    /// <summary>
    /// Caches the first UIManager found in the scene; Unity's overloaded bool check means a
    /// destroyed cached instance is looked up again.
    /// </summary>
    public static UIManager Instance() {
        return mInstance ? mInstance : (mInstance = FindObjectOfType<UIManager>());
    }

    /// <summary>
    /// Payload sent with SendMessage to drop targets: the dragged item, which is null if no drag
    /// was started, the chosen raycast hit, and the screen position.
    /// </summary>
    public class InventoryItemOnYou {
        public ItemBaseInfo item;
        public RaycastHit hit;
        public Vector3 touchPos;
    }

    void Awake() {
        // The storage bar is built here so that gemStorageTimer exists before the first Update.
        InstantiateStorageBar();
        InstantiateHomeButton();
    }

    void Update() {
        CheckForStorageBarShow();
        CheckForMainHubShow();
        CheckForPCStoreButtonShow();

        if(gemStorageTimer != null) {
            gemStorageTimer.Update();
        }
    }

    private void CheckForStorageBarShow() {
        // Once unlocked, this runs every frame, so SetActive and ShowGemStorage repeat each frame;
        // SetupPCDisplay only builds its panel the first time because pcPanel then stays non-null.
        if(storageBar != null && QuestLocks.Unlocked(QuestLocks.LockType.StorageBar)) {
            storageBar.SetActive(true);
            ShowGemStorage(true);
        }
    }

    private void CheckForPCStoreButtonShow() {
        if(pcStoreButton != null && QuestLocks.Unlocked(QuestLocks.LockType.EnablePcStoreButton)) {
            EnablePCStoreButton();
        }
    }

    private void EnablePCStoreButton(){
        pcStoreButton.GetComponent<Button>().interactable = true;
    }

    private void CheckForMainHubShow() {
        // Uses Unity's null check, so this only triggers while no live hub controller exists.
        if(mainHubController == null && QuestLocks.Unlocked(QuestLocks.LockType.OpenMainHubOnStart)) {
            InstantiateMainHubIfRequired();
        }
    }

    public void InstantiateMainHub() {
        Debug.Log("InstantiateMainHub");

        mainHub = Instantiate(mainHubPrefab);
        SingletonBehaviour<SystemUIManager>.Instance.ParentToCanvas(mainHub);

        // The hub only counts as created when an active MainHubMenu is found here, because
        // mainHubController is what InstantiateMainHubIfRequired tests.
        mainHubController = mainHub.GetComponentInSelfOrChildren<MainHubMenu>(includeInactive: false);

        // Puts the hub at a fixed slot among the canvas children; ShowGemStorage then places the
        // storage bar right after it, so the bar draws on top of the hub.
        mainHub.transform.SetSiblingIndex(5);
        LevelUpManager.Instance().UpdateXpLevelDisplays();
    }

    public void InstantiateStorageBar() {
        Debug.Log("InstantiateStorage");

        storageBar = Instantiate(storagePrefab);
        SingletonBehaviour<SystemUIManager>.Instance.ParentToCanvas(storageBar);

        // Loaded from Resources and made the bar's second child; passing false keeps the prefab's
        // local layout instead of its world position.
        GameObject gemStorageGO = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load<GameObject>("PFB_GemStorage"));
        gemStorageGO.transform.SetParent(storageBar.transform, false);
        gemStorageGO.transform.SetSiblingIndex(1);

        // The timer drives the storage bar's Animator and is ticked from Update.
        gemStorageTimer = new GemStorageTimer(storageBar.GetComponent<Animator>());

        // Stays hidden until the StorageBar quest lock opens.
        storageBar.SetActive(false);
    }

    public void InstantiateHomeButton() {
        Debug.Log("InstantiateHomeButton");

        homeButton = Instantiate(homeButtonPrefab);
        SingletonBehaviour<SystemUIManager>.Instance.ParentToCanvas(homeButton);
        homeButton.AddComponent<HomeButtonBehaviour>();
    }

    public bool MainHubInstantiated() {
        // The bool cast is false for both null and destroyed controllers.
        return (bool)mainHubController;
    }

    public MainHubMenu GetMainHubUiController() {
        InstantiateMainHubIfRequired();

        return mainHubController;
    }

    public void OpenMainHub(bool closeAfterTimeout = false) {
        OpenMainHub(closeAfterTimeout, false, true);
    }

    public void OpenMainHub(bool closeAfterTimeout, bool gotoLastGainedItem_unused, bool playOpenInventoryAudio = true) {
        Debug.Log("OpenMainHub:");

        // Other menus close first, then the hub is created if needed and shows its last selected
        // category.
        SingletonBehaviour<SystemUIManager>.Instance.CloseAllMenus();

        InstantiateMainHubIfRequired();

        mainHubController.ShowLastSelectedCategory();
    }

    public void OpenStoryMenu(PocoWeatherHarvester wh, bool triggerMemory=false) {
        if (storyCanvas) {
            // World touch input is switched off before the story canvas appears.
            TouchHandler.Instance().SetEnableTouchHandler(false);
            storyCanvas.Show(wh, triggerMemory);
        }
    }

    private void SetupPCDisplay(){
        if(pcPanel == null) {
            pcPanel = Instantiate(Resources.Load<GameObject>("PFB_PremiumCurrency"));
            // Relies on storageBar already existing; Awake creates it before Update can reach
            // this.
            pcPanel.transform.SetParent(Instance().storageBar.transform.Search("ctn_PremiumCurrency"), false);

            pcStoreButton = pcPanel.transform.Search("btn_Add").gameObject;
            // The button starts disabled until the EnablePcStoreButton quest lock opens; the
            // listeners are cleared first, so only this audio-and-buy-menu handler runs on click.
            pcStoreButton.GetComponent<Button>().interactable = false;
            pcStoreButton.GetComponent<Button>().onClick.RemoveAllListeners();
            pcStoreButton.GetComponent<Button>().onClick.AddListener(delegate {
                AudioManager.Instance().Play2DAudioOnSourcePool("UI_MENU_APPEAR");
                MainHubMenu.ShowPremiumCurrencyBuyMenu();
            });

            premiumCurrencyText = pcPanel.transform.Search("txt_PremiumCurrencyAmount").gameObject.GetComponent<Text>();
            // Shows the starting amount; UpdatePremiumCurrencyDisplay refreshes it later.
            premiumCurrencyText.text = CoreController.Instance().GetPremiumCurrencyItemInfo().GetUserAmount().ToString();
        }
    }

    public void ShowGemStorage(bool show) {
        if(gemStorageTimer != null) {
            gemStorageTimer.Show(show);
        }

        SetupPCDisplay();

        if(mainHub != null) {
            int mainHubSiblingIndex = mainHub.transform.GetSiblingIndex();
			// For example, with the hub at index 5 the storage bar moves to 6 and draws above it.
			storageBar.transform.SetSiblingIndex(mainHubSiblingIndex+1);
		}
    }

	public void QuickShowGemStorage() {
	}

    private void InstantiateMainHubIfRequired() {
        if(!(bool)mainHubController) {
            InstantiateMainHub();
        }
    }

    public void CloseMainHub() {
        GetMainHubUiController().Close();
    }

    public void LockMainHub()
    {
        CloseMainHub();
        // Both Lock and Unlock create the hub if it is missing; unlocking re-enables the level
        // button only when its UI quest lock is open.
        GetMainHubUiController().gameObject.Search<Button>("btn_PlayerLevelNumber").interactable = false;
    }

    public void UnlockMainHub()
    {
        GetMainHubUiController().gameObject.Search<Button>("btn_PlayerLevelNumber").interactable = QuestLocks.Unlocked(QuestLocks.LockType.UI, "btn_PlayerLevelNumber");
    }

    // DRAGGING.

    public void ItemStartDrag(ItemBaseInfo dragItem) {
        itemBeingDragged = dragItem;
        // Stops the camera from panning while the item is dragged; stop and cancel both clear
        // this.
        TouchHandler.Instance().camLockOverride = true;
    }

    public void ItemDrag(Vector2 pointerPos) {
        FlatLandCam cam = TouchHandler.Instance().gameCam.GetComponent<FlatLandCam>();
        // The camera follows the pointer, then the target under it gets a drag-over message on
        // every call.
        cam.TrackTouchLocation(pointerPos);

        SendMessageToCollider(pointerPos, "InventoryObjectDraggingOnYou");
    }

    /// <param name="pointerPos">Drop point in <b>screen coordinates</b></param>
    public void ItemStopDrag(Vector2 pointerPos) {
        // A stop without a matching start returns early and sends nothing.
        if(itemBeingDragged == null) {
            return;
        }

        Debug.Log("Item dropped: " + itemBeingDragged.name);

        TouchHandler.Instance().camLockOverride = false;
        SendMessageToCollider(pointerPos, "InventoryObjectDroppedOnYou");
        itemBeingDragged = null;
    }

    public void ItemCancelDrag() {
        Debug.Log("ItemCancelDrag");

        TouchHandler.Instance().camLockOverride = false;
        itemBeingDragged = null;
    }

    /// <summary>
    /// Sends a message to whichever collider or parent is underneath the touch pos
    /// </summary>
    /// <param name="touchPos">Screen position.</param>
    private void SendMessageToCollider(Vector2 touchPos, string message) {
        // screen point to world point
        Ray ray;
        if(DragManager.Instance.DraggedObject != null) {
            // While DragManager holds a dragged object, its ray is used instead of one cast from
            // touchPos; touchPos still travels in the payload.
            ray = DragManager.Instance.GetDragRay(Camera.main);
        } else {
            ray = Camera.main.ScreenPointToRay(touchPos);
        }

        List<RaycastHit> hits = ArrayUtil.ToList<RaycastHit>(Physics.RaycastAll(ray));
        // RaycastAll gives hits in no set order, so they are sorted nearest first.
        hits.Sort((RaycastHit e1, RaycastHit e2) => {return e1.distance.CompareTo(e2.distance);});
        RaycastHit[] sortedHits = hits.ToArray();

        // Fire the above events on intersecting colliders.
        foreach(RaycastHit hit in sortedHits) {
            // check to see if there's an event listener
            InventoryItemDropTarget dropTarget = hit.collider.transform.root.gameObject.GetComponent<InventoryItemDropTarget>();

            // Only the nearest hit whose root has an InventoryItemDropTarget gets the message, and
            // the loop stops there.
            if(dropTarget != null) {
                InventoryItemOnYou state = new InventoryItemOnYou {
                    item = itemBeingDragged,
                    hit = hit,
                    touchPos = touchPos,
                };

                // The message goes to the root object; DontRequireReceiver avoids an error if no
                // method matches.
                hit.collider.transform.root.gameObject.SendMessage(message, state, options: SendMessageOptions.DontRequireReceiver);
                break;
            }
        }
    }

    public void UpdatePremiumCurrencyDisplay() {
        if(premiumCurrencyText != null) {
            premiumCurrencyText.text = CoreController.Instance().GetPremiumCurrencyItemInfo().GetUserAmount().ToString();
        }
    }

    public void HandleTapnHold() {
        // Touch events are forwarded only when the hub already exists; unlike
        // GetMainHubUiController, these handlers never create it.
        if(mainHubController) {
            mainHubController.HandleTapnHold();
        }
    }

    public void HandleTouchTap() {
        if(mainHubController) {
            mainHubController.HandleTouchTap();
        }
    }

    public void HandleTapnHoldDrag() {
        if(mainHubController) {
            mainHubController.HandleTapnHoldDrag();
        }
    }
}
