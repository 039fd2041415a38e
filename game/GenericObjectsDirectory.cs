using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GenericObjectsDirectory : ScriptableObject {
	
	
	public List<Object> genericObjectsList;
	
	
	/// <summary>
	/// Entries left null in the list come out as null slots, so indexes still line up.
	/// </summary>
	public string[] toStringArray() {
		string[] parray = new string[genericObjectsList.Count];
		for (int i = 0;i<genericObjectsList.Count;i++) {
			if (genericObjectsList[i]!=null) {
				parray[i] = genericObjectsList[i].name;
			}
		}
		return parray;
	}
}
