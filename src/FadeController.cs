using System.Collections;
using UnityEngine;

public class FadeController : MonoBehaviour {

	// true, пока не идёт переход между сценами
	public static bool isClose = true;
	public float fadeTime = 1f;

	// Use this for initialization
	void Start () {
		GetComponent<Animator>().SetBool("Close", false);
		isClose = true;
	}

	public IEnumerator StartSwitch (string scene) {
		isClose = false;
		GetComponent<Animator>().SetBool("Close", true);
		yield return new WaitForSeconds(fadeTime);
		SceneSwitcher.LoadScene(scene);
	}
}
