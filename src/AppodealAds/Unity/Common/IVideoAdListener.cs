/*
 * Plain video ad callbacks from load through close, none carrying a reward.
 */
using UnityEngine;

namespace AppodealAds.Unity.Common
{
    public interface IVideoAdListener
    {
        void onVideoLoaded();
        void onVideoFailedToLoad();
        void onVideoShown();
        void onVideoFinished();
        void onVideoClosed();
    }
}
