// Stand-in for UnityEngine.SceneManagement: one scene, the one the host builds; loading a scene
// only logs its name.
using System;

namespace UnityEngine.SceneManagement
{

	public struct Scene
	{
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(); }
		public static void MoveGameObjectToScene(GameObject go, Scene scene) { }
	}
}
