/*
 * Holds Inspector-assigned references to a shrine's weather icon objects and level-up marker.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntanglementShrineMarkers : MonoBehaviour {

	public List<GameObject> weatherIconSpheres;
	public Transform levelUpReadyMarker;
}
