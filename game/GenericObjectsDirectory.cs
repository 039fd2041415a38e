/*
 * Asset holding a list of objects whose names toStringArray collects in list order.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GenericObjectsDirectory : ScriptableObject {
	
	
	public List<Object> genericObjectsList;
	
	
	public string[] toStringArray() {
		string[] names = new string[genericObjectsList.Count];
		for (int i = 0;i<genericObjectsList.Count;i++) {
			// Null entries leave a null name at that index, so positions match the list.
			if (genericObjectsList[i]!=null) {
				names[i] = genericObjectsList[i].name;
			}
		}
		return names;
	}
}
