/*
 * Loss screen: on enable it stops time, disables the in-game control buttons and, for a signed-in
 * user, writes save data online. Restart restores time and fades to the scene named by
 * magazineSceneName.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoseGameMenu : MonoBehaviour
{
    public Button gameMenu;
    public Button play;
    public Button stop;
    public Button acsel_on;
    public Button acsel_off;
    public Button start;

    public FadeController fade;

    void OnEnable()
    {
        camera_controller.SetTimeScale(0);
        gameMenu.enabled = false;
        play.enabled = false;
        stop.enabled = false;
        acsel_on.enabled = false;
        acsel_off.enabled = false;
        start.enabled = false;

        if (Social.localUser.authenticated)
        {
            SaveOnlineController.WriteData(false);
        }
    }

    public void Restart()
    {
        // Does nothing unless FadeController.isClose holds, so repeated taps start no second
        // switch.
        if (FadeController.isClose)
        {
            camera_controller.SetTimeScale(1);
            StartCoroutine(fade.StartSwitch(SceneSwitcher.magazineSceneName));
        }
    }

}
