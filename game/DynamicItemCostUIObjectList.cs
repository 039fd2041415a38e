/*
 * Holds an icon and a text reference for showing an item cost; it has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicItemCostUIObjectList : MonoBehaviour
{
	public Image ico_Cost;
	public Text txt_Cost;
}
