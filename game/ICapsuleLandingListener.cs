/*
 * Callback contract that receives a Vector3 position and a MeteorTypes value when a capsule lands.
 */
using UnityEngine;

public interface ICapsuleLandingListener {

	void CapsuleLanded (Vector3 pos, MeteorTypes type);
}
