/*
 * Turns a particle emitter's emission off after a set time and then restarts the countdown;
 * refresh turns emission back on. The countdown runs every frame whether or not the emitter is
 * emitting.
 */
using UnityEngine;

/// <summary>
/// Класс управления временем жизни эмитера.
/// </summary>
public class emitter_life : MonoBehaviour
{

    /// <summary>
    /// Время жизни.
    /// </summary>
    public float timeLife;
    /// <summary>
    /// Задаваемое время жизни.
    /// </summary>
    float timeLife0;
    /// <summary>
    /// Излучатель.
    /// </summary>
    EllipsoidParticleEmitter emitter;

    /// <summary>
    /// Инициализация объекта.
    /// </summary>
    void Start()
    {
        // The inspector lifetime is kept so each countdown can restart from it.
        timeLife0 = timeLife;
        emitter = this.GetComponent<EllipsoidParticleEmitter>();
    }

    /// <summary>
    /// Обновление.
    /// </summary>
    public void refresh()
    {
        // Skips objects whose emitter is missing or that have not run Start yet.
        if (emitter != null)
            emitter.emit = true;
    }

    /// <summary>
    /// Обновление объекта.
    /// </summary>
    void Update()
    {
        // With timeLife 2, emission is switched off every 2 s, including the first time after a
        // refresh that happens late in a cycle.
        timeLife -= Time.deltaTime;
        if (timeLife < 0)
        {
            // Update needs an emitter here, unlike refresh.
            emitter.emit = false;
            timeLife = timeLife0;
        }
    }
}
