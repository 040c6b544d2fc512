/*
 * Thread lifecycle states with fixed integer values, from Suspend at 0 to Abort at 4.
 */
namespace Assets.BrareNia.Threading
{
    public enum ThreadState
    {
        Suspend = 0,
        Running = 1,
        Cancel = 2,
        Finish = 3,
        Abort = 4,
    }
}
