// Stand-in for the rest of Google Mobile Ads' GoogleMobileAds.Api: the types the game's own GoogleMobileAds files
// name. Nothing calls them.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
