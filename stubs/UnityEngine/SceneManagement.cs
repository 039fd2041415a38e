// Stand-in for UnityEngine.SceneManagement's Scene and SceneManager: one scene, the one the host
// builds; moving an object to it changes nothing.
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
