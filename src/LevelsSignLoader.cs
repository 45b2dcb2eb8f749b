/*
 * Restores the level-selection screen from saved progress. Start reads the last unlocked level and
 * stage from preferences. It fully unlocks every earlier level and unlocks the current level up to
 * that stage, then opens and marks the next stage or next level and scrolls to it. With no saved
 * progress, only the first level and its first stage open. Afterwards it checks the stars of the
 * first five levels and, once every stage shows star 1 or 2, grants the unreal difficulty a single
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsSignLoader : MonoBehaviour
{
    private int idLevel;
    private int idStage;

    public ScrollController scroll;
    public GameObject unrealUI;
	
	private void Start () {
        if (PrefManager.HasPref(PrefManager.UnlockLevel))
        {
            idLevel = PrefManager.GetIntPref(PrefManager.UnlockLevel);
            idStage = PrefManager.GetIntPref(PrefManager.UnlockStage);

            LoadProgress();
            UnlockNextStage();
        }
        else
        {
            LoadFirstLevel();
            scroll.SetFocus(transform.GetChild(0));
        }

        IsYouUnlockUnrealDif();
	}

    /// <summary>
    /// Star children 1 and 2 are the ones SetStars lights for stored difficulty 1 and 0. Any stage
    /// in the first five child levels showing neither of them ends the method early.
    /// </summary>
    private void IsYouUnlockUnrealDif()
    {
        for (int i = 0; i < 5; ++i)
        {
            ChooseLevelMainButton level = transform.GetChild(i).GetComponent<ChooseLevelMainButton>();
            for (int j = 0; j < level.stage.Count; ++j)
            {
                if (level.stage[j].stars.transform.GetChild(1).gameObject.activeSelf ||
                    level.stage[j].stars.transform.GetChild(2).gameObject.activeSelf)
                    continue;
                return;
            }
        }

        // Both flags must be unset, so the unlock panel and the achievement report happen only the
        // first time the condition holds.
        if (!PrefManager.HasPref(PrefManager.IsShowUnrealUnlock) && !PrefManager.HasPref(PrefManager.IsUnrealUnlock))
        {
            PrefManager.SetPref(PrefManager.IsShowUnrealUnlock, 1);
            PrefManager.SetPref(PrefManager.IsUnrealUnlock, 1);
            unrealUI.SetActive(true);
            GPSManager.UnlockUnrealLevelDifficulty();
        }
    }

    void LoadFirstLevel()
    {
        transform.GetChild(0).GetComponent<ChooseLevelMainButton>().Unlock();
        transform.GetChild(0).GetComponent<ChooseLevelMainButton>().UnlockStage(0);
        transform.GetChild(0).GetComponent<ChooseLevelMainButton>().stage[0].ActivateCallImage();
    }

    void LoadProgress()
    {
        for (int i = 0; i < idLevel; i++)
        {
            transform.GetChild(i).GetComponent<ChooseLevelMainButton>().Unlock();
            for (int j = 0; j < transform.GetChild(i).GetComponent<ChooseLevelMainButton>().stage.Count; j++)
            {
                transform.GetChild(i).GetComponent<ChooseLevelMainButton>().UnlockStage(j);
            }
            
        }

        transform.GetChild(idLevel).GetComponent<ChooseLevelMainButton>().Unlock();
        // The bound is inclusive because the stored stage is itself completed; for example,
        // idStage 1 opens stages 0 and 1.
        for (int i = 0; i <= idStage; i++)
        {
            transform.GetChild(idLevel).GetComponent<ChooseLevelMainButton>().UnlockStage(i);
        }
    }


    void UnlockNextStage()
    {
        // If the current level has a stage after idStage, that stage opens. Otherwise stage 0 of
        // the next level opens, if there is one. After the last stage of the last level nothing
        // new opens and the scroll focus is left unchanged.
        if(transform.GetChild(idLevel).GetComponent<ChooseLevelMainButton>().stage.Count>idStage+1)
        {
            transform.GetChild(idLevel).GetComponent<ChooseLevelMainButton>().UnlockStage(idStage + 1);
            transform.GetChild(idLevel).GetComponent<ChooseLevelMainButton>().stage[idStage + 1].ActivateCallImage();
            scroll.SetFocus(transform.GetChild(idLevel));
        }
        else if (transform.childCount > idLevel + 1)
        {
            transform.GetChild(idLevel + 1).GetComponent<ChooseLevelMainButton>().Unlock();
            transform.GetChild(idLevel + 1).GetComponent<ChooseLevelMainButton>().UnlockStage(0);
            transform.GetChild(idLevel + 1).GetComponent<ChooseLevelMainButton>().stage[0].ActivateCallImage();
            scroll.SetFocus(transform.GetChild(idLevel + 1));
        }
    }
}
