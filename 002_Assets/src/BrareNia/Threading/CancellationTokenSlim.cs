/*
 * A one-way cancellation flag: Cancel sets IsCancellationRequested, and nothing clears it.
 */
namespace Assets.BrareNia.Threading
{
    public class CancellationTokenSlim
    {
        public bool IsCancellationRequested { get; private set; }

        public void Cancel()
        {
            IsCancellationRequested = true;
        }
    }
}
