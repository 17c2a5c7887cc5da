/*
 * Internal ad callbacks: reward amount, load, load failure with message, open, closing, closed,
 * leaving the app.
 */
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    internal interface IAdListener
    {
        void FireRewardUser(int amount);

        void FireAdLoaded();
        void FireAdFailedToLoad(string message);
        void FireAdOpened();
        void FireAdClosing();
        void FireAdClosed();
        void FireAdLeftApplication();
    }
}
