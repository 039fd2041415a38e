/*
 * Drives the news button. A click opens the Messages category of the main hub, and the button's
 * graphics are shown only when quests have unlocked everything and there are unseen engagements.
 * It rechecks this on enable and on EngagementsChanged or StartQuest events.
 */
using UnityEngine;
using UnityEngine.UI;
using Brasarix;

class NewsButtonBehaviour : MonoBehaviour, EventManager.IEventListener
{
    private void Awake()
    {
        var button = gameObject.GetComponentInSelfOrChildren<Button>(false);
        button.onClick.AddListener(OpenNewsMenu);

        CoreController.Instance().EventManager.AddListener(this);
    }

    private void OnDestroy()
    {
        // Skips unregistering when the controller instance is gone, such as during teardown.
        if (CoreController.Instance())
        {
            CoreController.Instance().EventManager.RemoveListener(this);
        }
    }

    private void OnEnable()
    {
        UpdateVisibleState();
    }

    void SetGraphicsEnabled(bool renderEnabled)
    {
        // Hides the button by disabling its Graphic components rather than deactivating the
        // GameObject, so the object stays active while it is hidden.
        gameObject.ForEachComponent<Graphic>(graphic => { graphic.enabled = renderEnabled; }, false);
    }

    public static void OpenNewsMenu()
    {
        var mainHub = UIManager.Instance().GetMainHubUiController();
        mainHub.ShowCategory(ShopCategoryType.Messages, true);
    }

    public void OnEvent(BrasarixEvent evnt)
    {
        if (evnt == BrasarixEvent.EngagementsChanged || evnt == BrasarixEvent.StartQuest)
        {
            UpdateVisibleState();
        }
    }

    void UpdateVisibleState()
    {
        var lockedForQuest = !QuestLocks.Unlocked(QuestLocks.LockType.UnlockAll);
        var hasUnseen = EngagementManager.Instance.HasUnseen();
        SetGraphicsEnabled(!lockedForQuest && hasUnseen);
    }
}
