/*
 * Plays one random clip from the container on its source every time the object is enabled, so each
 * reactivation of a pooled object sounds again. Nothing plays while the global effects flag is
 * off, and a clip started while time runs at any scale other than exactly 1 plays muted.
 */
using UnityEngine;

/// <summary>
/// Класс управления аудиоэффектами.
/// </summary>
public class AudioEffectManager : MonoBehaviour
{
    /// <summary>
    /// Все аудиоэффекты.
    /// </summary>
    public AudioContainer container;
    /// <summary>
    /// Объект отвечающий за аудиовоспроизведение.
    /// </summary>
	public AudioSource source;

    /// <summary>
    /// Воспроизведение.
    /// </summary>
	void OnEnable ()
    {
        // если стоит флаг, что надо воспроизводить аудиоэффекты
        if (GameParametrs.ISEFFECT)
        {
            // если всё активно и игра на паузе - то надо заглушить аудиоэффекты
            if (Time.timeScale == 1)
            {
                // Only a time scale of exactly 1 counts as running, so the 0 set by
                // camera_controller.SetTimeScale for a pause, or any other speed, mutes the clip.
                source.mute = false;
            }
            else
            {
                source.mute = true;
            }
            // выброть аудиоэффект
            source.clip = container.GetAudio();
            // Play is still called when muted, so the clip runs silently rather than being
            // skipped.
            source.Play();
        }
        // если флага нет, не надо воспроизводить аудиоэффекты
        else
        {
            // глушим аудиоэффекты
            source.mute = true;
        }
	}
}
