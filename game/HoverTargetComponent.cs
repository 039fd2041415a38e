/*
 * Declares a hover target that adds nothing to DragTargetComponent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HoverTargetComponent : DragTargetComponent{}
