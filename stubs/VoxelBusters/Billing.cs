// Stand-in for the VoxelBusters native plugins' billing (in-app purchases): the store answers unpaid.
using System;

namespace VoxelBusters.NativePlugins
{
    public class Billing
    {
        public virtual void BuyProduct(string productIdentifier, Action<bool, string> onCompletion)
        {
            if (onCompletion == null)
                return;
            onCompletion(false, "The purchase of " + productIdentifier + " was not paid.");
        }
    }
}
