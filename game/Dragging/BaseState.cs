/*
 * Base for the states of the drag state machine: every hook is an empty virtual for concrete
 * states to override. SwitchToState hands the next state to the state machine owned by the
 * DragManager singleton.
 */
using System;
using UnityEngine;

namespace Dragging
{
    public class BaseState : StateMachine.IState
    {
        public float TimeInState;

        public DragManager DragManager { get { return Dragging.DragManager.Instance; } }

        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }
        public virtual void OnDragStart(IDraggable draggable, Vector2 touchpos) {}
        public virtual void OnDrag() { } //on drag action
        public virtual void OnDragDone(Action onSuccess = null) { } //on drag released
        public virtual void OnDragCancel() { } //on drag release (cancelled)


        public void SwitchToState(BaseState baseState)
        {
            DragManager.fsm.SwitchToState(baseState);
        }

        /// <summary>
        /// Throws unless overridden, so only states that show a ghost may be asked for its
        /// position.
        /// </summary>
        public virtual Vector3 GhostPosition
        {
            get { throw new InvalidOperationException("Getting ghost position while not dragging"); }
        }

        public virtual Vector3 GhostScale
        {
            get { return Vector3.one; }
        }

        public virtual IDraggable DraggedObject
        {
            get { return null; }
        }

        public virtual void OnDrawGizmos()
        {
        }
    }
}
