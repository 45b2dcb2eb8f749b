/*
 * In-game button that spends one stored damage or speed bonus charge. The count comes from prefs,
 * and each use is saved back at once through SubMagazineAbilityBonuses.SaveChanges. WaitReloading
 * turns the bonus on for every active tower, fills reloadImage over timeReloading seconds and then
 * turns it off, so the bonus lasts as long as the reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SpecialBonusButton : MonoBehaviour {

	public Image reloadImage;
	public float timeReloading;
	public tower_controller.Bonuses bonus;
	public Text numBonusText;
	int numBonus;
	public GameObject textBonusObject;

	/// <summary>
	/// False while a bonus is running, which blocks further clicks until WaitReloading ends.
	/// </summary>
	bool isReload = true;
	// Use this for initialization
	void Start ()
	{
		numBonus = 0;
		// Any other bonus type keeps zero charges, so its button never fires.
		switch (bonus)
		{
		case tower_controller.Bonuses.Damage:
			numBonus = PrefManager.GetIntPref (PrefManager.BonusDamage);
			break;
		case tower_controller.Bonuses.Speed:
			numBonus = PrefManager.GetIntPref (PrefManager.BonusAS);
			break;
		}
		SetTextNumBonus ();
	}
	
	void OnMouseDown () {
		if (isReload && Time.timeScale != 0 && numBonus > 0 && !WinGameMenu.IsShow) {
			GPSManager.UnlockBonusBtnAchivements ();
			numBonus--;
			SetTextNumBonus ();
			SubMagazineAbilityBonuses.SaveChanges(bonus, numBonus);
			StartCoroutine (WaitReloading ());
		}
	}

	void SetTextNumBonus()
	{
		numBonusText.text = numBonus.ToString ();
	}

	IEnumerator WaitReloading()
	{
		isReload = false;
		reloadImage.fillAmount = 0;
		float time = 0;
		ActivateBonus ();
		// The fill runs from 0 to 1; with timeReloading 10, the image is half filled after five
		// seconds.
		while (time < timeReloading) {
			yield return new WaitForEndOfFrame ();
			time += Time.deltaTime;
			reloadImage.fillAmount = time / timeReloading;
		}
		DeActivateBonus ();
		isReload = true;
	}

	void ActivateBonus()
	{
			textBonusObject.SetActive (true);
			// Towers sit three levels below level_factory.towers; only active objects at that
			// depth get the bonus, and each must carry tower_controller.
			for (int i = 0; i < level_factory.towers.childCount; ++i) {
				for (int j = 0; j < level_factory.towers.GetChild (i).childCount; ++j) {
					for (int z = 0; z < level_factory.towers.GetChild (i).GetChild (j).childCount; ++z) {
						if (level_factory.towers.GetChild (i).GetChild (j).GetChild (z).gameObject.activeSelf)
							level_factory.towers.GetChild (i).GetChild (j).GetChild (z).GetComponent<tower_controller> ().ActivateBonus (bonus);
					}
				}
			}
	}

	void DeActivateBonus()
	{
		for (int i = 0; i < level_factory.towers.childCount; ++i) {
			for (int j = 0; j < level_factory.towers.GetChild (i).childCount; ++j) {
				for (int z = 0; z < level_factory.towers.GetChild (i).GetChild (j).childCount; ++z) {
					if (level_factory.towers.GetChild (i).GetChild (j).GetChild (z).gameObject.activeSelf)
						level_factory.towers.GetChild (i).GetChild (j).GetChild (z).GetComponent<tower_controller> ().DeActivateBonus (bonus);
				}
			}
		}
	}
}
