using UnityEngine;

/// <summary>
/// A world object that can be picked up with a tap-and-hold and dragged: it starts the drag on the
/// hold, ends it on release, and is told by the drag (DraggablePoco) where it was dropped and
/// whether that spot was valid.
/// </summary>
public interface IDragInputHandler
{
	void HandleTapnHoldDrag(TouchOnObject touch);
	void HandleTapnHoldDragEnd();
	void OnDragEnd(Vector3 groundHitPos, bool validDrag);
}
