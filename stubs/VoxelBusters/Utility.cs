// Stand-in for the VoxelBusters native plugins' utility feature: opening the store page prints the link and
// remembers it.
using System;

namespace VoxelBusters.NativePlugins
{
    public class Utility
    {
        /// <summary>
        /// The last store link opened, null before any.
        /// </summary>
        public string LastOpenedStoreLink { get; private set; }

        public void OpenStoreLink(string applicationID)
        {
            LastOpenedStoreLink = applicationID;
            Console.WriteLine("Store link: " + applicationID);
        }
    }
}
