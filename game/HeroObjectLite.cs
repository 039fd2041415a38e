/*
 * Component holding a data asset reference, an index and a multi-line text.
 */
using UnityEngine;

public class HeroObjectLite : MonoBehaviour {
	
	public ScriptableObject data;
	
	[Header ("Fermion Related")]
	public int index;
	
	[TextArea (3,50)]
	public string norrozo;
}
