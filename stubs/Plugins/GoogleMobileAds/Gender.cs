// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): the user's gender for ad targeting
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Male,
        Female,
    }
}
