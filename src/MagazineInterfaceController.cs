using UnityEngine;

public class MagazineInterfaceController : MonoBehaviour {

	public FadeController fade;

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape) && FadeController.isClose) {
			StartCoroutine (fade.StartSwitch (SceneSwitcher.chooseSceneName));
		}
	}
}
