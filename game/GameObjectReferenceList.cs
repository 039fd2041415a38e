/*
 * Holds a serialized array of GameObject references on a component.
 */
using UnityEngine;

public class GameObjectReferenceList : MonoBehaviour
{
	public GameObject[] references;
}
