/*
 * Keeps a fire effect alive while its emitter emits. Once emission has been off for the emitter's
 * longest particle lifetime, it hides the object, so the last particles can finish. Start and init
 * both load the emitter and that lifetime, and init can be called before Start has run.
 */
using UnityEngine;

/// <summary>
/// Класс, управляющий огнём.
/// </summary>
public class fire_controller : MonoBehaviour
{

    /// <summary>
    /// Время жизни.
    /// </summary>
    float timeLife;
    /// <summary>
    /// Задаваемое время жизни.
    /// </summary>
    float timeLife0;
    /// <summary>
    /// Эллипсоидный излучатель.
    /// </summary>
    EllipsoidParticleEmitter emitter;

    /// <summary>
    /// Инициализация объекта.
    /// </summary>
    void Start()
    {
        emitter = this.GetComponent<EllipsoidParticleEmitter>();
        // The grace period is maxEnergy, the longest a particle can live; 1.2 gives 1.2 s.
        timeLife0 = emitter.maxEnergy;
    }

    /// <summary>
    /// Инициализация для бомбы 2.
    /// </summary>
    public void init()
    {
        emitter = this.GetComponent<EllipsoidParticleEmitter>();
        timeLife0 = emitter.maxEnergy;
    }

    /// <summary>
    /// Обновление.
    /// </summary>
    public void refresh()
    {
        // Refills the countdown to the full grace period.
        timeLife = timeLife0;
    }

    /// <summary>
    ///  Обновление объекта.
    /// </summary>
    void Update()
    {
        // Counting down happens only once emission has stopped.
        if (!emitter.emit)
        {
            timeLife -= Time.deltaTime;
            if (timeLife < 0)
            {
                // Deactivating stops Update, and the timer is refilled so the next activation
                // starts with a full grace period.
                this.gameObject.SetActive(false);
                timeLife = timeLife0;
            }
        }
        else
        {
            // While emitting, the timer is held full, so the countdown always starts from
            // timeLife0 when emission stops.
            refresh();
        }
    }
}
