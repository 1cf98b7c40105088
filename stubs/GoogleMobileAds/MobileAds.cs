// Stand-in for GoogleMobileAds.Api.MobileAds, AdRequest and the event argument types.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// The kinds of ads shown so far ("interstitial", "rewarded"), oldest first.
        public static readonly List<string> ShownAds = new List<string>();

        public static void Initialize(string appId)
        {
        }

        internal static void RecordShown(string kind)
        {
            ShownAds.Add(kind);
            Debug.Log("Ad shown: " + kind);
        }
    }

    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }
}
