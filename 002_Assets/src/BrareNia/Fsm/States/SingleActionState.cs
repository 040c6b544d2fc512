/*
 * State that runs its action on each step and then reports itself completed. If the machine stays
 * in it, the action runs again on the next step. Equality is keyed on the action delegate.
 */
using System;

namespace Assets.BrareNia.Fsm.States
{
    public class SingleActionState : StateBase
    {
        private Action<StateMachineData> _state;

        public SingleActionState(Action<StateMachineData> state) : base(state)
        {
            _state = state;
        }

        public override void OnEnter(StateMachineData data)
        {
        }

        public override void OnState(StateMachineData data)
        {
            _state(data);
            Completed = true;
        }

        public override void OnExit(StateMachineData data)
        {
        }

        public override string ToString()
        {
            return _state.Method.Name;
        }
    }
}
