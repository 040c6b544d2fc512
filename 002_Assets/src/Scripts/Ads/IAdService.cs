/*
 * Ad placement types and availability states, plus the ad service contract. The service
 * initializes, requests ads in general or for a placement type, and checks availability the same
 * two ways. It can show a general, rewarded, skippable or non-skippable ad, and each show call
 * takes a callback action.
 */
using System;

namespace Assets.Scripts.Ads
{
    public enum PlacementType
    {
        Unknown,
        NonSkippableInterstitial,
        SkippableInterstitial,
        RewardedStorefront,
        RewardedInterstitial
    }
    /// <summary>
    /// Unknown is 0, so an unset availability reads as Unknown and not as NotAvailable.
    /// </summary>
    public enum PlacementAvailable
    {
        Unknown, Available,NotAvailable
    }
    public interface IAdService
    {
        void InicializeAdService();
        void RequestAd();
        void RequestAd(PlacementType type);
        bool IsAdAvailable();
        bool IsAdAvailable(PlacementType type);
        void ShowAd(Action callback);
        void ShowRewardAd(Action callback);
        void ShowSkippabledAd(Action callback);
        void ShowNonSkippableAd(Action callback);
    }
}
