/*
 * Defines a MonoBehaviour component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainCanvas : MonoBehaviour {

}
