// Stand-in for UnityEngine.SceneManagement's Scene and SceneManager: the scenes of the build, each
// made by the host (AddScene), as a Unity project's scene files would hold them. A scene asked for
// loads at the start of the next frame: alone (the objects of the other scenes go, save those kept
// with DontDestroyOnLoad) or beside them; new objects belong to the active scene, the one last
// loaded alone. Unloading a scene destroys its objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		internal string sceneName;
		public string name { get { return sceneName; } }
	}

	public static class SceneManager
	{
		internal const string KeptScene = "DontDestroyOnLoad";
		static readonly Dictionary<string, Action> builds = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<string, LoadSceneMode>> pending = new List<KeyValuePair<string, LoadSceneMode>>();
		static string active, loading;

		/// <summary>The host gives the scene of that name: build makes its objects.</summary>
		public static void AddScene(string name, Action build) { builds[name] = build; }

		/// <summary>The scene new objects go to: the one being made, else the active one.</summary>
		internal static string Current { get { return loading ?? active; } }

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (!builds.ContainsKey(sceneName)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings"); return; }
			pending.Add(new KeyValuePair<string, LoadSceneMode>(sceneName, mode));
		}

		public static AsyncOperation UnloadSceneAsync(string sceneName)
		{
			foreach (var go in Engine.Roots().Where(g => g.sceneName == sceneName)) Object.Destroy(go);
			return new AsyncOperation();
		}

		public static void MoveGameObjectToScene(GameObject go, Scene scene) { go.transform.root.gameObject.sceneName = scene.sceneName; }

		/// <summary>Loads the scenes asked for during the last frame.</summary>
		internal static void LoadPending()
		{
			var due = pending.ToArray();
			pending.Clear();
			foreach (var scene in due)
			{
				if (scene.Value == LoadSceneMode.Single)
				{
					foreach (var go in Engine.Roots().Where(g => g.sceneName != KeptScene)) Engine.DestroyNow(go);
					active = scene.Key;
				}
				loading = scene.Key;
				try { builds[scene.Key](); }
				finally { loading = null; }
			}
		}

		internal static void Reset() { builds.Clear(); pending.Clear(); active = loading = null; }
	}
}
