using UnityEngine;

/// <summary>
/// Carries the game from scene to scene. Each scene tells it, through FinalizeLoad, when it is ready;
/// once the main scene's world is built the game's core finishes its start.
/// </summary>
public class SceneLoadManager : MonoBehaviour
{
	static SceneLoadManager instance;

	public static SceneLoadManager Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<SceneLoadManager>();
		}
		return instance;
	}

	void Awake()
	{
		if (Instance() != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// The scene that was loading is ready. In the main scene the core finishes loading the world;
	/// the login and loading scenes have nothing more to do.
	/// </summary>
	public void FinalizeLoad()
	{
		Debug.Log("#scene#FinalizeLoad");
		if (CoreController.Instance())
		{
			CoreController.Instance().FinalizeLoad();
		}
	}
}
