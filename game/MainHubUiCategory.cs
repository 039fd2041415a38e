/*
 * Pairs a shop category with the Toggle on this object; IsOpen reports its state.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainHubUiCategory : MonoBehaviour {
	public ShopCategoryType CategoryType;

	public bool IsOpen() {
		return GetComponent<Toggle>().isOn;
	}
}
