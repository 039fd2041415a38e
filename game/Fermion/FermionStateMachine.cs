using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Fermion {

  /// <summary>
  /// The state stack of one fermion. Every state pushed or switched to is bound to this machine
  /// and its fermion before it is entered; the stack is also kept as a list, bottom first, for
  /// saving and debug text.
  /// </summary>
  public class FermionStateMachine : PdaStateMachine {

    private readonly PocoFermion pocoFermion;
    private readonly List<FermionState> states = new List<FermionState>();

    public FermionStateMachine(PocoFermion pocoFermion, FermionState baseState) : base(baseState) {
      this.pocoFermion = pocoFermion;
      Bind(baseState);
      states.Add(baseState);
    }

    public new FermionState CurrentState {
      get { return (FermionState)base.CurrentState; }
    }

    /// <summary>
    /// The stack from the bottom (the base state) up.
    /// </summary>
    public ReadOnlyCollection<FermionState> States {
      get { return states.AsReadOnly(); }
    }

    public bool Contains(FermionState state) {
      return states.Contains(state);
    }

    // The list changes before the base calls the states' hooks, so a hook that pushes or pops
    // sees the stack as it is.
    public override void SwitchToState(IPdaState state) {
      Bind(state);
      if (states.Count > 1) {
        states.RemoveAt(states.Count - 1);
      }
      states.Add((FermionState)state);
      base.SwitchToState(state);
    }

    public override void PushState(IPdaState state) {
      Bind(state);
      states.Add((FermionState)state);
      base.PushState(state);
    }

    public override void PopState() {
      if (states.Count > 1) {
        states.RemoveAt(states.Count - 1);
      }
      base.PopState();
    }

    private void Bind(IPdaState state) {
      var fermionState = (FermionState)state;
      fermionState.StateMachine = this;
      fermionState.PocoFermion = pocoFermion;
    }

    /// <summary>
    /// A state rebuilt from its save record; null for a state that is not kept.
    /// </summary>
    public static FermionState CreateState(FermionState.StorageObject stateObject) {
      switch (stateObject.state) {
        case "ASLEEP":
          return new ASLEEP();
        case "RESTATSHELTERSTATE":
          return new RESTATSHELTERSTATE(stateObject);
        case "DOJOB":
          return new DOJOB(stateObject);
        case "SEARCHWORLD":
          return new SEARCHWORLD(stateObject);
        default:
          return null;
      }
    }
  }
}
