// Stand-in for GoogleMobileAds.Api.RewardBasedVideoAd: loads (or fails to, when told) on the next frame; Show plays, rewards and closes at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd _instance = new RewardBasedVideoAd();

        /// Test switch: while true the viewer closes rewarded videos before the end, so no reward comes.
        public static bool SimulateIncomplete;

        /// Test switch: while true loads fail with no fill, as when no ad is available or the device is offline.
        public static bool SimulateNoFill;

        private bool _loaded;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return _instance; }
        }

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Engine.Post(() =>
            {
                if (_loaded) return;
                if (SimulateNoFill)
                {
                    if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                    return;
                }
                _loaded = true;
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            if (!_loaded) return;
            _loaded = false;
            MobileAds.RecordShown(SimulateIncomplete ? "rewarded (closed early)" : "rewarded");
            if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
            if (!SimulateIncomplete && OnAdRewarded != null) OnAdRewarded(this, new Reward());
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
