/*
 * Initializes the online saver and applies saved audio switches. After one second it requests a
 * web page to set isInternetConnect, then fades to the main menu once that request finishes,
 * whether it failed or not.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadGame : MonoBehaviour
{
	public FadeController fade;
	public SaveOnlineController saver;
	public static bool isInternetConnect;
	//Use this for initialization
	IEnumerator Start()
	{
		saver.Init ();

		LoadAudioParam ();
		yield return new WaitForSeconds (1.0f);
		StartCoroutine (CheckInternetConnection());
	}

	IEnumerator CheckInternetConnection()
	{
		isInternetConnect = false;
		WWW www = new WWW("http://google.com");
		yield return www;
		if (www.error != null)
			isInternetConnect = false;
		else isInternetConnect = true;
		www.Dispose();
		StartCoroutine (fade.StartSwitch (SceneSwitcher.mainMenuSceneName));
	}

	void LoadAudioParam()
	{
		// A stored 0 means off and any other stored value means on; with no stored value the
		// existing GameParametrs setting is kept.
		if (PrefManager.HasPref (PrefManager.SoundMusic)) {
			bool result = true;
			if (PrefManager.GetIntPref(PrefManager.SoundMusic) == 0)
				result = false;
			GameParametrs.ISSOUND = result;
		}

		if (PrefManager.HasPref (PrefManager.SoundEffect)) {
			bool result = true;
			if (PrefManager.GetIntPref(PrefManager.SoundEffect) == 0)
				result = false;
			GameParametrs.ISEFFECT = result;
		}
	}
}
