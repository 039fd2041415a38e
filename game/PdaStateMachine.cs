/*
 * Keeps a stack of PDA states. The bottom entry is the base state given to the constructor, and
 * PopState, SwitchToState and ClearStack never remove it. Each Update calls OnUpdate on the top
 * state and OnPassiveUpdate on every other stacked state. PushState adds a state without notifying
 * the one below it. PopState calls OnExit on the top state and OnReEnter on the state it exposes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class PdaStateMachine
{
    public interface IPdaState
    {
        void OnEnter();
        void OnReEnter();
        void OnUpdate();
        void OnPassiveUpdate();
        void OnExit();
        void OnSwitch();
        
        void OnShow();
        void OnHide();
    }

    private Stack<IPdaState> stateStack;

    public PdaStateMachine(IPdaState baseState)
    {
        stateStack = new Stack<IPdaState>();
        stateStack.Push(baseState);
    }

    ~PdaStateMachine()
    {
        stateStack = null;
    }

    public void Update()
    {
        if (CurrentState != null)
        {
            CurrentState.OnUpdate();
        }

        // Stack enumeration runs from top to bottom. The reference check skips the top state, and
        // it also skips any lower entry that holds that same instance.
        foreach (IPdaState state in stateStack)
        {
            if (state != CurrentState)
            {
                state.OnPassiveUpdate();
            }
        }
    }

    public virtual void SwitchToState(IPdaState state)
    {
        if (CurrentState != null)
        {
            CurrentState.OnSwitch();
        }

        // When only the base state is left, the new state is pushed on top of it; otherwise the
        // new state replaces the top entry. The replaced state gets OnSwitch, not OnExit.
        if (stateStack.Count > 1)
        {
            stateStack.Pop();
        }

        stateStack.Push(state);
        state.OnEnter();
    }

    public virtual void PushState(IPdaState state)
    {
        stateStack.Push(state);
        state.OnEnter();
       
    }

    public virtual void PopState()
    {
        if (stateStack.Count > 1)
        {
            if (CurrentState != null)
            {
                CurrentState.OnExit();
            }

            stateStack.Pop();

            if (CurrentState != null)
            {
                CurrentState.OnReEnter();
            }
        }
    }

    public IPdaState CurrentState
    {
        get
        {
            if (stateStack.Count > 0)
            {
                return stateStack.Peek();
            }
            else
            {
                return null;
            }
        }
    }

    public T GetStateInStack<T>()
    {
        return (T)(object)GetStateInStack(typeof(T));
    }

    /// <summary>
    /// The type must match exactly, so subclasses do not count. Returns the topmost match, or null
    /// if there is none.
    /// </summary>
    public IPdaState GetStateInStack(Type type)
    {
        foreach (IPdaState state in stateStack)
        {
            if(state.GetType() == type)
            {
                return state;
            }
        }

        return null;
    }

    public bool HasStateInStack<T>()
    {
        return GetStateInStack<T>() != null;
    }

    public bool HasStateInStack(Type type)
    {
        return GetStateInStack(type) != null;
    }

    public virtual void ClearStack()
    {
        UnityEngine.Debug.Log("#FSM# ClearStack");
        // Each PopState runs OnExit on the top state and OnReEnter on the one beneath it, so
        // intermediate states are briefly re-entered while the stack unwinds.
        while (stateStack.Count > 1)
        {
            PopState();
        }        
    }

    public string DebugFullStateString
    {
        get
        {
            List<string> names = new List<string>();
            foreach (IPdaState state in stateStack)
            {
                names.Add(state.ToString());
            }
            return string.Join(",",names.ToArray());
        }
    }

    [Conditional("STATE_MACHINE_DEBUG")]
    public void Log(string s)
    {
    }
}
