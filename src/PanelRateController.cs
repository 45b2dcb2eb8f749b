/*
 * A rate-the-game panel: RATEOPEN is true while it is enabled. Rating opens url and sets
 * IsShowRate to 1. Both buttons hide the panel, which clears RATEOPEN through OnDisable.
 */
using UnityEngine;

public class PanelRateController : MonoBehaviour {

	public static bool RATEOPEN = false;
	// адрес страницы игры в магазине
	public string url;

	void OnEnable () {
		RATEOPEN = true;
	}

	void OnDisable () {
		RATEOPEN = false;
	}

	public void RateGame () {
		Application.OpenURL(url);
		PrefManager.SetPref(PrefManager.IsShowRate, 1);
		gameObject.SetActive(false);
	}

	public void Close () {
		gameObject.SetActive(false);
	}
}
