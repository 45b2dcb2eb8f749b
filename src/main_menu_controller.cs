/*
 * Main menu: on start it creates the total-money preference with 0 if missing, reports it to the
 * Google Play leaderboard and preloads a StartApp ad. Its buttons switch scenes through the fade
 * and set Animator booleans on the parent to show sub-menus. They also open the leaderboard UI
 * when the player is signed in and a store page when online.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

public class main_menu_controller : MonoBehaviour
{
    public FadeController fade;
    public GameObject reward;
    private void Start()
    {
        if (!PrefManager.HasPref(PrefManager.TotalMoney))
        {
            PrefManager.SetPref(PrefManager.TotalMoney, 0);
        }
        GPSManager.ReportToTotalMoneyTable(PrefManager.GetIntPref(PrefManager.TotalMoney));
        StartAPPAdShow.LoadSimpleAd();
    }

    public void continueGame()
    {
        // The scene switch starts only while FadeController.isClose is true; otherwise the press
        // is ignored.
        if (FadeController.isClose)
        {
            StartCoroutine(fade.StartSwitch(SceneSwitcher.chooseSceneName));
        }    
    }

    /*Костылики показа различных меню*/
    public void callSettingsMenu()
    {
        transform.parent.GetComponent<Animator>().SetBool("ShowSettings",true);
    }

    public void callCloudMenu()
    {
        transform.parent.GetComponent<Animator>().SetBool("ShowCloud",true);
    }

    public void callAuthorsMenu()
    {
        transform.parent.GetComponent<Animator>().SetBool("ShowAuthors",true);
    }
    public void ShowLeaderboardUI()
    {
        if (Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }

    //Кнопка Другие игры
    public void OtherGames()
    {
        if (LoadGame.isInternetConnect)
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
        }
    }
}
