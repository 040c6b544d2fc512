using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines the reward to give to the user after watching the video ad.
    /// </summary>
    public class Reward : EventArgs
    {
        /// <summary>
        /// Create a instance of <Reward /> class.
        /// </summary>
        public Reward()
        {

        }

        /// <summary>
        /// gets or sets the reward type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string Type { get; set; }

        /// <summary>
        /// gets or sets the amount of the reward type.
        /// </summary>
        /// <value>
        /// The amount.
        /// </value>
        ///
        public double Amount { get; set; }
    }
}
