// Stand-in for the VoxelBusters native plugins' billing (in-app purchases): the store answers unpaid, unless a test
// sets AnswersPaid.
using System;

namespace VoxelBusters.NativePlugins
{
    public class Billing
    {
        /// <summary>
        /// When true, a purchase succeeds; false (the default) answers unpaid.
        /// </summary>
        public bool AnswersPaid { get; set; }

        public void BuyProduct(string productIdentifier, Action<bool, string> onCompletion)
        {
            if (onCompletion == null)
                return;
            if (AnswersPaid)
                onCompletion(true, null);
            else
                onCompletion(false, "The purchase of " + productIdentifier + " was not paid.");
        }
    }
}
