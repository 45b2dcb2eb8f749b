/*
 * Handles the back key on the main menu. When no settings, authors, cloud or reward panel is open,
 * Escape either hands the press to StartAppWrapper.onBackPressed or quits.
 */
using UnityEngine;

using StartApp;

public class StartAppBackPlugin : MonoBehaviour {
    //ссылка на аниматор меню
    public Animator canvas;

    public GameObject rewardPanel;

    public void ExitApp() {
        if (canvas.GetBool("ShowSettings") || canvas.GetBool("ShowAuthors") || canvas.GetBool("ShowCloud"))
            return;
        if (FadeController.isClose) {
            // While FadeController.isClose is true, the press goes to StartApp first, and the app
            // quits only if onBackPressed returns false.
            if (!StartAppWrapper.onBackPressed(gameObject.name)) {
                Application.Quit();
            }
        } else {
            Application.Quit();
        }
    }

    void Update () {
        if(Input.GetKeyUp(KeyCode.Escape)){
            if(!canvas.GetBool("ShowSettings")){
                if(!canvas.GetBool("ShowAuthors")){
                    if(!canvas.GetBool("ShowCloud")){
                        if(!rewardPanel.activeSelf){
                            if (FadeController.isClose) {
                                if (!StartAppWrapper.onBackPressed(gameObject.name)) {
                                    Application.Quit();
                                }
                            } else {
                                Application.Quit();
                            }
                        }
                    }
                }
            }
        }
	}
}
