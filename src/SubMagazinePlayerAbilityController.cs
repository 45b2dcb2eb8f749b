/*
 * Shop panel for permanent player upgrades. For each row the bought step count is saved in prefs,
 * the current bonus is increase times steps, and the price is rebuilt from the XML base price by
 * replaying every bought step. SetParametrs must run before IncreaseBonus, and bonusText,
 * pricesText and the parameter list are indexed in parallel.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class SubMagazinePlayerAbilityController : MonoBehaviour {

	List<MagazineBonusParametrs> parametrs;

	public List<Text> bonusText;
	public List<Text> pricesText;
	List<int> bonuses;
	List<int> bonusePrices;
	List<int> steps;
	public MagazineController magazine;

	public Text magazineName;
	public Text thisMagazineName;

	/// <summary>
	/// Price multiplier used from the fifth purchase on; each of the first four purchases doubles
	/// the price.
	/// </summary>
	float coefAfterFiveSteps = 1.2f;

	void OnEnable()
	{
		thisMagazineName.GetComponent<Localization>().Init ();
		this.magazineName.text = this.thisMagazineName.text;
		this.magazineName.font = this.thisMagazineName.font;
	}

	void LoadSteps ()
	{
		steps = new List<int> ();
		for (int i = 0; i < pricesText.Count; ++i) {
			if (PrefManager.HasPref (PrefManager.PlayerSteps, i))
				steps.Add (PrefManager.GetIntPref (PrefManager.PlayerSteps, i));
			else {
				steps.Add (0);
				PrefManager.SetPref (PrefManager.PlayerSteps, i, 0);
			}
		}
	}

	void LoadBonuses()
	{
		bonuses = new List<int> ();
		bonusePrices = new List<int> ();
		for (int i = 0; i < parametrs.Count; ++i) {
			bonuses.Add (parametrs [i].increase * steps [i]);
			bonusePrices.Add (parametrs [i].price);
			// Replays the pricing used by IncreaseBonus. With base 100, prices run 100, 200, 400,
			// 800, 1600, then 1920 and 2304, because the cast drops fractions.
			for (int s = 0; s < steps [i]; ++s)
				bonusePrices [i] = s < 4 ? bonusePrices [i] * 2 : (int)(bonusePrices [i] * coefAfterFiveSteps);
		}
	}

	public void IncreaseBonus(int id)
	{
		// The cap is checked before SetMoneyText, so a maxed row never charges.
		if (steps[id] < parametrs [id].steps && magazine.SetMoneyText (bonusePrices[id])) {
			bonuses [id] += parametrs [id].increase;
			if (steps [id] < 4)
				bonusePrices [id] *= 2;
			else bonusePrices [id] = (int)(bonusePrices [id] * coefAfterFiveSteps);
			steps [id]++;
			PrefManager.SetPref (PrefManager.PlayerSteps, id, steps [id]);
			PrefManager.SetPref (PrefManager.PlayerBonus, id, bonuses [id]);
			SetBonusText ();
			SetPricesText ();
		}
	}

	void SetBonusText()
	{
		for (int i = 0; i < bonusText.Count; ++i) {
			// Shows the total the row would reach after the next purchase; for example, increase 5
			// at 2 steps shows "+ 15%".
			if (steps [i] < parametrs [i].steps)
				bonusText [i].text = "+ " + (bonuses [i] + parametrs [i].increase).ToString () + "%";
			else {
				bonusText [i].text = "- MAX";
				GPSManager.MagazineMaxBonus ();
			}
		}
	}


	void SetPricesText()
	{
		for (int i = 0; i < pricesText.Count; ++i) {
			if (steps [i] < parametrs [i].steps)
				pricesText [i].text = bonusePrices [i].ToString ();
			else pricesText [i].text = "-";
		}
	}

	void SaveBaseText()
	{
		for (int i = 0; i < bonusText.Count; ++i) {
		}
	}

	public void SetParametrs(List<MagazineBonusParametrs> parametrs)
	{
		this.parametrs = parametrs;

		LoadSteps ();
		LoadBonuses ();
		SaveBaseText ();
		SetBonusText ();
		SetPricesText ();
	}
}
