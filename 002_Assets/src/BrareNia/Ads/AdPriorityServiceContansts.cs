/*
 * Constants for the ad priority service: the address of a JSON configuration, and the platform
 * name strings for iOS, Android and multiplatform.
 */
namespace BrareNia.Ads
{
    public static class AdPriorityServiceContansts
    {
        public const string ApiUrl = "https://ads-config.example/ads.json";

        public const string iOSPlatform = "ios";
        public const string AndroidPlatform = "android";
        public const string MultiPlatform = "multiplatform";
    }
}
