/*
 * Central table of ad provider names, app ids and placements. Each provider has a dictionary keyed
 * by placement id with one skippable and one rewarded entry. In each entry the key and the
 * AdPlacement's Id are the same string, and lookups depend on that.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Ads
{
    public static class AdServiceConstants
    {
        public const string ProviderAdFacebook = "AdFacebook";
        public const string ProviderAdMob = "AdMob";
        public const string ProviderAdUnity = "AdUnity";
        /// <summary>
        /// The provider name strings follow no single pattern (this one has no "Ad" prefix), so
        /// compare them exactly as written.
        /// </summary>
        public const string ProviderAdVungle = "Vungle";

        public const string FacebookAdID = "YOUR_FACEBOOK_APP_ID";

        /// <summary>
        /// These dictionaries are static, not readonly, and hold AdPlacement objects with a
        /// settable State. A state change made through one of them is seen by every user of the
        /// table for as long as the app runs.
        /// </summary>
        public static Dictionary<string, AdPlacement> FacebookAdPlacements =
            new Dictionary<string, AdPlacement>{
            {"YOUR_FACEBOOK_SKIPPABLE_PLACEMENT_ID",new AdPlacement("YOUR_FACEBOOK_SKIPPABLE_PLACEMENT_ID",PlacementType.SkippableInterstitial)},
            {"YOUR_FACEBOOK_REWARDED_PLACEMENT_ID",new AdPlacement("YOUR_FACEBOOK_REWARDED_PLACEMENT_ID",PlacementType.RewardedInterstitial)}
            };

        public const string UnityAdID = "YOUR_UNITY_ADS_GAME_ID";
        public const string UnityVideoPlacement = "video";
        /// <summary>
        /// Unity's placement keys are the plain names "video" and "rewardedVideo", mapped below to
        /// the skippable and rewarded types respectively.
        /// </summary>
        public const string UnityRewardedVideoPlacement = "rewardedVideo";

        public static Dictionary<string, AdPlacement> UnityAdPlacements = new Dictionary<string, AdPlacement> {
            {UnityVideoPlacement,new AdPlacement(UnityVideoPlacement,PlacementType.SkippableInterstitial)},
            {UnityRewardedVideoPlacement,new AdPlacement(UnityRewardedVideoPlacement,PlacementType.RewardedInterstitial)}
            };

        public const string AdMobID = "YOUR_ADMOB_APP_ID";

        /// <summary>
        /// As with the other providers, the first entry is the skippable placement and the second
        /// the rewarded one. Changing an id means editing both the key and the AdPlacement's Id.
        /// </summary>
        public static Dictionary<string, AdPlacement> AdMobPlacements = new Dictionary<string, AdPlacement> {
            {"ca-app-pub-3940256099942544/4411468910", new AdPlacement("ca-app-pub-3940256099942544/4411468910",PlacementType.SkippableInterstitial)},
            {"ca-app-pub-3940256099942544/1712485313",new AdPlacement("ca-app-pub-3940256099942544/1712485313",PlacementType.RewardedInterstitial)}
        };

        public const string VungleAppID = "YOUR_VUNGLE_APP_ID";

        public static Dictionary<string, AdPlacement> VunglePlacements = new Dictionary<string, AdPlacement> {
            {"YOUR_VUNGLE_SKIPPABLE_PLACEMENT_ID",new AdPlacement("YOUR_VUNGLE_SKIPPABLE_PLACEMENT_ID",PlacementType.SkippableInterstitial)},
            {"YOUR_VUNGLE_REWARDED_PLACEMENT_ID",new AdPlacement("YOUR_VUNGLE_REWARDED_PLACEMENT_ID",PlacementType.RewardedInterstitial)}
        };
    }
}
