// Stand-in for UnityEngine.SceneManagement: one scene, the one the host builds; loading a scene
// only logs its name.
using System;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get { return SceneManager.activeName; } }
	}

	public static class SceneManager
	{
		internal static string activeName = "Main";
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() { return new Scene(); }
		public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Debug.Log("LoadScene " + sceneName);
			activeName = sceneName;
			sceneLoaded?.Invoke(new Scene(), mode);
		}
		public static void MoveGameObjectToScene(GameObject go, Scene scene) { }
	}
}
