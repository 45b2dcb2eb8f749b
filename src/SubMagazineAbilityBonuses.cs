/*
 * Panel for buying ability bonus charges: it copies its localized title into the shared header,
 * stores damage and speed charge counts in prefs, and hands XML prices to its buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SubMagazineAbilityBonuses : MonoBehaviour {

	public List<SubMagazineBonusButton> bonusButton;

	public Text magazineName;
	public Text myName;

	void OnEnable()
	{
		myName.GetComponent<Localization> ().Init ();
		this.magazineName.text = this.myName.text;
		this.magazineName.font = this.myName.font;
	}

	public static void SaveChanges(tower_controller.Bonuses bonus, int num)
	{
		switch (bonus) {
		case tower_controller.Bonuses.Damage:
			PrefManager.SetPref (PrefManager.BonusDamage, num);
			break;
		case tower_controller.Bonuses.Speed:
			PrefManager.SetPref (PrefManager.BonusAS, num);
			break;
		}
	}

	/// <summary>
	/// Prices match buttons by index, so a list shorter than bonusButton throws when it is indexed.
	/// </summary>
	public void SetParametrs(List<int> parametrs)
	{
		for (int i = 0; i < this.bonusButton.Count; ++i) {
			bonusButton[i].SetParametrs(parametrs[i]);
		}
	}
}
