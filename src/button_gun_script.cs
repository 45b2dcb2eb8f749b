/*
 * A shop button that, once given a category (0 for towers, 1 for bombs) and an index, spawns its
 * own drag icon and shows that item's price from the level data. Clicking it moves the icon onto
 * the button and enables it, and for towers it also shows the bound of every active tower. init
 * must run before clicks are accepted, because isInit gates OnMouseDown.
 */
using UnityEngine;
using UnityEngine.UI;

public class button_gun_script : MonoBehaviour {
	private Transform cashTransform;
	private GameObject gun_ico;
	private int type;
	private bool isInit = false;
	
	public void init(int type, int localType){
		this.type = type;
		cashTransform = transform;
		// The icon is created once in init and kept; activateIco only moves it and enables it
		// again.
		gun_ico = Instantiate(Resources.Load("prefabs/interface/game/gun_ico_2_0") as GameObject);
		
		cashTransform.FindChild ("Text").gameObject.SetActive(true);
		cashTransform.FindChild ("Tower").gameObject.SetActive(true);
		cashTransform.FindChild ("Close").gameObject.SetActive(false);
		Transform air = cashTransform.FindChild ("Air");
		if (air != null) {
			air.gameObject.SetActive(true);
		}
		if (type == 0) {
			// The sprite of the second child's Image is passed on so the dragged icon shows the
			// button's picture, and the price shown is that of the tower's level 0 entry.
			gun_ico.GetComponent<gun_ico_controller>().init(0, localType, cashTransform.GetChild(1).GetComponent<Image>().sprite);
			cashTransform.FindChild("Text").GetComponent<Text>().text = level_loader.towerParametrs[localType][0].price + "";
		}
		if (type == 1) {
			gun_ico.GetComponent<gun_ico_controller>().init(1, localType, cashTransform.GetChild(1).GetComponent<Image>().sprite);
			cashTransform.FindChild("Text").GetComponent<Text>().text = level_loader.bombParametrs[localType].price + "";
		}
		isInit = true;
	}
	
	public void activateIco(){
		gun_ico.transform.position = transform.position;
		gun_ico.SetActive(true);
		if (type == 0) {
			// Towers sit three levels deep under level_factory.towers, and only the innermost
			// active objects get their placement bound shown, so overlaps are visible while
			// dragging.
			for (int i = 0; i < level_factory.towers.childCount; i++) {
				for (int j = 0; j < level_factory.towers.GetChild (i).childCount; j++) {
					for (int n = 0; n < level_factory.towers.GetChild(i).GetChild(j).childCount; n++) {
						if (level_factory.towers.GetChild(i).GetChild(j).GetChild(n).gameObject.activeSelf) {
							level_factory.towers.GetChild (i).GetChild (j).GetChild (n).GetComponent<tower_controller> ().visibleBound (true);
						}
					}
				}
			}
		}
	}
	
	public void OnMouseDown(){
		// Clicks are ignored while the win menu is showing or while time is stopped.
		if (isInit && !WinGameMenu.IsShow && Time.timeScale != 0) {
			activateIco();
		}
	}
}
