/*
 * Holds a single current state. The constructor enters the initial state, and Update forwards to
 * that state. SwitchToState calls OnExit on the old state before OnEnter on the new one, and the
 * new state is stored only after OnEnter returns, so during OnEnter CurrentState still reports the
 * old state.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class StateMachine 
{
    public interface IState
    {
        void OnEnter();
        void OnUpdate();
        void OnExit();
    }
    protected IState _currentState;

    public StateMachine(IState initialState)
    {
        SwitchToState(initialState);
    }

    public virtual void Update()
    {
        _currentState.OnUpdate();
    }

    public virtual void SwitchToState(IState state)
    {
        if (_currentState != null)
        {
            _currentState.OnExit();
        }
        state.OnEnter();
        _currentState = state;
    }

    public T GetStateClass<T>() where T : class
    {
        return _currentState as T;
    }

    public IState CurrentState
    {
        get { return _currentState; }
    }

    [Conditional("STATE_MACHINE_DEBUG")]
    public static void Log(string s)
    {
        Debug.Log("#FSM#" + s);
    }
}
