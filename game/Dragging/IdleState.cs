using UnityEngine;

namespace Dragging
{
    /// <summary>
    /// Nothing is being dragged. A drag start picks the object up: the machine goes to DragState.
    /// </summary>
    public class IdleState : BaseState
    {
        public override void OnEnter()
        {
            // No ghost is drawn while idle (the ghost reads GhostPosition, which only a dragging
            // state has).
            if (DragManager != null)
            {
                DragManager.StopDrawingGhost();
            }
        }

        public override void OnDragStart(IDraggable draggable, Vector2 touchpos)
        {
            SwitchToState(new DragState(draggable, touchpos));
        }
    }
}
