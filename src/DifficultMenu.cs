/*
 * Lets the player pick a difficulty, kept in GameParametrs.DIFFICULT and the Difficult pref as 2
 * easy, 1 normal, 0 hard and -1 for the optional unreal level. Start restores the saved value,
 * defaulting to 1, and tints the matching image. Each press handler sets the value, tints its own
 * image with chooseColor and the others white, and saves the choice through PrefManager.
 */
using UnityEngine;

using UnityEngine.UI;

public class DifficultMenu : MonoBehaviour {

	public Image easy;
	public Image norm;
	public Image hard;
	public Image unreal;
	
	public Color chooseColor;
	
	// Use this for initialization
	void Start () {
		// The unreal image is shown once the IsUnrealUnlock key exists; the key's stored value is
		// not read.
		if(PrefManager.HasPref(PrefManager.IsUnrealUnlock))
			ActivateUnrealDiff();
		
		if(PrefManager.HasPref(PrefManager.Difficult))
			GameParametrs.DIFFICULT = PrefManager.GetIntPref(PrefManager.Difficult);
		else
			GameParametrs.DIFFICULT = 1;
		
		// unreal may be unassigned in the scene, so every use of it is null-checked.
		if(unreal != null)
			if(GameParametrs.DIFFICULT == -1){
				unreal.color = chooseColor;
			}
		
		if(GameParametrs.DIFFICULT == 0){
			hard.color = chooseColor;
		}
		
		if(GameParametrs.DIFFICULT == 1){
			norm.color = chooseColor;
		}
		
		if(GameParametrs.DIFFICULT == 2){
			easy.color = chooseColor;
		}
	}
	
	public void onEasyPress () {
		GameParametrs.DIFFICULT = 2;
		
		easy.color = chooseColor;
		norm.color = Color.white;
		hard.color = Color.white;
		if(unreal != null)
			unreal.color = Color.white;
		
		PrefManager.SetPref(PrefManager.Difficult, 2);
	}
	
	public void onNormPress () {
		GameParametrs.DIFFICULT = 1;
		
		easy.color = Color.white;
		norm.color = chooseColor;
		hard.color = Color.white;
		if(unreal != null)
			unreal.color = Color.white;
		
		PrefManager.SetPref(PrefManager.Difficult, 1);
	}
	
	public void onHardPress () {
		GameParametrs.DIFFICULT = 0;
		
		easy.color = Color.white;
		norm.color = Color.white;
		hard.color = chooseColor;
		if(unreal != null)
			unreal.color = Color.white;
		
		PrefManager.SetPref(PrefManager.Difficult, 0);
	}
	
	public void onUnrealPress () {
		GameParametrs.DIFFICULT = -1;
		
		easy.color = Color.white;
		norm.color = Color.white;
		hard.color = Color.white;
		if(unreal != null)
			unreal.color = chooseColor;
		
		PrefManager.SetPref(PrefManager.Difficult, -1);
	}
	
	public void ActivateUnrealDiff () {
		if(unreal != null)
			unreal.gameObject.SetActive(true);
	}
 }
