using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

public class GPSManager : MonoBehaviour {
      
    private static Action<bool> success_1 = (bool success) => {

            };

    private static Action<bool> success_2 = (bool success) => {

    };

    private static Action<bool> success_3 = (bool success) => {

    };

    private static Action<bool> success_4 = (bool success) => {

    };

    private static Action<bool> success_5 = (bool success) => {

    };

    private static Action<bool> success_6 = (bool success) => {

    };

    private static Action<bool> success_7 = (bool success) => {

    };

    private static Action<bool> success_8 = (bool success) => {

    };

    private static Action<bool> success_9 = (bool success) => {

    };

    private static Action<bool> success_10 = (bool success) => {

    };
    private static Action<bool> success_11 = (bool success) => {

    };
    private static Action<bool> success_12 = (bool success) => {

    };
    private static Action<bool> success_13 = (bool success) => {

    };
    private static Action<bool> success_14 = (bool success) => {

    };
    private static Action<bool> success_15 = (bool success) => {

    };
    private static Action<bool> success_16 = (bool success) => {

    };
    private static Action<bool> success_17 = (bool success) => {

    };

    private static Action<bool> success_19 = (bool success) => {

    };

    private static Action<bool> success_20 = (bool success) => {

    };

    private static Action<bool> success_21 = (bool success) => {

    };

    private static Action<bool> success_22 = (bool success) => {

    };

    private static Action<bool> success_23 = (bool success) => {

    };

    private static Action<bool> success_24 = (bool success) => {

    };

    private static Action<bool> success_26 = (bool success) => {

    };

    private static Action<bool> success_28 = (bool success) => {

    };

    private static Action<bool> success_29 = (bool success) => {

    };

    private static Action<bool> success_30 = (bool success) => {

    };

    private static Action<bool> success_31 = (bool success) => {

    };

    private static Action<bool> success_32 = (bool success) => {

    };

    private static Action<bool> success_33 = (bool success) => {

    };

    private static Action<bool> success_34 = (bool success) => {

    };

    private static Action<bool> success_35 = (bool success) => {

    };

    private static Action<bool> success_36 = (bool success) => {

    };


    private static Action<bool> success_37 = (bool success) => {

    };

    private static Action<bool> success_38 = (bool success) => {

    };

    private static Action<bool> success_39 = (bool success) => {

    };

    private static Action<bool> success_40 = (bool success) => {

    };

    private static Action<bool> success_41 = (bool success) => {

    };
    private static Action<bool> success_43 = (bool success) => {

    };
    private static Action<bool> success_44 = (bool success) => {

    };
    private static Action<bool> success_45 = (bool success) => {

    };

    public static void MagazineMaxBonus() {
        if (Social.localUser.authenticated) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_MAGAZINE_MAX_BONUS", 100, success_43);
        }
    }
    public static void UnlockUnrealLevelDifficulty() {
        if (Social.localUser.authenticated) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_UNLOCK_UNREAL_DIFFICULTY", 100, success_44);
        }
    }
    public static void ReportToAdWatchNumTable(int num) {
        if (Social.localUser.authenticated) {
            Social.ReportScore(num, "YOUR_LEADERBOARD_ID_AD_WATCH", success_39);
        }
    }
    public static void ReportToRewardTable(int days) {
        if (Social.localUser.authenticated) {
            Social.ReportScore(days, "YOUR_LEADERBOARD_ID_REWARD_DAYS", success_11);
        }
    }

    public static void ReportToTotalMoneyTable(int money) {
        if (Social.localUser.authenticated) {
            Social.ReportScore(money, "YOUR_LEADERBOARD_ID_TOTAL_MONEY", success_12);
        }
    }

    public static void ReportToVisitTable() {
        if (!PrefManager.HasPref(PrefManager.NumSessions))
            PrefManager.SetPref(PrefManager.NumSessions, 0);
        int num = PrefManager.GetIntPref(PrefManager.NumSessions) + 1;
        PrefManager.SetPref(PrefManager.NumSessions, num);
        if (Social.localUser.authenticated) {
            Social.ReportScore(num, "YOUR_LEADERBOARD_ID_VISITS", success_13);
        }
    }

    public static void TowerMagazine(int id) {
        if (Social.localUser.authenticated) {
            switch (id) {
                case 0:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_TOWER_MAGAZINE_0", 100, success_19);
                    break;
                case 1:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_TOWER_MAGAZINE_1", 100, success_20);
                    break;
                case 2:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_TOWER_MAGAZINE_2", 100, success_21);
                    break;
            }
        }
    }

    public static void UnlockAchivements() {
        if (Social.localUser.authenticated) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_COMPLETE", 100, success_26);
            if (GameParametrs.DIFFICULT == -1) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_DIFFICULTY_UNREAL", 100, success_14);
            }
            if (GameParametrs.DIFFICULT == 0) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_DIFFICULTY_0", 100, success_28);
            }
            if (GameParametrs.DIFFICULT == 1) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_DIFFICULTY_1", 100, success_29);
            }
            if (GameParametrs.DIFFICULT == 2) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_DIFFICULTY_2", 100, success_30);
            }
            if (PreLoadSceneController.idLevel == 0 && PreLoadSceneController.idStage == 1) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_0_STAGE_1", 100, success_22);
            }
            if (PreLoadSceneController.idLevel == 4 && PreLoadSceneController.idStage == 2) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_4_STAGE_2", 100, success_23);
            }
            if (PreLoadSceneController.idLevel == 6 && PreLoadSceneController.idStage == 2) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_6_STAGE_2", 100, success_24);
            }
            if (PreLoadSceneController.idLevel == 6 && PreLoadSceneController.idStage == 2 && GameParametrs.DIFFICULT == -1) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_6_STAGE_2_UNREAL", 100, success_45);
            }
        }
    }
    public static void UnlockBonusBtnAchivements() {
        if (Social.localUser.authenticated) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_BONUS_BUTTON", 100, success_38);
        }
    }
    public static void ReportScores() {
        if (Social.localUser.authenticated) {
            switch (PreLoadSceneController.idLevel) {
                case 0:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                        Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_0_STAGE_0", success_1);
                        break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_0_STAGE_1", success_2);
                            break;
                    }
                    break;
                case 1:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_1_STAGE_0", success_3);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_1_STAGE_1", success_4);
                            break;
                    }
                    break;
                case 2:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_2_STAGE_0", success_5);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_2_STAGE_1", success_6);
                            break;
                        case 2:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_2_STAGE_2", success_7);
                            break;
                    }
                    break;
                case 3:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_3_STAGE_0", success_8);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_3_STAGE_1", success_9);
                            break;
                        case 2:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_3_STAGE_2", success_10);
                            break;
                    }
                    break;
                case 4:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_4_STAGE_0", success_31);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_4_STAGE_1", success_32);
                            break;
                        case 2:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_4_STAGE_2", success_33);
                            break;
                    }
                    break;
                case 5:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_5_STAGE_0", success_34);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_5_STAGE_1", success_35);
                            break;
                        case 2:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_5_STAGE_2", success_36);
                            break;
                    }
                    break;
                case 6:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_6_STAGE_0", success_37);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_6_STAGE_1", success_40);
                            break;
                        case 2:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_6_STAGE_2", success_41);
                            break;
                    }
                    break;
                case 7:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_7_STAGE_0", success_15);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_7_STAGE_1", success_16);
                            break;
                        case 2:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_7_STAGE_2", success_17);
                            break;
                    }
                    break;
            }
        }
    }
}
