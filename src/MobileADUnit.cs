/*
 * Loads and shows AdMob interstitial and rewarded-video ads, and reports the outcome through the
 * ReadyEvent, EndEvent, FailEvent and CloseEvent callbacks set by the caller. Each Request method
 * only starts a load; the loaded handler then shows the ad at once and fires ReadyEvent just
 * before Show. Both ad kinds build their request with the player's gender and birthday from
 * PlayerControl. Start must run before RequestRewardBasedVideo, because it fetches the shared
 * rewarded-video instance and subscribes its handlers. On the rewarded path, MovieEnding tells a
 * video that earned its reward (EndEvent) from one closed early (CloseEvent).
 */
using GoogleMobileAds;
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class MobileADUnit : MonoBehaviour
{

    InterstitialAd interstitial;

    RewardBasedVideoAd rewardvideo;

    public System.Action ReadyEvent;
    public System.Action EndEvent;
    public System.Action FailEvent;
    public System.Action CloseEvent;
    bool MovieEnding;

    /// <summary>
    /// A Gender value of 0 maps to Male and any other value to Female. A birth year of 0 is treated
    /// as unknown and replaced by a fixed default birthday.
    /// </summary>
    AdRequest createAdRequest()
    {
        
        Gender ADFit = (PlayerControl.CurrentControl.PlayerData.Gender == 0) ? Gender.Male : Gender.Female;

        DateTime Birthday = (PlayerControl.CurrentControl.PlayerData.Birth.Year == 0) ? new DateTime(1990, 1, 1)
            : new DateTime(PlayerControl.CurrentControl.PlayerData.Birth.Year
                , PlayerControl.CurrentControl.PlayerData.Birth.Month
                            , PlayerControl.CurrentControl.PlayerData.Birth.Day);

        return new AdRequest.Builder()
                .SetGender(ADFit)
                .SetBirthday(Birthday)
                .AddExtra("color_bg", "9B30FF")
                .Build();
    }

    /// <summary>
    /// Destroys any previous interstitial before creating the new one. Callers do not show the ad
    /// themselves; HandleInterstitialLoaded shows it once loading completes.
    /// </summary>
    public void RequestInterstitial()
    {
        if (interstitial!=null)
        {
            interstitial.Destroy();
        }
        string adUnitId = "ca-app-pub-0000000000000000/INTERSTITIAL_AD_UNIT_ID";
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        interstitial.LoadAd(createAdRequest());

    }
    /// <summary>
    /// Does nothing if no interstitial exists or it has not finished loading, so ReadyEvent fires
    /// only when Show is actually called.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial != null)
        {
            if (interstitial.IsLoaded())
            {
                if (ReadyEvent!=null)
                {
                    ReadyEvent();
                }
                interstitial.Show();
            }
        }
            
    }

    /// <summary>
    /// Runs after a failure or a close, unsubscribing the handlers and dropping the reference, so a
    /// later RequestInterstitial starts from a fresh ad object.
    /// </summary>
    void ClearInterstitial()
    {
        if (interstitial!=null)
        {
            interstitial.OnAdLoaded -= HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;
            interstitial.OnAdOpening -= HandleInterstitialOpened;
            interstitial.OnAdClosed -= HandleInterstitialClosed;
            interstitial.OnAdLeavingApplication -= HandleInterstitialLeftApplication;
            interstitial = null;
        }
        

    }
    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        ShowInterstitial();
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        ClearInterstitial();
        if (FailEvent!=null)
        {
            FailEvent();
        }
    }

    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        // For interstitials the view is reported through PlayerControl as soon as the ad opens,
        // whether or not it is watched to the end.
        PlayerControl.CurrentControl.Send_WatchAD();
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        ClearInterstitial();
        if (EndEvent!=null)
        {
            EndEvent();
        }
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
    }

    public void Start()
    {
        // RewardBasedVideoAd.Instance is one shared object, so these subscriptions made in Start
        // serve every later RequestRewardBasedVideo.
        this.rewardvideo = RewardBasedVideoAd.Instance;

        this.rewardvideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
        this.rewardvideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
        this.rewardvideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
        this.rewardvideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
        this.rewardvideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
        this.rewardvideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
        this.rewardvideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
    }

    public void RequestRewardBasedVideo()
    {
        string adUnitId = "ca-app-pub-0000000000000000/REWARDED_AD_UNIT_ID";
        this.rewardvideo.LoadAd(this.createAdRequest(), adUnitId);
    }
    public void ShowRewardBasedVideo()
    {
        if (rewardvideo.IsLoaded())
        {
            if (ReadyEvent != null)
            {
                ReadyEvent();
            }
            rewardvideo.Show();
            // Reset after Show, so only a reward event from this showing can mark the video as
            // finished when it closes.
            MovieEnding = false;
        }
    }


    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        this.ShowRewardBasedVideo();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (FailEvent!=null)
        {
            FailEvent();
        }
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
    }

    //After Ad is close , If MovieEndig is true, player clear movie
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // A rewarded video that has no EndEvent set falls through to CloseEvent.
        if (EndEvent!=null && MovieEnding)
        {
            EndEvent();
        }else if(CloseEvent!=null)
        {
            CloseEvent();
        }
    }
    //This send Watch_AD and set Movie End true
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        // Unlike the interstitial, the rewarded path reports the view only once the reward is
        // granted, not when the ad opens.
        PlayerControl.CurrentControl.Send_WatchAD();
        MovieEnding = true;
    }
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

}
