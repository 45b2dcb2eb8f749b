/*
 * Starts loading the scene named after the level id plus "_level" and records the id in
 * PreLoadSceneController.idLevel while the load runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class choose_level_controller : MonoBehaviour {

	public void chooseLevel(int idLevel)
	{
		StartCoroutine (loadLevel (idLevel));
	}

	IEnumerator loadLevel(int idLevel)
	{
		AsyncOperation load = Application.LoadLevelAsync (idLevel.ToString () + "_level");
		PreLoadSceneController.idLevel = idLevel;
		yield return load;
	}
}
