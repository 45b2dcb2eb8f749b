/*
 * Stage info panel on the level-select screen, shown and hidden through the Animator bool "Show".
 * Start restores time and may open the rate panel. Back and Escape close an open panel first, and
 * Back leaves for the main menu only when the panel is already closed. A press that hits no 2D
 * collider closes the panel. PlayGame closes it and fades to the scene named by magazineSceneName.
 * The leaderboard button picks a board from the level and stage that the stage buttons stored in
 * PreLoadSceneController.
 */
using UnityEngine;
using UnityEngine.UI;

public class choose_level_menu : MonoBehaviour
{
    /// <summary>
    /// Converts the mouse position to a world point for the tap-outside test in Update.
    /// </summary>
    public Camera cam;
    public Text nameLevel;

    public FadeController fade;
    public PanelRateController ratePanel;

    /// <summary>
    /// Skips one Update after Show, so the press that opened the panel is not taken as a tap
    /// outside it.
    /// </summary>
    bool firstTouch = true;

	void Start () {
        // Restores normal time on entering this screen.
        camera_controller.SetTimeScale(1);
        // The rate panel opens only for a signed-in user who has not seen it and whose saved
        // unlock level is past level 0.
        if(Social.localUser.authenticated && 
            !PrefManager.HasPref(PrefManager.IsShowRate) && 
            PrefManager.HasPref(PrefManager.UnlockLevel) &&
            PrefManager.GetIntPref(PrefManager.UnlockLevel)>0)
        {
            ratePanel.gameObject.SetActive(true);
        }
	}

    /// <summary>
    /// Only clears the Animator bool; the actual hiding is done by the animation.
    /// </summary>
    public void Close()
    {
        GetComponent<Animator>().SetBool("Show", false);
    }

    public void BackButton()
    {
        // While the rate panel is open, Back is ignored entirely.
        if (!PanelRateController.RATEOPEN)
        {
            // The first Back hides an open panel. A later one, with FadeController.isClose
            // holding, switches to the main menu scene.
            if (GetComponent<Animator>().GetBool("Show") == true)
                GetComponent<Animator>().SetBool("Show", false);
            else
                if (FadeController.isClose)
                    StartCoroutine(fade.StartSwitch(SceneSwitcher.mainMenuSceneName));
        }
    }



    /// <summary>
    /// Called from a stage button's click, and re-arms firstTouch every time.
    /// </summary>
    public void Show()
    {
        GetComponent<Animator>().SetBool("Show", true);
        firstTouch = true;
    }

    public void ShowAchivements()
    {
        // Both social buttons do nothing unless the local user is signed in.
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    public void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            // The board id depends on PreLoadSceneController.idLevel and idStage. Levels 0 and 1
            // have boards for stages 0 and 1, and levels 2 to 7 for stages 0, 1 and 2. Any other
            // pair matches no case and shows nothing.
            switch (PreLoadSceneController.idLevel)
            {
                case 0:
                    {
                        // Level 0 has boards only for stages 0 and 1, so a stage 2 selection shows
                        // no board.
                        switch (PreLoadSceneController.idStage)
                        {
                            case 0:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L0_S0");
                                    break;
                                }
                            case 1:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L0_S1");
                                    break;
                                }
                        }
                        // Each level case ends with its own break after the inner stage switch,
                        // since C# does not allow falling into the next case.
                        break;
                    }
                case 1:
                    {
                        // Level 1 also has boards for stages 0 and 1 only.
                        switch (PreLoadSceneController.idStage)
                        {
                            case 0:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L1_S0");
                                    break;
                                }
                            case 1:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L1_S1");
                                    break;
                                }
                        }
                        break;
                    }
                case 2:
                    {
                        // From level 2 on, stages 0, 1 and 2 each have a board.
                        switch (PreLoadSceneController.idStage)
                        {
                            case 0:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L2_S0");
                                    break;
                                }
                            case 1:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L2_S1");
                                    break;
                                }
                            case 2:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L2_S2");
                                    break;
                                }
                        }
                        break;
                    }
                case 3:
                    {
                        switch (PreLoadSceneController.idStage)
                        {
                            case 0:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L3_S0");
                                    break;
                                }
                            case 1:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L3_S1");
                                    break;
                                }
                            case 2:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L3_S2");
                                    break;
                                }
                        }
                        break;
                    }
                case 4:
                    {
                        switch (PreLoadSceneController.idStage)
                        {
                            case 0:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L4_S0");
                                    break;
                                }
                            case 1:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L4_S1");
                                    break;
                                }
                            case 2:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L4_S2");
                                    break;
                                }
                        }
                        break;
                    }
                case 5:
                    {
                        switch (PreLoadSceneController.idStage)
                        {
                            case 0:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L5_S0");
                                    break;
                                }
                            case 1:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L5_S1");
                                    break;
                                }
                            case 2:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L5_S2");
                                    break;
                                }
                        }
                        break;
                    }
                case 6:
                    {
                        switch (PreLoadSceneController.idStage)
                        {
                            case 0:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L6_S0");
                                    break;
                                }
                            case 1:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L6_S1");
                                    break;
                                }
                            case 2:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L6_S2");
                                    break;
                                }
                        }
                        break;
                    }
                // This is the highest level with boards, so idLevel 8 or above reaches no case.
                case 7:
                    {
                        switch (PreLoadSceneController.idStage)
                        {
                            case 0:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L7_S0");
                                    break;
                                }
                            case 1:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L7_S1");
                                    break;
                                }
                            case 2:
                                {
                                    GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID_L7_S2");
                                    break;
                                }
                        }
                        break;
                    }
            }
        }
    }


    /// <summary>
    /// After the skipped frame, a press is tested with a zero-length 2D ray at the clicked world
    /// point. A miss closes the panel, so the panel and stage buttons need colliders to survive
    /// being tapped.
    /// </summary>
    void Update()
    {
        if (firstTouch)
        {
            firstTouch = false;
        }
        else if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

            if (hit.collider == null)
            {
                Close();
            }
        }

        // Escape only closes: it needs the panel shown, no rate panel open and
        // FadeController.isClose holding. Leaving the scene is left to BackButton.
        if (Input.GetKeyDown(KeyCode.Escape) && 
            !PanelRateController.RATEOPEN && FadeController.isClose &&
            GetComponent<Animator>().GetBool("Show"))
        {
            Close();
        }

    }

   

    /// <summary>
    /// Uses the same FadeController.isClose guard as BackButton and Escape, and closes the panel
    /// before the scene fade starts.
    /// </summary>
    public void PlayGame()
    {
        if (FadeController.isClose)
        {
            Close();
            LoadGame();
        }
    }

    /// <summary>
    /// The stage to load was already stored in PreLoadSceneController by the stage button's click.
    /// </summary>
    void LoadGame()
    {
        StartCoroutine(fade.StartSwitch(SceneSwitcher.magazineSceneName));
    }
}
