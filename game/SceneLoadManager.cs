using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Carries the game from scene to scene. Each scene tells it, through FinalizeLoad, when it is ready:
/// the login scene, once the device has signed in, gives way to the main scene with the loading
/// scene over it; the loading screen plays its haiku while the main scene builds its world; once the
/// world is built the loading scene goes and the game's core finishes its start.
/// </summary>
public class SceneLoadManager : MonoBehaviour
{
	public const string LoginScene = "Login";
	public const string LoadingScene = "Loading";
	public const string MainScene = "Main";

	enum Stage { Login, Loading, Main, Loaded }

	static SceneLoadManager instance;
	Stage stage = Stage.Login;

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
	/// The scene that was loading is ready: the login scene, then the loading screen, then the main
	/// scene's world.
	/// </summary>
	public void FinalizeLoad()
	{
		Debug.Log("#scene#FinalizeLoad " + stage);
		if (stage == Stage.Login)
		{
			stage = Stage.Loading;
			StartCoroutine(LoadMainSceneWhenSignedIn());
			return;
		}
		if (stage == Stage.Loading)
		{
			stage = Stage.Main;
			if (HaikuManager.Instance())
			{
				HaikuManager.Instance().Enable(FindObjectOfType<LoadingCanvas>().gameObject.Search<Text>("HaikuText"));
			}
			return;
		}
		if (stage == Stage.Main)
		{
			stage = Stage.Loaded;
			if (HaikuManager.Instance())
			{
				HaikuManager.Instance().Disable();
			}
			SceneManager.UnloadSceneAsync(LoadingScene);
		}
		if (CoreController.Instance())
		{
			CoreController.Instance().FinalizeLoad();
		}
	}

	IEnumerator LoadMainSceneWhenSignedIn()
	{
		while (!BaaSManager.Instance() || !BaaSManager.Instance().IsSignedIn)
		{
			yield return null;
		}
		Debug.Log("#scene#load " + MainScene + " under " + LoadingScene);
		SceneManager.LoadScene(MainScene);
		SceneManager.LoadScene(LoadingScene, LoadSceneMode.Additive);
	}
}
