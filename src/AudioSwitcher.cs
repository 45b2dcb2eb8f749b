using UnityEngine;

// класс, отвечающий за выключение звука
public class AudioSwitcher : MonoBehaviour
{

    /// <summary>
    /// Является ли это окном меню.
    /// </summary>
    public bool isMenuSound;

    /// <summary>
    /// Событие при старте объекта.
    /// </summary>
	void Start ()
    {
        if (!GameParametrs.ISSOUND)
            GetComponent<AudioSource>().enabled = false;
    }
}
