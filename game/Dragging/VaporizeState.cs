using UnityEngine;
using Object = UnityEngine.Object;

namespace Dragging
{
    /// <summary>
    /// A drop that failed or was cancelled: the ghost goes up in the vaporize effect where it was,
    /// the dragged object is told the drag failed, and after the shoot-back time the machine is idle
    /// again.
    /// </summary>
    public class VaporizeState : BaseState
    {
        private readonly IDraggable draggedObject;
        private readonly Vector3 position;

        public VaporizeState(IDraggable draggable, Vector3 position)
        {
            draggedObject = draggable;
            this.position = position;
        }

        public override Vector3 GhostPosition
        {
            get { return position; }
        }

        public override IDraggable DraggedObject
        {
            get { return draggedObject; }
        }

        public override void OnEnter()
        {
            DragManager.StopDrawingGhost();
            if (DragManager.vaporizePrefab)
            {
                GameObject effect = Object.Instantiate(DragManager.vaporizePrefab, position, Quaternion.identity);
                // The effect plays out on its own and is gone after the fall time.
                Object.Destroy(effect, DragManager.dragParams.FallTime);
            }
            DragManager.Log("vaporize at " + position);
            draggedObject.OnComplete(false, position);
        }

        public override void OnUpdate()
        {
            // Switching happens here, not in OnEnter, because the machine only records this state
            // as current after OnEnter returns.
            if (TimeInState >= DragManager.dragParams.ShootBackTime)
            {
                SwitchToState(new IdleState());
            }
        }
    }
}
