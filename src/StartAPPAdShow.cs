/*
 * Wraps the StartApp SDK for full-page and rewarded video ads, and applies rewards when a video
 * finishes. Each show immediately queues the next load of the same kind. ShowVideoAd attaches a
 * VideoListenerImplementation that carries a reward type. Its onVideoCompleted grants that reward
 * through PrefManager, increments the watch counter and posts the counter via GPSManager.
 */
using UnityEngine;
using StartApp;


/// <summary>
/// showAd in ShowVideoAd requires this listener; all three callbacks are empty, so display, hide
/// and click do nothing here.
/// </summary>
public class AdDisplayListenerImplementation : StartAppWrapper.AdDisplayListener{

	public void adHidden() {
	}

	public void adDisplayed() {
	}

	public void adClicked() {
    }
}

public class VideoListenerImplementation : StartAppWrapper.VideoListener{
    /// <summary>
    /// Reward selector for onVideoCompleted: 0 and 1 add one to BonusDamage and BonusAS, 2 adds a
    /// quarter of earnMoney, and 3 adds 50 money. Other values grant nothing but still count the
    /// watch.
    /// </summary>
    public int TYPE;

	public void onVideoCompleted() {
        switch (TYPE) {
            case 0:
                PrefManager.SetPref(PrefManager.BonusDamage, PrefManager.GetIntPref(PrefManager.BonusDamage) + 1);
                break;
            case 1:
                PrefManager.SetPref(PrefManager.BonusAS, PrefManager.GetIntPref(PrefManager.BonusAS) + 1);
                break;
            case 2:
                // Adding 0.5 before the int cast rounds to nearest: earnMoney 130 gives 32.5 + 0.5
                // = 33.
                PrefManager.SetPref(PrefManager.MagazineMoney, PrefManager.GetIntPref(PrefManager.MagazineMoney) + (int)(WinGameMenu.earnMoney * 0.25f + 0.5f));
                break;
            case 3:
                PrefManager.SetPref(PrefManager.MagazineMoney, PrefManager.GetIntPref(PrefManager.MagazineMoney) + 50);
                MagazineController.RefrashMoneyAfterAD();
                break;
        }

        // A missing counter starts at 1, so the first completed video posts 1.
        if (PrefManager.HasPref(PrefManager.NumWatchAD))
            PrefManager.SetPref(PrefManager.NumWatchAD, PrefManager.GetIntPref(PrefManager.NumWatchAD) + 1);
        else
            PrefManager.SetPref(PrefManager.NumWatchAD, 1);
        GPSManager.ReportToAdWatchNumTable(PrefManager.GetIntPref(PrefManager.NumWatchAD));

    }
}

public class StartAPPAdShow : MonoBehaviour {
    /// <summary>
    /// Shared by every method below; when it is false, all ad calls do nothing.
    /// </summary>
    public static bool isAndroid = true;

    // Use this for initialization
    public static void Init() {
        if(isAndroid){
            StartAppWrapper.init();
            StartAppWrapper.loadAd(StartAppWrapper.AdMode.FULLPAGE);
        }
    }

    public static void LoadSimpleAd() {
        if (isAndroid) {
            StartAppWrapper.loadAd(StartAppWrapper.AdMode.FULLPAGE);
        }
    }

    public static void LoadVideoAd() {
        if (isAndroid) {
            StartAppWrapper.loadAd(StartAppWrapper.AdMode.REWARDED_VIDEO);
        }
    }

    public static void ShowVideoAd(int type) {
        if (isAndroid) {
            StartAppWrapper.setVideoListener(new VideoListenerImplementation(){TYPE = type});
            StartAppWrapper.showAd(new AdDisplayListenerImplementation());
            StartAppWrapper.loadAd(StartAppWrapper.AdMode.REWARDED_VIDEO);
        }
    }

    public static void ShowSimpleAd() {
        if (isAndroid) {
            StartAppWrapper.showAd();
            StartAppWrapper.loadAd(StartAppWrapper.AdMode.FULLPAGE);
        }
    }
}
