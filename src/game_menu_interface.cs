/*
 * An in-game pause menu. Enabling it disables the HUD buttons, raises a static flag, tints the
 * sound and effect toggles that are off, and stops time; disabling it restores the buttons and the
 * flag but not the time. resumeGame chooses the time scale from whichever speed button is visible.
 * restartGame and exitGame switch scenes through the fade controller, and each mute handler flips
 * a global setting, saves it as a preference and updates the toggle tint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class game_menu_interface : MonoBehaviour {
	public static bool isGameMenuActive = false;

	public Button pause;
	public Button play;
	public Button acsOn;
	public Button acsOff;
	public Button settings;
	public Button start;
	
	public Image sound;
	public Image effect;
	
	public Color chooseColor;
	public AudioMixer audio;
	public FadeController fade;
	
	void OnEnable(){
		pause.enabled = false;
		play.enabled = false;
		acsOn.enabled = false;
		acsOff.enabled = false;
		settings.enabled = false;
		start.enabled = false;
		
		isGameMenuActive = true;
		if (!GameParametrs.ISSOUND) {
			sound.color = chooseColor;
		}
		if (!GameParametrs.ISEFFECT) {
			effect.color = chooseColor;
		}
		
		// Only this line stops time, and OnDisable leaves it stopped, so resumeGame must set the
		// scale afterwards.
		camera_controller.SetTimeScale (0);
	}
	
	void OnDisable(){
		pause.enabled = true;
		play.enabled = true;
		acsOn.enabled = true;
		acsOff.enabled = true;
		settings.enabled = true;
		start.enabled = true;
		
		isGameMenuActive = false;
	}
	
	public void resumeGame(){
		// Deactivating first runs OnDisable, which turns the HUD buttons back on before the scale
		// is chosen.
		gameObject.SetActive (false); 
		
		// A visible play button keeps time at 0, a visible acsOn button sets it to 2, and
		// otherwise it is 1.
		if (play.gameObject.activeSelf) {
			camera_controller.SetTimeScale(0.0f);
		} else if (acsOn.gameObject.activeSelf) {
			camera_controller.SetTimeScale(2.0f);
		} else {
			camera_controller.SetTimeScale(1.0f);
		}
	}
	
	public void restartGame(){
		// The switch starts only when the fade reports closed, and the time scale is set back to 1
		// because the menu left it at 0.
		if (FadeController.isClose) {
			camera_controller.SetTimeScale (1.0f);
			StartCoroutine (fade.StartSwitch (SceneSwitcher.magazineSceneName));
		}
	}
	
	public void exitGame(){
		if (FadeController.isClose) {
			camera_controller.SetTimeScale (1.0f);
			StartCoroutine (fade.StartSwitch (SceneSwitcher.chooseSceneName));
		}
	}
	
	public void muteMusic(){
		if (GameParametrs.ISSOUND) {
			sound.color = chooseColor;
			GameParametrs.ISSOUND = false;
			PrefManager.SetPref(PrefManager.SoundMusic, 0);
			// Music is silenced by disabling the AudioSource on the object named "Sound Track";
			// the else-if branch sets the opposite state.
			GameObject.Find ("Sound Track").GetComponent<AudioSource>().enabled= false; 
			
		} else if (!GameParametrs.ISSOUND) {
			sound.color = Color.white;
			GameParametrs.ISSOUND = true;
			PrefManager.SetPref(PrefManager.SoundMusic, 1);
			GameObject.Find ("Sound Track").GetComponent<AudioSource>().enabled = true;
		}
	}
	
	public void muteEffect(){
		if (GameParametrs.ISEFFECT) {
			effect.color = chooseColor;
			GameParametrs.ISEFFECT = false;
			PrefManager.SetPref(PrefManager.SoundEffect, 0);
		
		} else if (!GameParametrs.ISEFFECT) {
			effect.color = Color.white;
			GameParametrs.ISEFFECT = true;
			PrefManager.SetPref(PrefManager.SoundEffect, 1);
		}
	}
}
