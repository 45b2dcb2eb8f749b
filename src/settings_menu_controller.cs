/*
 * Settings panel with music and effects toggles. A toggle that is off is tinted with chooseColor,
 * and one that is on is white. Each toggle updates GameParametrs and saves 0 or 1 through
 * PrefManager. The music toggle also enables or disables the AudioSource on the scene object named
 * "Sound Track". The back button or Escape clears the parent Animator's ShowSettings flag to close
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class settings_menu_controller : MonoBehaviour {

    public Image sound;
    public Image effect;
    public Color chooseColor;
    public Animator canvas;
    private void Start()
    {
        if (GameParametrs.ISSOUND == false)
        {
            sound.color = chooseColor;
        }
        else
        {
            // With music on, the track's AudioSource is switched on at start; with music off it is
            // left as it was.
            GameObject.Find("Sound Track").GetComponent<AudioSource>().enabled = true;
        }

        if (GameParametrs.ISEFFECT == false)
        {
            effect.color = chooseColor;
        }
    }
    /* *теперь начинается магия анимации
     * мы получаем объект, родителя меню с анимацией появления и исчезновения,
     * получаем с него анимацию(Animator) и говорим ему, что нужна анимация исчезновения*/
    public void backToMainMenu()
    {
        //анимация обращения к анимации исчезновения меню
        transform.parent.GetComponent<Animator>().SetBool("ShowSettings", false);
    }

    //кнопки переключения настроек
    public void muteMusic()
    {
        if ( GameParametrs.ISSOUND)
        {
            sound.color = chooseColor;
            GameParametrs.ISSOUND = false;
            PrefManager.SetPref(PrefManager.SoundMusic, 0);
            GameObject.Find("Sound Track").GetComponent<AudioSource>().enabled = false;
        }
        else
        {
            if (!GameParametrs.ISSOUND)
            {
                sound.color = Color.white;
                GameParametrs.ISSOUND = true;
                PrefManager.SetPref(PrefManager.SoundMusic, 1);
                GameObject.Find("Sound Track").GetComponent<AudioSource>().enabled = true;
            }
        }
    }

    public void muteEffect()
    {
        if (GameParametrs.ISEFFECT)
        {
            effect.color = chooseColor;
            GameParametrs.ISEFFECT = false;
            PrefManager.SetPref(PrefManager.SoundEffect, 0);
        }
        else
        {
            if (!GameParametrs.ISEFFECT)
            {
                effect.color = Color.white;
                GameParametrs.ISEFFECT = true;
                PrefManager.SetPref(PrefManager.SoundEffect, 1);
            }
        }
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape closes the panel only while the canvas Animator has ShowSettings set.
            if (canvas.GetBool("ShowSettings"))
            {
                backToMainMenu();
            }
        }

    }
}
