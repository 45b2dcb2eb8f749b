/*
 * A pooled explosion built from child ellipsoid particle emitters. init files it under its type's
 * parent; for every type except 5, it also records each child's time_life and emitter with their
 * maximum size, energy, x random velocity and emission range, plus a reference size from the first
 * child. refresh moves the object, sets its lifetime to half a second and activates it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Класс управления взрывом.
/// </summary>
public class bang_controller : MonoBehaviour
{

    /// <summary>
    /// Трансформация.
    /// </summary>
    Transform cashTransform;
    /// <summary>
    /// эталонный размер.
    /// </summary>
    float size0;
    /// <summary>
    /// Время жизни.
    /// </summary>
    float time0;
    /// <summary>
    /// Размеры взрыва.
    /// </summary>
    List<float> size;
    /// <summary>
    /// Энергия взрыва.
    /// </summary>
    List<float> energy;
    /// <summary>
    /// Движение взрыва.
    /// </summary>
    List<float> velocity;
    /// <summary>
    /// Минимальная эмиссия.
    /// </summary>
    List<float> minEmission;
    /// <summary>
    /// Максимальная эмиссия.
    /// </summary>
    List<float> maxEmission;
    /// <summary>
    /// Время жизни.
    /// </summary>
    time_life timeLife0;
    /// <summary>
    /// Время жизни взрыва.
    /// </summary>
    List<time_life> bangTimeLife;
    /// <summary>
    /// Эллипсоидальный излучатель.
    /// </summary>
    List<EllipsoidParticleEmitter> bangEllipsoidParticleEmitter;

    /// <summary>
    /// Инициализация объекта.
    /// </summary>
    /// <param name="type">тип</param>
    public void init(int type)
    {
        cashTransform = transform;
        //задаём всему объекту родителя
        cashTransform.parent = level_factory.bangs.GetChild(type);
        // Every type needs a time_life on the root, because refresh writes to it.
        timeLife0 = cashTransform.GetComponent<time_life>();
        // For type 5 the per-child lists are never created and stay null.
        if (type != 5)
        {
            size = new List<float>();
            energy = new List<float>();
            velocity = new List<float>();
            minEmission = new List<float>();
            maxEmission = new List<float>();
            bangTimeLife = new List<time_life>();
            bangEllipsoidParticleEmitter = new List<EllipsoidParticleEmitter>();
            // time0 keeps the inspector lifetime before refresh overwrites it with 0.5.
            time0 = timeLife0.timeLife;
            // The lists are filled in child order, so index i in each list refers to the same
            // child.
            for (int i = 0; i < cashTransform.childCount; i++)
            {
                bangTimeLife.Add(cashTransform.GetChild(i).GetComponent<time_life>());
                // Each child must carry an EllipsoidParticleEmitter, or GetComponent yields null
                // and the reads below fail.
                bangEllipsoidParticleEmitter.Add(cashTransform.GetChild(i).
                    GetComponent<EllipsoidParticleEmitter>());
                size.Add(bangEllipsoidParticleEmitter[i].maxSize);
                energy.Add(bangEllipsoidParticleEmitter[i].maxEnergy);
                velocity.Add(bangEllipsoidParticleEmitter[i].rndVelocity.x);
                maxEmission.Add(bangEllipsoidParticleEmitter[i].maxEmission);
                minEmission.Add(bangEllipsoidParticleEmitter[i].minEmission);
            }
            // The reference size is the first child's lifetime times its x spread speed: energy
            // 1.5 with rndVelocity.x 4 gives 6. This needs at least one child.
            size0 = energy[0] * bangEllipsoidParticleEmitter[0].rndVelocity.x;
        }
    }

    /// <summary>
    /// Обновление объекта.
    /// </summary>
    /// <param name="pos">позиция</param>
    /// <param name="sizeNew">новый размер</param>
    /// <param name="coefV">коэффициент размера взрыва</param>
    public void refresh(Vector3 pos, float sizeNew, float coefV)
    {
        // Placed half a unit below pos.z.
        cashTransform.position = new Vector3(pos.x, pos.y, pos.z - 0.5f);
        // Every reuse resets the lifetime to a fixed 0.5 s, whatever the inspector set.
        timeLife0.timeLife = 0.5f;
        cashTransform.gameObject.SetActive(true);
    }
}
