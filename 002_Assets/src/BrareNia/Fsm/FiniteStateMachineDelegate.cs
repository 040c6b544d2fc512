namespace Assets.BrareNia.Fsm
{
    /// <summary>
    /// The step of a FunctionState: true when the state is done.
    /// </summary>
    public delegate bool FiniteStateMachineDelegate(StateMachineData data);
}
