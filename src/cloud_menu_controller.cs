/*
 * Runs the cloud save menu. Save and Load show a wait overlay and, after half a second, have
 * SaveOnlineController write or read data, while CloseWaitStart hides the overlay. Escape returns
 * to the main menu only when the cloud panel is shown and no wait is running.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;

public class cloud_menu_controller : MonoBehaviour {
    //ссылка на аниматор меню
    public Animator canvas;

    public Animator wait;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyUp(KeyCode.Escape)){
            if(canvas.GetBool("ShowCloud"))
                if (!wait.gameObject.activeSelf) {
                    backToMainMenu();
                }
        }
	}
    public void backToMainMenu() {
        transform.parent.GetComponent<Animator>().SetBool("ShowCloud", false);
    }

    public void Load() {
        if (Social.localUser.authenticated) {
            wait.gameObject.SetActive(true);
            wait.SetBool("Show", true);
            // The string must match the coroutine's method name; renaming StartLoad or StartSave
            // without updating it stops the coroutine from starting.
            StartCoroutine("StartLoad");
        }
    }  

    public void Save() {
        if (Social.localUser.authenticated) {
            wait.gameObject.SetActive(true);
            wait.SetBool("Show", true);
            StartCoroutine("StartSave");
        }
    }

    IEnumerator StartSave() {
        yield return new WaitForSeconds(0.5f);
        SaveOnlineController.WriteData(true);
    }

    IEnumerator StartLoad() {
        yield return new WaitForSeconds(0.5f);
        SaveOnlineController.ReadData(true);
    }

    public void CloseWaitStart() {
        StartCoroutine("CloseWait");
    }

    /// <summary>
    /// Waits 1 s, clears Show, then waits 0.5 s more before deactivating, so the object stays
    /// active while its hide state plays.
    /// </summary>
    IEnumerator CloseWait() {
        yield return new WaitForSeconds(1);
        wait.SetBool("Show", false);
        yield return new WaitForSeconds(0.5f);
        wait.gameObject.SetActive(false);
    }
}
