using UnityEngine;

/// <summary>
/// The touch messages TouchHandler and UIManager send (by SendMessage) to the object under the
/// finger or the dragged item: a tap on the object's root, a hold, a pan over the screen and its
/// end, and an inventory item dragged over or dropped on it.
/// </summary>
public interface IInputHandler
{
	void HandleTouchTapOnRoot(GameObject whatWasActuallyTapped = null);
	void HandleTapnHoldPlaceOnScreen(Vector2 touchpos);
	void HandlePanRecognizedGameObj(Vector2 touchpos);
	void HandlePanCompleteGameObj(Vector2 touchLocation);
	void InventoryObjectDraggingOnYou(UIManager.InventoryItemOnYou item);
	void InventoryObjectDroppedOnYou(UIManager.InventoryItemOnYou itemDrop);
}
