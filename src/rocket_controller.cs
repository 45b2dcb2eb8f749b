/*
 * Base for pooled rockets. Init runs once: it parents the rocket under its type's group in
 * level_factory.rockets, counts the explosions it needs, squares the collision radius, readies the
 * trails and deactivates the object. Refresh reactivates it with a launch pose, target, speed and
 * damage. Subclasses move it in Update and use findNewTarget, collideTarget and multiDamage, which
 * scan the static tank, ship and plane lists, and override bang for the hit effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class rocket_controller : MonoBehaviour
{

    /****/
    protected int type;

    /// <summary>
    /// v is distance per second (100 × the speed factor given to Refresh). r is the search range
    /// and sqR its square; the base never sets them, so findNewTarget finds nothing until a
    /// subclass does. e.g. r 300 gives sqR 90000.
    /// </summary>
    protected float v, r, damage, sqR;
    protected Transform cashTransform;
    protected Transform targetTransform;
    /// <summary>
    /// Add ships and planes to the target search and the area damage; tanks are always included.
    /// </summary>
    public bool isAirTypeTargetFind, isShipTypeTargetFind;

    /*расстояние взаимодействия*/
    protected int distCollide;
    public int distCollideRoot;           /*EDCF88 color of trail*/
    public List<Transform> trail;/*для существующих ракет и волны*/
    public int idTrail;
    /* * * * * * * * * * * * * * * * * * * * * *
     * * * * * * * *ИНИЦИАЛИЗАЦИЯ* * * * * * * *
     * * * * * * * * * * * * * * * * * * * * * * 
     * Ищем трансформ ракеты
     * Находим куда в иерархии ракеты поставить 
     * Устанавливаем расстояние взаимодействия с противниками
     * Отключаем ракету                       
     */
    public virtual void Init(int type)
    {
        cashTransform = transform;
        this.type = type;
        transform.parent = level_factory.rockets.GetChild(type);
        // Starts at 1, so child 0 of level_factory.bangs is not counted; each rocket adds one to
        // every other explosion kind in level_loader.needBangs.
        for (int i = 1; i < level_factory.bangs.childCount; i++)
        {
            level_loader.needBangs[i]++;
        }

        distCollide = distCollideRoot * distCollideRoot;
        for (int i = 0; i < trail.Count; i++)
        {
            trail[i].GetComponent<TrailCreator>().Init(idTrail);
        }
        gameObject.SetActive(false);
    }

    /*Освежить ракету для использования*/
    public virtual void Refresh(Vector3 pos, float ang, Transform newTarget, float damage, float v0)
    {
        cashTransform.gameObject.SetActive(true);
        cashTransform.position = pos;
        cashTransform.rotation = Quaternion.Euler(0, 0, ang);
        targetTransform = newTarget;
        // e.g. v0 3 gives 300 units per second, and the trails get the same speed.
        v = 100 * v0;
        this.damage = damage;
        for (int i = 0; i < trail.Count; i++)
        {
            trail[i].GetComponent<TrailCreator>().Refresh(v);
        }
    }
    /*Ищем новую цель*/
    protected void findNewTarget()
    {
        bool isFind = false;
        // Starting the best distance at sqR limits the search to the range circle, and a per-axis
        // box check with r runs first. A later candidate replaces the target only if strictly
        // closer, so on a tie the one checked first stays. If nothing is in range, targetTransform
        // keeps its previous value.
        float curR = sqR, curD;
        /*tanks*/
        for (int i = tank_controller.currentTanks.Count - 1; i >= 0; i--)
        {
            Transform tank = tank_controller.currentTanks[i];
            if (Mathf.Abs(tank.position.x - cashTransform.position.x) < r)
            {
                if (Mathf.Abs(tank.position.y - cashTransform.position.y) < r)
                {
                    curD = (cashTransform.position - tank.position).sqrMagnitude;
                    if (curD < curR)
                    {
                        curR = curD;
                        targetTransform = tank;
                        isFind = true;
                    }
                }
            }
        }

        /*ships*/
        if (isShipTypeTargetFind)
        {
            for (int i = ship_controller.currentShips.Count - 1; i >= 0; i--)
            {
                Transform ship = ship_controller.currentShips[i];
                if (Mathf.Abs(ship.position.x - cashTransform.position.x) < r)
                {
                    if (Mathf.Abs(ship.position.y - cashTransform.position.y) < r)
                    {
                        curD = (cashTransform.position - ship.position).sqrMagnitude;
                        if (curD < curR)
                        {
                            curR = curD;
                            targetTransform = ship;
                            isFind = true;
                        }
                    }
                }
            }
        }

        /*planes*/
        if (isAirTypeTargetFind)
        {
            for (int i = plane_controller.currentPlanes.Count - 1; i >= 0; i--)
            {
                Transform plane = plane_controller.currentPlanes[i];
                if (Mathf.Abs(plane.position.x - cashTransform.position.x) < r)
                {
                    if (Mathf.Abs(plane.position.y - cashTransform.position.y) < r)
                    {
                        curD = (cashTransform.position - plane.position).sqrMagnitude;
                        if (curD < curR)
                        {
                            curR = curD;
                            targetTransform = plane;
                            isFind = true;
                        }
                    }
                }
            }
        }

        if (isFind)
        {
            gameObject.GetComponent<time_life>().refresh();
        }
    }

    protected virtual void collideTarget()
    {
        // Needs a non-null targetTransform. Axis checks reject far targets before the squared
        // test; e.g. distCollideRoot 20 needs both axis gaps under 20 and a squared distance under
        // 400.
        if (Mathf.Abs(cashTransform.position.y - targetTransform.position.y) < distCollideRoot)
        {
            if (Mathf.Abs(cashTransform.position.x - targetTransform.position.x) < distCollideRoot)
            {
                if ((cashTransform.position - targetTransform.position).sqrMagnitude < distCollide)
                {
                    // The rocket is deactivated before bang runs; bang still receives the target
                    // transform.
                    gameObject.GetComponent<time_life>().refresh();
                    gameObject.SetActive(false);
                    bang(targetTransform);
                }
            }
        }
    }
    protected virtual void bang(Transform tank)
    {

    }

    /*создать взрыв от ракеты, и кого-то ранить*/
    protected virtual void fire(Transform tank)
    {

    }

    /// <summary>
    /// Hits every tank, and planes or ships when their flags are set, within r of the rocket's
    /// current position. Here r is the blast radius and hides the field. e.g. r 50: a tank offset
    /// (30, 30) has a squared distance of 1800, under 2500, so it is hit.
    /// </summary>
    protected void multiDamage(Vector3 pos, float r, float damage)
    {
        float sqR = r * r;
        for (int i = tank_controller.currentTanks.Count - 1; i >= 0; i--)
        {
            Transform tank = tank_controller.currentTanks[i];
            if (Mathf.Abs(tank.position.x - cashTransform.position.x) < r)
            {
                if (Mathf.Abs(tank.position.y - cashTransform.position.y) < r)
                {
                    float curD = (cashTransform.position - tank.position).sqrMagnitude;
                    if (curD < sqR)
                    {
                        tank.GetComponent<enemies_controller>().lifeLine.GetComponent<life_line>().setDamage(damage);
                    }
                }
            }
        }
        if (isAirTypeTargetFind)
        {
            for (int i = plane_controller.currentPlanes.Count - 1; i >= 0; i--)
            {
                Transform plane = plane_controller.currentPlanes[i];
                if (Mathf.Abs(plane.position.x - cashTransform.position.x) < r)
                {
                    if (Mathf.Abs(plane.position.y - cashTransform.position.y) < r)
                    {
                        float curD = (cashTransform.position - plane.position).sqrMagnitude;
                        if (curD < sqR)
                        {
                            plane.GetComponent<enemies_controller>().lifeLine.GetComponent<life_line>().setDamage(damage);
                        }
                    }
                }
            }
        }
        if (isShipTypeTargetFind)
        {
            /*ships*/
            for (int i = ship_controller.currentShips.Count - 1; i >= 0; i--)
            {
                Transform tank = ship_controller.currentShips[i];
                if (Mathf.Abs(tank.position.x - cashTransform.position.x) < r)
                {
                    if (Mathf.Abs(tank.position.y - cashTransform.position.y) < r)
                    {
                        float curD = (cashTransform.position - tank.position).sqrMagnitude;
                        if (curD < sqR)
                        {
                            tank.GetComponent<enemies_controller>().lifeLine.GetComponent<life_line>().setDamage(damage);
                        }
                    }
                }
            }
        }
    }
}
