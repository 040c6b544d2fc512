/*
 * App-wide mobile ads setup: initializing with an app id, and setting the application's volume or
 * mute state.
 */
namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);
    }
}
