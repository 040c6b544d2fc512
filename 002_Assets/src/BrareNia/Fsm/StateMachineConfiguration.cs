using System;
using System.Collections.Generic;

namespace Assets.BrareNia.Fsm
{
    /// <summary>
    /// Builds a FiniteStateMachine's states: Then chains a state that is entered once the one before it completes.
    /// </summary>
    public class StateMachineConfiguration
    {
        private readonly FiniteStateMachine _machine;
        private FsmState _last;

        public StateMachineConfiguration(FiniteStateMachine machine)
        {
            _machine = machine;
            States = new Dictionary<IState, FsmState>();
        }

        public FsmState InitialState { get; private set; }

        public Dictionary<IState, FsmState> States { get; private set; }

        public FiniteStateMachine StateMachine
        {
            get { return _machine; }
        }

        public StateMachineConfiguration Then(IState state)
        {
            FsmState node;
            if (!States.TryGetValue(state, out node))
            {
                node = new FsmState { State = state };
                States.Add(state, node);
            }
            if (InitialState == null)
            {
                InitialState = node;
            }
            if (_last != null)
            {
                var previous = _last;
                previous.TransitionCondition = () => previous.State.Completed;
                previous.OnTransitionTrue = node;
                previous.OnTransitionFalse = previous;
            }
            _last = node;
            return this;
        }

        /// <summary>
        /// Sets the state that follows through a setter; the extensions hand it their state.
        /// </summary>
        public class StateMachineControlConfiguration
        {
            public StateMachineControlConfiguration(StateMachineConfiguration configuration, Action<IState> stateSetter)
            {
                StateMachineConfiguration = configuration;
                StateSetter = stateSetter;
            }

            public StateMachineConfiguration StateMachineConfiguration { get; private set; }

            public Action<IState> StateSetter { get; private set; }
        }
    }
}
