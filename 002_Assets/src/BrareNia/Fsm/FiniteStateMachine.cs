/*
 * Runs a graph of states, one step per call. GetConfiguration must be called before Start, because
 * Start reads the initial state from the configuration that call creates. Start makes a fresh
 * shared data dictionary and enters the initial state. Each Step runs the current state, then, if
 * it has a transition condition, follows the true or false branch, calling OnExit on the old state
 * before OnEnter on the new one. Stop only pauses stepping, while Reset also resets every
 * configured state.
 */
using System  ;
using Assets.BrareNia.Fsm.States;
using UnityEngine;

namespace Assets.BrareNia.Fsm
{
    public class FiniteStateMachine
    {
        private StateMachineConfiguration _configuration;
        private FsmState _currState;

        public FiniteStateMachine()
        {
        }

        public IState CurrentState
        {
            get { return _currState.State; }
        }

        public StateMachineData Data { get; private set; }
        public bool IsRunning { get; private set; }

        public void Start()
        {
            Data = new StateMachineData();
            _currState = _configuration.InitialState;
            _currState.State.OnEnter(Data);
            IsRunning = true;
        }

        public void Step()
        {
            if (!IsRunning)
                return;

            _currState.State.OnState(Data);
            if (_currState.TransitionCondition == null) return;
            var nextState = _currState.TransitionCondition.Invoke() ? _currState.OnTransitionTrue : _currState.OnTransitionFalse;
            // FsmState equality compares only the wrapped states, so a branch to a node with an
            // equal state counts as staying put and fires no exit or enter.
            if (_currState == nextState) return;
            _currState.State.OnExit(Data);
            nextState.State.OnEnter(Data);
            _currState = nextState;
        }

        public void Stop()
        {
            IsRunning = false;
        }

        public void Reset(bool restart = false)
        {
            Stop();
            foreach (var s in _configuration.States.Values)
                s.State.Reset();
            // Restarting goes through Start, so the states see a new, empty data dictionary.
            if (restart)
                Start();
        }

        private void CheckStates()
        {
            foreach (var s in _configuration.States.Values)
            {
                if (s.TransitionCondition != null && s.OnTransitionFalse != null && s.OnTransitionTrue != null &&
                    s.State == null)
                    continue;
            }
        }

        public StateMachineConfiguration GetConfiguration()
        {
            return _configuration ?? (_configuration = new StateMachineConfiguration(this));
        }

        public void Dispose()
        {
            Reset();
        }
    }

    /// <summary>
    /// One node of the graph. Two nodes are equal when their states are equal, whatever their
    /// conditions or branches.
    /// </summary>
    public class FsmState
    {
        public IState State { get; set; }
        public Func<bool> TransitionCondition { get; set; }
        public FsmState OnTransitionTrue { get; set; }
        public FsmState OnTransitionFalse { get; set; }

        protected bool Equals(FsmState other)
        {
            return Equals(State, other.State);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((FsmState) obj);
        }

        public override int GetHashCode()
        {
            return State != null ? State.GetHashCode() : 0;
        }


        public static bool operator ==(FsmState left, FsmState right)
        {
            // Resolves to the static object.Equals, which handles null on either side before
            // calling the virtual Equals.
            return Equals(left, right);
        }

        public static bool operator !=(FsmState left, FsmState right)
        {
            return !Equals(left, right);
        }
         
        public override string ToString()
        {
            return State.ToString();
        }
    }
}
