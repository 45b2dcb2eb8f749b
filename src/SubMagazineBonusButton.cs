/*
 * Shop button for one ability bonus. Its price arrives through SetParametrs, its charge count
 * lives in prefs and is seeded with startNumBonus the first time it is shown, and buying spends
 * through MagazineController.SetMoneyText before adding one charge. Counts are reread on enable
 * and when the app regains focus, so values changed in prefs elsewhere appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubMagazineBonusButton : MonoBehaviour {

	public tower_controller.Bonuses bonus;
	public int startNumBonus;
	public Text numText;
	public Text priceText;
	public int idAbility;
	/// <summary>
	/// Zero until SetParametrs runs.
	/// </summary>
	int price;

	public MagazineController magazine;

	void OnApplicationFocus(bool focusStatus)
	{
		if (focusStatus) {
			SetNumText();
			SetPriceText();
		}
	}

	void OnEnable()
	{
		SetNumText ();
		SetPriceText ();
	}

	public void BuyAbilityBonus()
	{
		if (magazine.SetMoneyText (price)) {
			switch (bonus) {
			case tower_controller.Bonuses.Damage:
				PrefManager.SetPref (PrefManager.BonusDamage, PrefManager.GetIntPref(PrefManager.BonusDamage) + 1);
				break;
			case tower_controller.Bonuses.Speed:
				PrefManager.SetPref (PrefManager.BonusAS, PrefManager.GetIntPref(PrefManager.BonusAS) + 1);
				break;
			}
			SetNumText ();
		}
	}

	public void PromoForAbilityBonus()
	{
		StartAPPAdShow.ShowVideoAd (idAbility);
	}

	void SetPriceText()
	{
		priceText.text = price.ToString ();
	}

	/// <summary>
	/// Writes startNumBonus to prefs when no count exists, so SpecialBonusButton later reads a
	/// stored value.
	/// </summary>
	void SetNumText()
	{
		switch (bonus)
		{
		case tower_controller.Bonuses.Damage:
			if (PrefManager.HasPref (PrefManager.BonusDamage))
				numText.text = PrefManager.GetIntPref (PrefManager.BonusDamage).ToString ();
			else {
				numText.text = startNumBonus.ToString ();
				PrefManager.SetPref (PrefManager.BonusDamage, startNumBonus);
			}
			break;
		case tower_controller.Bonuses.Speed:
			if (PrefManager.HasPref (PrefManager.BonusAS))
				numText.text = PrefManager.GetIntPref (PrefManager.BonusAS).ToString ();
			else {
				numText.text = startNumBonus.ToString ();
				PrefManager.SetPref (PrefManager.BonusAS, startNumBonus);
			}
			break;
		}
	}

	public void SetParametrs(int price)
	{
		this.price = price;
		SetPriceText ();
	}
}
