/*
 * One stage button on the level-select screen. Unlock opens it and shows its saved star. A click
 * on an unlocked button fills the info menu, stores the stage as the one to load, loads its
 * records, and marks it as the only chosen stage in its level.
 */
using UnityEngine;
using UnityEngine.UI;

public class choose_level_button : MonoBehaviour {
    public GameObject infoLevelMenu;

    public int idStage = 0;
    public bool isUnlock = false;

    public GameObject lockImage;
    public GameObject callImage;

    public GameObject stars;
    public GameObject isChoose;

    public Text nameLevel;
    public Text myName;

    public RecordsMenuController recordsMenu;

    public void Unlock()
    {
        isUnlock = true;
        SetStars();
        lockImage.SetActive(false);
    }

    void SetStars()
    {
        // The star child index is 2 minus the stored difficulty, so difficulty 0 lights child 2
        // and difficulty 2 lights child 0. The star's fill is lives out of 20; for example, 15
        // lives gives 0.75.
        if (PrefManager.HasPref(PrefManager.LevelStageScore, GetComponentInParent<ChooseLevelMainButton>().idLevel, idStage))
        {
            int difficulty = 2 - PrefManager.GetIntPref(PrefManager.LevelStageDiff, GetComponentInParent<ChooseLevelMainButton>().idLevel, idStage);
            int lifes = PrefManager.GetIntPref(PrefManager.LevelStageLifes, GetComponentInParent<ChooseLevelMainButton>().idLevel, idStage);
            stars.transform.GetChild(difficulty).gameObject.SetActive(true);
            stars.transform.GetChild(difficulty).GetComponent<Image>().fillAmount = lifes / 20f;
        }

    }

    public void ActivateCallImage()
    {
        callImage.SetActive(true);
    }

    void SetLevelName()
    {
        nameLevel.text = myName.GetComponent<Text>().text;
        nameLevel.font = myName.GetComponent<Text>().font;
    }

    /// <summary>
    /// Clears the chosen marker on every stage of the parent level, including this one, and then
    /// sets it again here.
    /// </summary>
    void Choose()
    {
        ChooseLevelMainButton level_button = transform.parent.GetComponent<ChooseLevelMainButton>();
        for (int i = 0; i < level_button.stage.Count; i++)
        {
            level_button.stage[i].isChoose.SetActive(false);
        }
        isChoose.SetActive(true);
    }


    /// <summary>
    /// Locked buttons ignore clicks. Unity raises OnMouseDown only through a collider on this
    /// object.
    /// </summary>
    void OnMouseDown()
    {
        if (isUnlock)
        {
            SetLevelName();
            infoLevelMenu.GetComponent<choose_level_menu>().Show();
            PreLoadSceneController.idStage = idStage;
            isChoose.SetActive(true);
            recordsMenu.SetValue(GetComponentInParent<ChooseLevelMainButton>().idLevel, idStage);
            Choose();
        }
    }
}
