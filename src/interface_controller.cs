/*
 * Static HUD state for money, wave and lives. Each setter finds its Text label by path under
 * "Interface Camera" on first use, caches it, then writes the value. setMoney also adds every
 * decrease to spendMoney, which Start resets together with the win-menu flag. Escape opens the
 * pause menu unless the win or lose menu is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class interface_controller : MonoBehaviour {
	private static Text waveText = null;
	private static Text lifeText;
	private static Text moneyText;
	public static int money;
	public static int wave;
	public static int life;
	public static int maxWave;
	public static int spendMoney;
	public static int totalMoney;
	public GameObject menu;
	public GameObject winMenu;
	public GameObject loseMenu;
	
	void Start(){
		spendMoney = 0;
		WinGameMenu.IsShow = false;
	}
	
	public static void setMoney(int money){
		if (moneyText == null) {
			moneyText = GameObject.Find("Interface Camera").transform.FindChild("Canvas").FindChild("Panel_up").FindChild("money").FindChild("Text").GetComponent<Text>();
		}
		// Only decreases count as spending: going from 100 to 70 adds 30, while an increase adds
		// nothing.
		if (money < interface_controller.money) {
			spendMoney += interface_controller.money - money;
		}
		interface_controller.money = money;
		moneyText.text = money.ToString();
	}
	
	public static void setWave(int wave){
		if (waveText == null) {
			waveText = GameObject.Find("Interface Camera").transform.FindChild("Canvas").FindChild("Panel_up").FindChild("wave").FindChild("Text").GetComponent<Text>();
		}
		interface_controller.wave = wave;
		waveText.text = wave + "/" + maxWave;
	}
	
	/// <summary>
	/// Takes no argument, so callers must set life before calling it.
	/// </summary>
	public static void setLife(){
		if (lifeText == null) {
			lifeText = GameObject.Find("Interface Camera").transform.FindChild("Canvas").FindChild("Panel_up").FindChild("live").FindChild("Text").GetComponent<Text>();
		}
		lifeText.text = life.ToString();
	}
	
	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape) && !winMenu.activeSelf && !loseMenu.activeSelf) {
			menu.SetActive (true);
		}
	}
}
