// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): an ad request and its builder; targeting is accepted and not used
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddExtra(string key, string value)
            {
                return this;
            }

            public Builder SetBirthday(DateTime birthday)
            {
                return this;
            }

            public Builder SetGender(Gender gender)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
