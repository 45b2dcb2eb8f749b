/*
 * Enabling this object hides the optional other object. DisableOn switches this object off and
 * does not bring other back.
 */
using UnityEngine;

public class TowerEffectController : MonoBehaviour
{
    /// <summary>
    /// Анимация эффекта.
    /// </summary>
    public Animator effect;
    /// <summary>
    /// Другой объект.
    /// </summary>
    public GameObject other;

    /// <summary>
    /// Событие при включении объекта.
    /// </summary>
    void OnEnable()
    {
        if (other != null)
        {
            other.SetActive(false);
        }
    }

    /// <summary>
    /// Выключить объект.
    /// </summary>
    public void DisableOn()
    {
        // Being public and parameterless, it can be hooked to an animation event.
        gameObject.SetActive(false);
    }
}
