// Stand-in for Google Mobile Ads (GoogleMobileAds.Api): the rewarded video; loads at once, shows nothing, reports opened, started, rewarded and closed
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        static readonly RewardBasedVideoAd s_Instance = new RewardBasedVideoAd();

        bool m_Loaded;

        public static RewardBasedVideoAd Instance
        {
            get { return s_Instance; }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_Loaded = true;
            if (OnAdLoaded != null)
                OnAdLoaded(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        /// <summary>
        /// Raises opening, started, a reward of 1 with an empty type, then closed, all at once; the
        /// SDK plays the video first and takes the reward from the ad unit's settings.
        /// </summary>
        public void Show()
        {
            m_Loaded = false;
            if (OnAdOpening != null)
                OnAdOpening(this, EventArgs.Empty);
            if (OnAdStarted != null)
                OnAdStarted(this, EventArgs.Empty);
            if (OnAdRewarded != null)
                OnAdRewarded(this, new Reward { Type = string.Empty, Amount = 1 });
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}
