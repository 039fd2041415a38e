using System;
using UnityEngine;

namespace Dragging
{
    /// <summary>
    /// A successful drop: over the move time the dragged object (and its ghost) slides from one
    /// point to the other; then the object is told it landed, the success action runs and the
    /// machine is idle again.
    /// </summary>
    public class MoveToPosition : BaseState
    {
        private readonly IDraggable draggedObject;
        private readonly Vector3 from;
        private readonly Vector3 to;
        private readonly Action onSuccess;
        private Vector3 current;

        public MoveToPosition(IDraggable draggable, Vector3 from, Vector3 to, Action onSuccess)
        {
            draggedObject = draggable;
            this.from = from;
            this.to = to;
            this.onSuccess = onSuccess;
            current = from;
        }

        /// <summary>
        /// Where the object is on its way; the success action can read the landing point here.
        /// </summary>
        public override Vector3 GhostPosition
        {
            get { return current; }
        }

        public override IDraggable DraggedObject
        {
            get { return draggedObject; }
        }

        public override void OnUpdate()
        {
            float duration = DragManager.dragParams.MoveToPositionTime;
            float t = duration > 0f ? Mathf.Clamp01(TimeInState / duration) : 1f;
            current = Vector3.Lerp(from, to, t);
            if (draggedObject.GameObject)
            {
                draggedObject.GameObject.transform.position = current;
            }

            if (t >= 1f)
            {
                DragManager.Log("moved to " + to);
                draggedObject.OnComplete(true, to);
                if (onSuccess != null)
                {
                    onSuccess();
                }
                SwitchToState(new IdleState());
            }
        }

        public override void OnExit()
        {
            DragManager.StopDrawingGhost();
        }
    }
}
