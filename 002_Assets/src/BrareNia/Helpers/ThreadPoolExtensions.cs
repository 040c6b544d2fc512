/*
 * Queues actions on .NET thread pool threads, with one variant ignoring any exception, and sleeps
 * the calling thread.
 */
using System;
using System.Threading;

namespace Assets.BrareNia.Helpers
{
    public static class ThreadPoolExtensions
    {
        public static void QueueUserWorkItem(Action action)
        {
            ThreadPool.QueueUserWorkItem(_ => action());
        }


        public static void QueueSaveUserWorkItem (Action action)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    // Any exception is swallowed, so failures in the action leave no trace.
                    action();
                }
                catch (Exception)
                {
                }
            });
        }

        public static void Sleep(int milis)
        {
            Thread.Sleep(milis);
        }
    }
}
