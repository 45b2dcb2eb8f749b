/*
 * Holds the scene names used for navigation. It loads a named scene at once, or loads a numbered
 * level asynchronously from a coroutine.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwitcher : MonoBehaviour {
	public static string startSceneName = "first_scene";
	public static string mainMenuSceneName = "main_menu";
	public static string chooseSceneName = "choose_level_menu";
	public static string magazineSceneName = "magazine";
	public static string preloadSceneName = "pre_load_game";
	public static string levelSceneName = "_level";

	public static void LoadScene(string scene) {
		SceneManager.LoadScene(scene);
	}

	public static IEnumerator LoadScene(string scene, int arg) {
		// Prefixes the number, so arg 3 with levelSceneName gives "3_level". Run it with
		// StartCoroutine; it resumes once loading finishes.
		string newName = arg + scene;
		yield return SceneManager.LoadSceneAsync(newName);
	}
	
	
}
