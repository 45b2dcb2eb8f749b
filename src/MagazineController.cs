/*
 * Keeps the shop balance in a static field backed by prefs and shows it on the first child of the
 * "Player Money" object. Purchases go through SetMoneyText, and RefrashMoneyAfterAD replaces the
 * in-memory balance with whatever prefs now hold.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagazineController : MonoBehaviour {

	[HideInInspector]public static int money;
	public int startMoney;

	[HideInInspector]public static Text moneyText;

	public FadeController fade;

	// Use this for initialization
	void Start () {
		moneyText = GameObject.Find ("Player Money").transform.GetChild(0).GetComponent<Text> ();
		if (PrefManager.HasPref (PrefManager.MagazineMoney))
			money = PrefManager.GetIntPref (PrefManager.MagazineMoney);
		else {
			money = startMoney;
			PrefManager.SetPref (PrefManager.MagazineMoney, money);
		}
		SetMoneyText (0);

		StartAPPAdShow.LoadVideoAd ();
	}

	public static void RefrashMoneyAfterAD()
	{
		money = PrefManager.GetIntPref (PrefManager.MagazineMoney);
		moneyText.text = money.ToString ();
	}

	/// <summary>
	/// Deducts, shows and saves in one step. For example, money 100 with moneyBuy 150 returns false
	/// and changes nothing, while moneyBuy 100 leaves 0; a zero amount just refreshes the label.
	/// </summary>
	public bool SetMoneyText(int moneyBuy)
	{
		if (moneyBuy <= money) {
			money -= moneyBuy;
			moneyText.text = money.ToString ();
			PrefManager.SetPref (PrefManager.MagazineMoney, money);
			return true;
		}
		return false;
	}

	public void LoadGame()
	{
		if (FadeController.isClose)
			StartCoroutine (fade.StartSwitch (SceneSwitcher.preloadSceneName));
	}

	public void EarnMoney()
	{
		StartAPPAdShow.ShowVideoAd (3);
	}
}
