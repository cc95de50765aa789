// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): arguments of a failed load (never raised: ads load at once)
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
    }
}
