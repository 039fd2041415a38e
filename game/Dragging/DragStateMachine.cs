using UnityEngine;

namespace Dragging
{
    /// <summary>
    /// The drag manager's state machine: one BaseState at a time, starting idle. A state's
    /// TimeInState starts at zero when it is switched to and grows by the frame time on each update.
    /// </summary>
    public class DragStateMachine : StateMachine
    {
        public DragStateMachine() : base(new IdleState())
        {
        }

        public new BaseState CurrentState
        {
            get { return (BaseState)_currentState; }
        }

        public override void SwitchToState(IState state)
        {
            Log("switch " + (_currentState == null ? "none" : _currentState.GetType().Name) + " -> " + state.GetType().Name);
            ((BaseState)state).TimeInState = 0f;
            base.SwitchToState(state);
        }

        public override void Update()
        {
            CurrentState.TimeInState += Time.deltaTime;
            base.Update();
        }
    }
}
