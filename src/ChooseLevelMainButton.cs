/*
 * Drives one level button on the level-select screen. A tap on an unlocked button closes its
 * sibling buttons and stores the level in PreLoadSceneController. It then plays the "Show"
 * animation, which exposes that level's stage buttons with the newest unlocked stage preselected.
 * Every sibling under the same parent is used as a ChooseLevelMainButton. A later tap that hits no
 * 2D collider closes the panel again.
 */
using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

using UnityEngine.UI;

public class ChooseLevelMainButton : MonoBehaviour {

	//player stage info
	private bool isUnlock;
	
	public int idLevel;
	
	public Camera cam;
	
	private bool isShow;
	
	public choose_level_menu menu;
	
	public List<choose_level_button> stage;
	
	public GameObject lockImage;
	
	private bool firstTouch = true;
	
	public void Unlock () {
		isUnlock = true;
		lockImage.SetActive(false);
	}
	
	public void UnlockStage (int idStage) {
		stage[idStage].Unlock();
	}
	
	void OnMouseDown () {
		if(isUnlock)
			if(!PanelRateController.RATEOPEN){
				PreLoadSceneController.idLevel = idLevel;
				CloseOtherMainButtons();
				if(!isShow)
					menu.Close();
			
				Show();
			}
	}
	
	private void Show () {
		isShow = true;
		// CloseIsChoose runs before the Animator flag is set, so it sees the old state and resets
		// the selection only when opening, not on a repeat tap.
		CloseIsChoose();
		GetComponent<Animator>().SetBool("Show", true);
		for (int i = 0; i < stage.Count; i++) {
			stage[i].GetComponent<CircleCollider2D>().enabled = true;
		}
		// Makes Update skip one frame, so the opening tap is not also taken as a tap outside.
		firstTouch = true;
	}
	
	private void CloseIsChoose () {
		if(!GetComponent<Animator>().GetBool("Show")){
			for (int i = 0; i < transform.parent.childCount; i++) {
		
				ChooseLevelMainButton j = transform.parent.GetChild(i).GetComponent<ChooseLevelMainButton>();
			
				for (int k = 0; k < j.stage.Count; k++) {
					j.stage[k].isChoose.SetActive(false);
				}
			}
			
			int curScore = 0;
			
			for (int i = 0; i < stage.Count; i++) {
				if(stage[i].isUnlock){
					// Keeps the highest unlocked index. With stages 0–2 unlocked and 3 locked,
					// curScore is 2; with none unlocked it stays 0.
					curScore = i;
				}
			}
			stage[curScore].isChoose.SetActive(true);
			PreLoadSceneController.idStage = curScore;
		}
	}
	
	public void Close () {
		GetComponent<Animator>().SetBool("Show", false);
		for (int i = 0; i < stage.Count; i++) {
			stage[i].GetComponent<CircleCollider2D>().enabled = false;
		}
		isShow = false;
	}
	
	private void CloseOtherMainButtons () {
		for (int i = 0; i < transform.parent.childCount; i++) {
			if(transform.parent.GetChild(i) != transform)
				transform.parent.GetChild(i).GetComponent<ChooseLevelMainButton>().Close();
		}
	}
	
	void Update () {
		
		if(firstTouch){
			firstTouch = false;
			return;
		}
		
		if (Input.GetMouseButtonDown(0)) {
			Collider2D col = Physics2D.Raycast(cam.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider;
			if(col == null){
				Close();
			}
		}
	}
}
