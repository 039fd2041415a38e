/*
 * A scene component that hides the DLC background when it wakes and again when it is destroyed.
 * When it starts, it tells the scene loader to finalize the load if a loader exists.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour 
{
	void Awake()
	{
        if (DLCManager.Instance)
        {
            DLCManager.Instance.ShowBackground(false);
        }
	}

	void Start()
	{
		if(SceneLoadManager.Instance())
		{
			SceneLoadManager.Instance().FinalizeLoad();
		}	
	}

    private void OnDestroy()
    {
        if (DLCManager.Instance)
        {
            DLCManager.Instance.ShowBackground(false);
        }
    }
}
