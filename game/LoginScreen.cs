/*
 * The login scene UI. It finds the status text on its canvas and disables and hides four buttons
 * and the user ID override field. Every frame it then copies BaaSManager's status text into that
 * label. HookUpUI runs in Awake, Update reruns it only while uiHookedUp is false, and Start asks
 * the scene loader to finalize.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginScreen : MonoBehaviour 
{
	public GameObject canvas;

	Text txtStatus;
	bool uiHookedUp = false;

	void Awake()
	{
		HookUpUI();
	}

	void Start()
	{
		if(SceneLoadManager.Instance())
		{
			SceneLoadManager.Instance().FinalizeLoad();
		}	
	}
	
	void Update()
	{
		if(BaaSManager.Instance())
		{
			// This runs before the retry below, so it relies on txtStatus already being set by an
			// earlier HookUpUI run.
			txtStatus.text = BaaSManager.Instance().StatusText;
			// uiHookedUp becomes true only when HookUpUI reaches its end, so a run that threw
			// partway through is retried on a later frame.
			if(!uiHookedUp) HookUpUI();
		}
    }

	void HookUpUI()
	{
		txtStatus = canvas.Search<Text>("StatusText");

		Button buttonAuth = canvas.Search<Button>("AuthenticateButton");
		buttonAuth.interactable = false;
		buttonAuth.gameObject.SetActive(false);
		
		Button buttonReset = canvas.Search<Button>("ResetButton");
		buttonReset.interactable = false;
		buttonReset.gameObject.SetActive(false);
		
		Button buttonSnapshot = canvas.Search<Button>("SnapshotButton");
		buttonSnapshot.interactable = false;
		buttonSnapshot.gameObject.SetActive(false);

		Button buttonCheatCheck = canvas.Search<Button>("PunchItChewie");
		buttonCheatCheck.interactable = false;
		buttonCheatCheck.gameObject.SetActive(false);
		
		InputField inputOverride = canvas.Search<InputField>("UserIDOverride");
		inputOverride.gameObject.SetActive(false);

		uiHookedUp = true;
	}
}
