namespace Assets.BrareNia.Fsm
{
    /// <summary>
    /// A state of a FiniteStateMachine: entered, stepped until Completed, exited.
    /// </summary>
    public interface IState
    {
        bool Completed { get; }

        void Reset();

        void OnEnter(StateMachineData data);

        void OnState(StateMachineData data);

        void OnExit(StateMachineData data);
    }
}
