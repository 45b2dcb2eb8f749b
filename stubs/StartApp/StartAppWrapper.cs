// A stand-in for the StartApp ad plugin, not the real one: there is no network; loadAd marks an ad
// as loaded and showAd shows it at once through the listeners' callbacks.
namespace StartApp
{
    public static class StartAppWrapper
    {
        public enum AdMode
        {
            FULLPAGE,
            REWARDED_VIDEO
        }

        public interface AdDisplayListener
        {
            void adHidden();
            void adDisplayed();
            void adClicked();
        }

        public interface VideoListener
        {
            void onVideoCompleted();
        }

        // The ad loaded and not shown yet; null when there is none.
        private static AdMode? loadedAd;
        private static VideoListener videoListener;

        public static void init()
        {
        }

        public static void loadAd(AdMode mode)
        {
            loadedAd = mode;
        }

        public static void showAd()
        {
            showAd(null);
        }

        public static void showAd(AdDisplayListener listener)
        {
            if (loadedAd == null)
                return;
            AdMode mode = loadedAd.Value;
            loadedAd = null;

            if (listener != null)
                listener.adDisplayed();
            if (mode == AdMode.REWARDED_VIDEO && videoListener != null)
                videoListener.onVideoCompleted();
            if (listener != null)
                listener.adHidden();
        }

        public static void setVideoListener(VideoListener listener)
        {
            videoListener = listener;
        }

        // No exit ad is shown.
        public static bool onBackPressed(string gameObjectName)
        {
            return false;
        }
    }
}
