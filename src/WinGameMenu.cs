/*
 * Win screen. Win shows the panel and disables the in-game control buttons. It then computes and
 * stores the money reward and the stage score, records every active tower for the stage, reports
 * scores and achievements and, for a signed-in user, writes save data online. SaveGameProgress
 * checks whether a score already exists for this level and stage before it writes one, and that
 * check decides both the halved reward and whether the unlock pointer moves. The player leaves
 * through CallChooseMenu, either directly or after PromoBonus tries a video ad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class WinGameMenu : MonoBehaviour
{
    public Button gameMenu;
    public Button play;
    public Button stop;
    public Button acsel_on;
    public Button acsel_off;
    public Button start;
    public Text scoreText;
    public Text moneyText;

    public FadeController fade;
    public static bool IsShow = false;

    /// <summary>
    /// Static, so the reward of the last win can be read without a reference to this panel.
    /// </summary>
    public static int earnMoney; 

    public void Win()
    {
        gameObject.SetActive(true);
        IsShow = true;

        camera_controller.SetTimeScale(1);
        gameMenu.enabled = false;
        play.enabled = false;
        stop.enabled = false;
        acsel_on.enabled = false;
        acsel_off.enabled = false;
        start.enabled = false;

        SaveGameProgress();
        SaveProgressStage();
        GPSManager.ReportScores();
        GPSManager.UnlockAchivements();

        if (Social.localUser.authenticated)
        {
            SaveOnlineController.WriteData(false);
        }
    }

    public void PromoBonus()
    {
        // Without a connection the ad is skipped, and the choose menu is requested in either case.
        if (LoadGame.isInternetConnect)
            StartAPPAdShow.ShowVideoAd(2);

            CallChooseMenu();
    }


    void SaveGameProgress()
    {
        int coef = 10;

        // Base reward is 10 per remaining life times (3 - DIFFICULT); for example, 5 lives at
        // difficulty 1 gives 10*5*2 = 100.
        earnMoney = coef * interface_controller.life * (3 - GameParametrs.DIFFICULT);

        // Adds the PlayerBonus percent (default 2) and rounds to nearest: 100 becomes (int)(102 +
        // 0.5) = 102.
        earnMoney = (int)((earnMoney * (1 + PrefManager.GetIntPref(PrefManager.PlayerBonus, 2)/100f)) + 0.5f);
        

        // The optional RewardBonusMoney percent is applied on top in the same rounded way.
        if (PrefManager.HasPref(PrefManager.RewardBonusMoney))
            earnMoney = (int)((earnMoney * (1f + PrefManager.GetIntPref(PrefManager.RewardBonusMoney) / 100f)) + 0.5f);
     
        // Replaying an already scored stage halves the reward and leaves the unlock pointer alone.
        // A first clear moves UnlockLevel/UnlockStage to this stage, which LevelsSignLoader then
        // treats as completed.
        if (PrefManager.HasPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage))
        {
            earnMoney /= 2;
        }
        else
        {
            PrefManager.SetPref(PrefManager.UnlockLevel, PreLoadSceneController.idLevel);
            PrefManager.SetPref(PrefManager.UnlockStage, PreLoadSceneController.idStage);
        }


        PrefManager.SetPref(PrefManager.MagazineMoney, PrefManager.GetIntPref(PrefManager.MagazineMoney) + earnMoney);
        PrefManager.SetPref(PrefManager.TotalMoney, PrefManager.GetIntPref(PrefManager.TotalMoney) + earnMoney);
        // Score is (2*totalMoney - spendMoney) * lives * 10*(4 - DIFFICULT); for example, 300
        // earned, 100 spent, 5 lives and difficulty 1 gives 500*5*30 = 75000.
        int score = (2 * interface_controller.totalMoney - interface_controller.spendMoney) * interface_controller.life * (10 * (4 - GameParametrs.DIFFICULT));
       
        // The stored best is replaced only by a strictly higher score. Lives and difficulty are
        // saved with it, and choose_level_button uses them to pick and fill the star.
        if (PrefManager.HasPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage))
        {
            if (score > PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage))
            {
                PrefManager.SetPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage, score);
                PrefManager.SetPref(PrefManager.LevelStageLifes, PreLoadSceneController.idLevel, PreLoadSceneController.idStage, interface_controller.life);
                PrefManager.SetPref(PrefManager.LevelStageDiff, PreLoadSceneController.idLevel, PreLoadSceneController.idStage, GameParametrs.DIFFICULT);
            }
        }
        else
        {
            PrefManager.SetPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage, score);
            PrefManager.SetPref(PrefManager.LevelStageLifes, PreLoadSceneController.idLevel, PreLoadSceneController.idStage, interface_controller.life);
            PrefManager.SetPref(PrefManager.LevelStageDiff, PreLoadSceneController.idLevel, PreLoadSceneController.idStage, GameParametrs.DIFFICULT);
        }
        scoreText.text = score.ToString();
        moneyText.text = earnMoney.ToString();
    }


    void SaveProgressStage()
    {
        int num = 0;
        // Walks towers nested three levels deep and numbers only the active ones from 0, so saved
        // indices have no gaps. The final count is stored per level and stage.
        for (int i = 0; i < level_factory.towers.childCount; i++)
        {
            for (int j = 0; j < level_factory.towers.GetChild(i).childCount; j++)
            {
                for (int k = 0; k < level_factory.towers.GetChild(i).GetChild(j).childCount; k++)
                {
                    if (level_factory.towers.GetChild(i).GetChild(j).GetChild(k).gameObject.activeSelf)
                    {
                        level_factory.towers.GetChild(i).GetChild(j).GetChild(k).GetComponent<tower_controller>().SaveInStage(num);
                        num++;
                    }
                }
            }
        }
        PrefManager.SetPref(PrefManager.TowerNumAfterStage, PreLoadSceneController.idLevel, PreLoadSceneController.idStage, num);
    }

    public void CallChooseMenu()
    {
        if (FadeController.isClose)
        {
            camera_controller.SetTimeScale(1);
            StartCoroutine(fade.StartSwitch(SceneSwitcher.chooseSceneName));
        }
    }

    IEnumerator LoadChooseMenu()
    {
        if (FadeController.isClose)
        {
            camera_controller.SetTimeScale(1);
            yield return new WaitForSeconds(4);
            StartCoroutine(fade.StartSwitch(SceneSwitcher.chooseSceneName));
        }
    }
}
