/*
 * Keeps poolLimit copies of one particle system, made stopped and parented under this object in
 * Start, and reuses them in turn. Play wraps the index before using it, so with poolLimit 10 the
 * eleventh call restarts the first copy at the new position.
 */
using UnityEngine;
using System.Collections.Generic;

public class PFXPool : MonoBehaviour {
	public ParticleSystem pfx;
	public List<ParticleSystem> pfxList;
	public int pfxCurrentCount;
	public int poolLimit = 10;
	// Use this for initialization
	public void Start () {
		pfxList = new List<ParticleSystem> ();
		for (int i = 0; i < poolLimit; i ++) {
			ParticleSystem item = Instantiate(pfx);
			item.transform.parent = transform;
			item.Stop();
			pfxList.Add(item);
		}

	}

	public void Play(Vector3 pos) {

		if (pfxCurrentCount >= poolLimit) {
			pfxCurrentCount = 0;
		}
		pfxList[pfxCurrentCount].transform.position = pos;
		if (pfxList[pfxCurrentCount].isPlaying) {
			pfxList[pfxCurrentCount].Stop();
		}
		pfxList[pfxCurrentCount].Play();
		pfxCurrentCount += 1;
	}
}
