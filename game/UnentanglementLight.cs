/*
 * Moves this object each frame to the transform found by Search("LIGHT") under the first shrine
 * that has an entanglement function.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnentanglementLight : MonoBehaviour {

	Transform  lightMarker;

		private PocoShrine GetEShrine()
		{
			List<PocoShrine> list = PocoManager.Instance().GetPocoShrinesWithFunction<PocoEntanglementShrineFunction>();
			if(list.Count > 0)
			{
				return list[0];
			}
			return null;
		}

	// Update is called once per frame
	void Update () {
		// Unity's == null is also true once the marker is destroyed, so the lookup runs again
		// every frame until a marker is found.
		if(lightMarker == null)
		{
				PocoShrine s = GetEShrine();

				if(s != null && s.GameObject != null)
				{
					lightMarker = s.GameObject.transform.Search("LIGHT");
				}
		}

		if(lightMarker) {
			transform.position = lightMarker.position;
		}
	}
}
