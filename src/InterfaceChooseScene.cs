using UnityEngine;
using SmartLocalization;
using System.Timers;

public class InterfaceChooseScene : MonoBehaviour {
	
	public GameObject chooseMenu;

	public FadeController fade;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape))
			if(!PanelRateController.RATEOPEN)
				if(!chooseMenu.GetComponent<Animator>().GetBool("Show"))
					if(FadeController.isClose)
		 				{StartCoroutine(fade.StartSwitch(SceneSwitcher.mainMenuSceneName));}
	}
	
}
