/*
 * A rocket that flies straight along its launch angle. It bursts once it starts moving away from a
 * point scattered up to rPogreshnost on each axis around the target's position at launch. Each
 * frame collideTarget compares the squared distance with the previous frame's, and the first
 * increase calls bang. bang spawns an explosion, damages everything within rDamage through
 * multiDamage, and deactivates the rocket.
 */
using UnityEngine;

public class rocket1_controller : rocket_controller
{

    /****/
    public float rDamage;
    public float rPogreshnost;
    private Vector3 positionTarget;

    /*расстояние до цели*/
    private float distPrev = 1000000;
    /* * * * * * * * * * * * * * * * * * * * * *
     * * * * * * * *ИНИЦИАЛИЗАЦИЯ* * * * * * * *
     * * * * * * * * * * * * * * * * * * * * * * 
     * Ищем трансформ ракеты
     * Находим куда в иерархии ракеты поставить 
     * Устанавливаем расстояние взаимодействия с противниками
     * Отключаем ракету
     *                             
     */
    public override void Init(int type)
    {
        base.Init(type);
    }

    public override void Refresh(Vector3 pos, float ang, Transform newTarget, float damage, float v0)
    {
        base.Refresh(pos, ang, newTarget, damage, v0);
        // Reset so the first comparison can never trigger; e.g. squared distances of 400, 100, 25
        // and then 36 set off bang on the fourth frame.
        distPrev = float.MaxValue;
        positionTarget = (newTarget.position + new Vector3(Random.Range(-1f, 1f) * rPogreshnost, Random.Range(-1f, 1f) * rPogreshnost));
    }

    void Update()
    {
        collideTarget();
        cashTransform.Translate(v * Time.deltaTime, 0, 0);
    }

    protected override void bang(Transform position)
    {
        level_factory.createBang(cashTransform.position, 3, 7, 2 * rDamage, false);
        multiDamage(position.position, rDamage, damage);
        distPrev = 4000000f;
        gameObject.GetComponent<time_life>().refresh();
        gameObject.SetActive(false);
    }

    protected override void collideTarget()
    {
        float dist = (cashTransform.position - positionTarget).sqrMagnitude;
        if (distPrev < dist)
        {
            bang(cashTransform);
        }
        else
        {
            distPrev = dist;
        }
    }
}
