/*
 * Sends the game's progress to the platform's social service through Unity's Social API.
 * Achievements are unlocked with ReportProgress at 100, which marks them complete, and integer
 * values go to leaderboards through ReportScore. Every method first checks
 * Social.localUser.authenticated and skips the report when the player is not signed in. Level and
 * stage come from the static PreLoadSceneController.idLevel and idStage, and difficulty from
 * GameParametrs.DIFFICULT, so callers must set these before UnlockAchivements or ReportScores.
 * Counters and scores are read from and written to PrefManager, and each report passes one of the
 * static callbacks declared below.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;

public class GPSManager : MonoBehaviour {
      
    /// <summary>
    /// Completion callbacks handed to ReportProgress and ReportScore, one per achievement or
    /// leaderboard. Their bodies are empty, so the success flag is ignored and a failed report is
    /// neither retried nor logged. To react to a result, put code in the matching lambda.
    /// </summary>
    private static Action<bool> level0Stage0Reported = (bool success) => {

            };

    private static Action<bool> level0Stage1Reported = (bool success) => {

    };

    private static Action<bool> level1Stage0Reported = (bool success) => {

    };

    private static Action<bool> level1Stage1Reported = (bool success) => {

    };

    private static Action<bool> level2Stage0Reported = (bool success) => {

    };

    private static Action<bool> level2Stage1Reported = (bool success) => {

    };

    private static Action<bool> level2Stage2Reported = (bool success) => {

    };

    private static Action<bool> level3Stage0Reported = (bool success) => {

    };

    private static Action<bool> level3Stage1Reported = (bool success) => {

    };

    private static Action<bool> level3Stage2Reported = (bool success) => {

    };
    private static Action<bool> rewardDaysReported = (bool success) => {

    };
    private static Action<bool> totalMoneyReported = (bool success) => {

    };
    private static Action<bool> visitsReported = (bool success) => {

    };
    /// <summary>
    /// Passed by UnlockAchivements when the finished difficulty is -1. unrealDifficultyUnlocked
    /// further down belongs to the separate UnlockUnrealLevelDifficulty report, so the two are not
    /// interchangeable.
    /// </summary>
    private static Action<bool> difficultyUnrealUnlocked = (bool success) => {

    };
    private static Action<bool> level7Stage0Reported = (bool success) => {

    };
    private static Action<bool> level7Stage1Reported = (bool success) => {

    };
    private static Action<bool> level7Stage2Reported = (bool success) => {

    };

    private static Action<bool> towerMagazine0Unlocked = (bool success) => {

    };

    private static Action<bool> towerMagazine1Unlocked = (bool success) => {

    };

    private static Action<bool> towerMagazine2Unlocked = (bool success) => {

    };

    /// <summary>
    /// UnlockAchivements uses these level/stage callbacks for achievements. They are distinct from
    /// the levelNStageMReported callbacks of the same pair, which ReportScores passes for
    /// leaderboards.
    /// </summary>
    private static Action<bool> level0Stage1Unlocked = (bool success) => {

    };

    private static Action<bool> level4Stage2Unlocked = (bool success) => {

    };

    private static Action<bool> level6Stage2Unlocked = (bool success) => {

    };

    private static Action<bool> levelCompleteUnlocked = (bool success) => {

    };

    private static Action<bool> difficulty0Unlocked = (bool success) => {

    };

    private static Action<bool> difficulty1Unlocked = (bool success) => {

    };

    private static Action<bool> difficulty2Unlocked = (bool success) => {

    };

    private static Action<bool> level4Stage0Reported = (bool success) => {

    };

    private static Action<bool> level4Stage1Reported = (bool success) => {

    };

    private static Action<bool> level4Stage2Reported = (bool success) => {

    };

    private static Action<bool> level5Stage0Reported = (bool success) => {

    };

    private static Action<bool> level5Stage1Reported = (bool success) => {

    };

    private static Action<bool> level5Stage2Reported = (bool success) => {

    };


    private static Action<bool> level6Stage0Reported = (bool success) => {

    };

    private static Action<bool> bonusButtonUnlocked = (bool success) => {

    };

    private static Action<bool> adWatchReported = (bool success) => {

    };

    private static Action<bool> level6Stage1Reported = (bool success) => {

    };

    private static Action<bool> level6Stage2Reported = (bool success) => {

    };
    private static Action<bool> magazineMaxBonusUnlocked = (bool success) => {

    };
    private static Action<bool> unrealDifficultyUnlocked = (bool success) => {

    };
    /// <summary>
    /// Fires alongside level6Stage2Unlocked, because UnlockAchivements sends both reports when
    /// level 6 stage 2 is finished at difficulty -1.
    /// </summary>
    private static Action<bool> level6Stage2UnrealUnlocked = (bool success) => {

    };

    /// <summary>
    /// Reports full progress in a single call, so there is no partial progress to track between
    /// calls.
    /// </summary>
    public static void MagazineMaxBonus() {
        if (Social.localUser.authenticated) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_MAGAZINE_MAX_BONUS", 100, magazineMaxBonusUnlocked);
        }
    }
    public static void UnlockUnrealLevelDifficulty() {
        if (Social.localUser.authenticated) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_UNLOCK_UNREAL_DIFFICULTY", 100, unrealDifficultyUnlocked);
        }
    }
    /// <summary>
    /// VideoListenerImplementation calls this after each completed video with the NumWatchAD total
    /// from PrefManager. num is therefore a cumulative count, not an increment.
    /// </summary>
    public static void ReportToAdWatchNumTable(int num) {
        if (Social.localUser.authenticated) {
            Social.ReportScore(num, "YOUR_LEADERBOARD_ID_AD_WATCH", adWatchReported);
        }
    }
    /// <summary>
    /// Posts days as given; ReportScore takes a long, so the int widens without loss.
    /// </summary>
    public static void ReportToRewardTable(int days) {
        if (Social.localUser.authenticated) {
            Social.ReportScore(days, "YOUR_LEADERBOARD_ID_REWARD_DAYS", rewardDaysReported);
        }
    }

    public static void ReportToTotalMoneyTable(int money) {
        if (Social.localUser.authenticated) {
            Social.ReportScore(money, "YOUR_LEADERBOARD_ID_TOTAL_MONEY", totalMoneyReported);
        }
    }

    /// <summary>
    /// Adds exactly one to NumSessions and posts the new total to the visits leaderboard. The
    /// counter is updated before the sign-in check, so sessions still count while signed out, and
    /// the next signed-in call posts the full total.
    /// </summary>
    public static void ReportToVisitTable() {
        // Seeds a missing counter with 0 so the read below starts from a defined value. On first
        // run there is no pref, so 0 is set, num becomes 1, and 1 is stored and posted.
        if (!PrefManager.HasPref(PrefManager.NumSessions))
            PrefManager.SetPref(PrefManager.NumSessions, 0);
        int num = PrefManager.GetIntPref(PrefManager.NumSessions) + 1;
        PrefManager.SetPref(PrefManager.NumSessions, num);
        if (Social.localUser.authenticated) {
            Social.ReportScore(num, "YOUR_LEADERBOARD_ID_VISITS", visitsReported);
        }
    }

    /// <summary>
    /// Unlocks one of three magazine achievements by index; only 0, 1 and 2 are mapped, and any
    /// other id reports nothing.
    /// </summary>
    public static void TowerMagazine(int id) {
        if (Social.localUser.authenticated) {
            switch (id) {
                case 0:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_TOWER_MAGAZINE_0", 100, towerMagazine0Unlocked);
                    break;
                case 1:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_TOWER_MAGAZINE_1", 100, towerMagazine1Unlocked);
                    break;
                case 2:
                    Social.ReportProgress("YOUR_ACHIEVEMENT_ID_TOWER_MAGAZINE_2", 100, towerMagazine2Unlocked);
                    break;
            }
        }
    }

    /// <summary>
    /// Reports achievements for a just-finished level. The level-complete achievement is sent on
    /// every signed-in call, and the rest depend on the difficulty and the level/stage pair.
    /// Example: idLevel 6, idStage 2 and DIFFICULT -1 send level complete, difficulty -1, level 6
    /// stage 2 and the level 6 stage 2 difficulty -1 achievement, four reports in all.
    /// </summary>
    public static void UnlockAchivements() {
        if (Social.localUser.authenticated) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_COMPLETE", 100, levelCompleteUnlocked);
            // Difficulties -1, 0, 1 and 2 each have their own achievement, and at most one of them
            // matches; any other value adds none.
            if (GameParametrs.DIFFICULT == -1) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_DIFFICULTY_UNREAL", 100, difficultyUnrealUnlocked);
            }
            if (GameParametrs.DIFFICULT == 0) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_DIFFICULTY_0", 100, difficulty0Unlocked);
            }
            if (GameParametrs.DIFFICULT == 1) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_DIFFICULTY_1", 100, difficulty1Unlocked);
            }
            if (GameParametrs.DIFFICULT == 2) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_DIFFICULTY_2", 100, difficulty2Unlocked);
            }
            // Only three level/stage pairs carry achievements: 0/1, 4/2 and 6/2. Every other pair
            // gets just the level-complete and difficulty reports.
            if (PreLoadSceneController.idLevel == 0 && PreLoadSceneController.idStage == 1) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_0_STAGE_1", 100, level0Stage1Unlocked);
            }
            if (PreLoadSceneController.idLevel == 4 && PreLoadSceneController.idStage == 2) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_4_STAGE_2", 100, level4Stage2Unlocked);
            }
            if (PreLoadSceneController.idLevel == 6 && PreLoadSceneController.idStage == 2) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_6_STAGE_2", 100, level6Stage2Unlocked);
            }
            // Repeats the 6/2 test with a difficulty condition, so this report is sent in addition
            // to the one above, never instead of it.
            if (PreLoadSceneController.idLevel == 6 && PreLoadSceneController.idStage == 2 && GameParametrs.DIFFICULT == -1) {
                Social.ReportProgress("YOUR_ACHIEVEMENT_ID_LEVEL_6_STAGE_2_UNREAL", 100, level6Stage2UnrealUnlocked);
            }
        }
    }
    /// <summary>
    /// Unlocks the bonus-button achievement with no condition beyond sign-in.
    /// </summary>
    public static void UnlockBonusBtnAchivements() {
        if (Social.localUser.authenticated) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_BONUS_BUTTON", 100, bonusButtonUnlocked);
        }
    }
    /// <summary>
    /// Posts the stored score for the current level and stage to that pair's own leaderboard. The
    /// score is not passed in; it is read from PrefManager under LevelStageScore with idLevel and
    /// idStage as keys, so the score must be saved before this runs. Levels 0 and 1 map stages 0 to
    /// 1, and levels 2 to 7 map stages 0 to 2. Any other level or stage falls through every switch
    /// and posts nothing.
    /// </summary>
    public static void ReportScores() {
        if (Social.localUser.authenticated) {
            // Example: idLevel 3 with idStage 1 reads the pref for (3, 1) and posts it with
            // level3Stage1Reported. idLevel 1 with idStage 2 matches no inner case, so nothing is
            // sent.
            switch (PreLoadSceneController.idLevel) {
                case 0:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                        // Every case uses the same GetIntPref lookup and differs only in
                        // leaderboard ID and callback. Adding a level therefore means adding both
                        // a case here and a callback field above.
                        Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_0_STAGE_0", level0Stage0Reported);
                        break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_0_STAGE_1", level0Stage1Reported);
                            break;
                    }
                    break;
                case 1:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_1_STAGE_0", level1Stage0Reported);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_1_STAGE_1", level1Stage1Reported);
                            break;
                    }
                    break;
                case 2:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_2_STAGE_0", level2Stage0Reported);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_2_STAGE_1", level2Stage1Reported);
                            break;
                        case 2:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_2_STAGE_2", level2Stage2Reported);
                            break;
                    }
                    break;
                case 3:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_3_STAGE_0", level3Stage0Reported);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_3_STAGE_1", level3Stage1Reported);
                            break;
                        case 2:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_3_STAGE_2", level3Stage2Reported);
                            break;
                    }
                    break;
                case 4:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_4_STAGE_0", level4Stage0Reported);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_4_STAGE_1", level4Stage1Reported);
                            break;
                        case 2:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_4_STAGE_2", level4Stage2Reported);
                            break;
                    }
                    break;
                case 5:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_5_STAGE_0", level5Stage0Reported);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_5_STAGE_1", level5Stage1Reported);
                            break;
                        case 2:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_5_STAGE_2", level5Stage2Reported);
                            break;
                    }
                    break;
                case 6:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_6_STAGE_0", level6Stage0Reported);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_6_STAGE_1", level6Stage1Reported);
                            break;
                        case 2:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_6_STAGE_2", level6Stage2Reported);
                            break;
                    }
                    break;
                case 7:
                    switch (PreLoadSceneController.idStage) {
                        case 0:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_7_STAGE_0", level7Stage0Reported);
                            break;
                        case 1:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_7_STAGE_1", level7Stage1Reported);
                            break;
                        case 2:
                            Social.ReportScore(PrefManager.GetIntPref(PrefManager.LevelStageScore, PreLoadSceneController.idLevel, PreLoadSceneController.idStage), "YOUR_LEADERBOARD_ID_LEVEL_7_STAGE_2", level7Stage2Reported);
                            break;
                    }
                    break;
            }
        }
    }
}
