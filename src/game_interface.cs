/*
 * Button handlers for the in-game HUD: pause, resume, the speed toggle, starting the road and
 * opening the game menu. Which buttons are active doubles as game state. An active stop button
 * means the game is running, and an active acceleration_on means double speed. playGame and
 * acselGame read these flags to pick a time scale of 0, 1 or 2 through camera_controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class game_interface : MonoBehaviour
{
    public GameObject play, stop, acceleration_on, acceleration_off, game_menu, road, start;
    public void pauseGame()//пауза
    {
        play.SetActive(true);
        stop.SetActive(false);
        camera_controller.SetTimeScale(0);

    }

    public void playGame()//продолжить игру
    {
        play.SetActive(false);
        stop.SetActive(true);
        if (acceleration_on.activeSelf)
        {
            camera_controller.SetTimeScale(2);
        }
        else
        {
            camera_controller.SetTimeScale(1);
        }

    }
    public void acselGame()//ускорить время
    {
        if (acceleration_off.activeSelf)
        {
            acceleration_on.SetActive(true);
            acceleration_off.SetActive(false);
            // Speed changes only while running; when paused, playGame applies the chosen speed on
            // resume.
            if (stop.activeSelf)
            {
                camera_controller.SetTimeScale(2);
            }
        }
        else
        {
            acceleration_on.SetActive(false);
            acceleration_off.SetActive(true);
            
            if (stop.activeSelf)
            {
                camera_controller.SetTimeScale(1);
            }
        }

    }
    public void startLines()//дорога
    {
        road.GetComponent<road_controller>().StartLine();
    }

    public void callMenu()
    {
        game_menu_interface.isGameMenuActive = true;//для того что если активно меню игры то башни и гранаты не ставятся
        game_menu.SetActive(true);
    }
}
