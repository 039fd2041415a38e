/*
 * Gives lazy access to one PFXPoolManager, found in the scene and then cached. Its Start
 * instantiates the sludge pool under itself, which PlayPurpleSmoke relies on.
 */
using UnityEngine;

public class PFXPoolManager : MonoBehaviour {
	private static PFXPoolManager mInstance;

	public PFXPool SludgeBurnPFXPrefab;
	private PFXPool sludgePfxPool;

	public static PFXPoolManager Instance()
	{
		return mInstance ? mInstance : (mInstance = FindObjectOfType<PFXPoolManager> ());
	}

	public void PlayPurpleSmoke(Vector3 pos)
	{
		sludgePfxPool.Play (pos);
	}

	// Use this for initialization
	void Start () {
		sludgePfxPool = Instantiate(SludgeBurnPFXPrefab);
		sludgePfxPool.transform.parent = transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
