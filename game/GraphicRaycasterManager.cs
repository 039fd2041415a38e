/*
 * Singleton that keeps a cached list of every GraphicRaycaster in the scene through an
 * ObjectManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicRaycasterManager : Singleton<GraphicRaycasterManager> {
	private ObjectManager<GraphicRaycaster> manager = new ObjectManager<GraphicRaycaster>();
	
	public void Refresh() {
		manager.Refresh();
	}
	
	public GraphicRaycaster[] Objects {
		get {
			return manager.Objects;
		}
	}
}
