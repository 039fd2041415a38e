/*
 * Contract for an internal drawer that renders through one OnGui call.
 */
using UnityEngine;

internal interface IClassMethodDrawer {
	void OnGui();
}
