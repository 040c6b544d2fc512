/*
 * State whose delegate is called on every step, with its return value becoming Completed, so
 * completion is re-evaluated each time. Equality and ToString follow the delegate.
 */
namespace Assets.BrareNia.Fsm.States
{
    public class FunctionState : StateBase
    {
        private readonly FiniteStateMachineDelegate _func;

        public FunctionState(FiniteStateMachineDelegate func) : base(func)
        {
            _func = func;
        }

        public override void OnEnter(StateMachineData data)
        {
        }

        public override void OnState(StateMachineData data)
        {
            Completed = _func(data);
        }

        public override void OnExit(StateMachineData data)
        {
        }

        public override string ToString()
        {
          return _func.Method.Name;
        }
    }
}
