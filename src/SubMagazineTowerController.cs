/*
 * Shop panel for one-time tower upgrades bought in a chain. Buying item i marks it owned in prefs
 * under idMagazine and i, and hides Lock[i+1] so the next item becomes buyable. Owned items show
 * "-" instead of a price.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class SubMagazineTowerController : MonoBehaviour {

	public int idMagazine;

	public MagazineController magazine;

	public List<Text> pricesText; 
	List<int> steps;
	public List<GameObject> Lock;
	List<int> prices;

	public Text magazineName;
	public Text thisMagazineName;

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
			// Any stored entry counts as owned and unlocks the following item; missing entries
			// load as 0.
			if (PrefManager.HasPref (PrefManager.TowerBonus, idMagazine, i)) {
				if (Lock.Count > (i + 1))
					Lock [i + 1].SetActive (false);
				steps.Add (PrefManager.GetIntPref (PrefManager.TowerBonus, idMagazine, i));
			}
			else {
				steps.Add (0);
			}
		}
	}

	public void IncreaseBonus(int id)
	{
		// An item is buyable only while its own lock is hidden and it is not yet owned; money is
		// checked last, so a locked or owned item never charges.
		if (!Lock [id].gameObject.activeSelf && steps [id] != 1 && magazine.SetMoneyText (prices [id])) {
			
			GPSManager.TowerMagazine (id);
			if ((id + 1) < Lock.Count)
				Lock [id + 1].SetActive (false);
			steps [id] = 1;
			PrefManager.SetPref (PrefManager.TowerBonus, idMagazine, id, steps [id]);
			SetPricesText ();
		}
	}

	void SetPricesText()
	{
		for (int i = 0; i < pricesText.Count; ++i) {
			if (steps [i] < 1)
				pricesText [i].text = prices [i].ToString ();
			else 
				pricesText [i].text = "-";
		}
	}

	public void SetParametrs(List<int> prices)
	{
		this.prices = prices;

		LoadSteps ();
		SetPricesText ();
	}
}
