// Stand-in for the Appodeal ads SDK (namespaces AppodealAds.Unity.Api and AppodealAds.Unity.Common): an ad service
// whose rewarded video is loaded once initialized and plays at once as an empty ad.
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded(bool precache);

        void onRewardedVideoFailedToLoad();

        void onRewardedVideoShown();

        void onRewardedVideoFinished(double amount, string name);

        void onRewardedVideoClosed(bool finished);

        void onRewardedVideoExpired();
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int REWARDED_VIDEO = 128;

        private static IRewardedVideoAdListener _listener;
        private static bool _rewardedVideoLoaded;

        public static void disableLocationPermissionCheck()
        {
        }

        public static void initialize(string appKey, int adTypes)
        {
            if ((adTypes & REWARDED_VIDEO) != 0) LoadRewardedVideo();
        }

        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) => _listener = listener;

        public static bool isLoaded(int adTypes) => (adTypes & REWARDED_VIDEO) != 0 && _rewardedVideoLoaded;

        // The empty ad is watched to its end at once; the next video is loaded after it closes.
        public static void show(int adTypes)
        {
            if (!isLoaded(adTypes)) return;
            _rewardedVideoLoaded = false;
            var listener = _listener;
            listener?.onRewardedVideoShown();
            listener?.onRewardedVideoFinished(1, "reward");
            listener?.onRewardedVideoClosed(true);
            LoadRewardedVideo();
        }

        private static void LoadRewardedVideo()
        {
            _rewardedVideoLoaded = true;
            _listener?.onRewardedVideoLoaded(false);
        }
    }
}
