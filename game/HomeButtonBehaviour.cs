using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the HUD's home button: pressing it turns the camera back to the Knowledge Tree (the
/// entanglement shrine) and zooms in on it.
/// </summary>
public class HomeButtonBehaviour : MonoBehaviour
{
	/// <summary>
	/// The camera zoom the home view settles at (0 closest, 1 furthest).
	/// </summary>
	public float homeZoom = 0.5f;

	void Awake()
	{
		Button button = gameObject.GetComponentInSelfOrChildren<Button>();
		if (button)
		{
			button.onClick.AddListener(GoHome);
		}
	}

	public void GoHome()
	{
		if (AudioManager.Instance())
		{
			AudioManager.Instance().Play2DAudioOnSourcePool("UI_CLICK_YES", -1, AudioManager.MixerGroupType.Ui);
		}

		PocoManager pocoManager = PocoManager.Instance();
		PocoShrine home = pocoManager ? pocoManager.GetEntanglementShrine() : null;
		if (home == null || !FlatLandCam.Instance)
		{
			Debug.Log("Home: no Knowledge Tree to go to");
			return;
		}
		FlatLandCam.Instance.SetLookTarget(home, true, homeZoom);
	}
}
