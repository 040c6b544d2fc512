using System.Collections.Generic;
namespace GoogleMobileAds.Api.Mediation
{
    /// <summary>
    /// Method to define additional parameters in the mediation reward video ad request.
    /// </summary>
    public abstract class MediationExtras
    {
        /// <summary>
        /// Extras starts empty, so callers can add keys at once without a null check. Only
        /// subclasses can replace the whole dictionary.
        /// </summary>
        public MediationExtras()
        {
            this.Extras = new Dictionary<string, string>();
        }

        public Dictionary<string, string> Extras { get;protected set; }

        /// <summary>
        /// Returns mediation extras builder class name on Android.
        /// </summary>
        public abstract string AndroidMediationExtraBuilderClassName { get; }

        /// <summary>
        /// Returns mediation extras builder class name on iOS.
        /// </summary>
        public abstract string IOSMediationExtraBuilderClassName { get; }
    }
}
