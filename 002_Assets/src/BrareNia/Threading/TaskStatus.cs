/*
 * Holds a task's ThreadState, starting at Suspend. The named methods and ChangeState set it
 * without checking the previous state, so any state may follow any other.
 */
namespace Assets.BrareNia.Threading
{
    public class TaskStatus
    {
        public TaskStatus()
        {
            State = ThreadState.Suspend;
        }

        public ThreadState State { get; private set; }

        public void ChangeState(ThreadState state)
        {
            State = state;
        }

        public void Finish()
        {
            State = ThreadState.Finish;
        }

        public void Cancel()
        {
            State = ThreadState.Cancel;
        }

        public void Running()
        {
            State = ThreadState.Running;
        }

        public void Abort()
        {
            State = ThreadState.Abort;
        }
    }
}
