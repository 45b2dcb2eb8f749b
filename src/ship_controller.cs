/*
 * Enemy ship that sits in a shared list while enabled, which is where towers look for targets. On
 * refresh it takes one of several water routes for its road number, avoiding the route the
 * previous ship on that road used. It then moves along that route every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class ship_controller : enemies_controller {

    public static float shipRotateSpeed = 0.2f;
    public static List<int> prevRoad;
    /// <summary>
    /// ClearCurrentShips must create this list before any ship is enabled, since OnEnable adds to
    /// it.
    /// </summary>
    public static List<Transform> currentShips;

    void OnEnable()
    {
        currentShips.Add(cashTransform);

    }

    void OnDisable()
    {
        currentShips.Remove(cashTransform);
    }

    public static void ClearCurrentShips()
    {
        currentShips = new List<Transform>();
    }

    public override void init(int type) {
        base.init(type);
        cashTransform.parent = level_factory.ships.GetChild(type);
        rotationSpeed = shipRotateSpeed;
    }

    //Задает начальные параметры объекту. Если необходимо задать начальные параметры разных типам 
    //одинакового, то не используется метод init(когда параметр постоянен хотя бы для двух разных типов).
    public override void refresh(int numRoad, float lives, float speed, int price) {
        base.refresh(numRoad, lives, speed, price);
        int randRoad = Random.Range(0, level_factory.road.shipRoad[numRoad].Count);
        // An entry of -1 in prevRoad means no earlier pick, so the first ship on a road accepts
        // any route; when a road has only one route, the loop below exits at once.
        if (prevRoad.Count <= numRoad)
        {
            while (prevRoad.Count <= numRoad)
            {
                prevRoad.Add(-1);
            }
        }
        while (prevRoad[numRoad] == randRoad && level_factory.road.shipRoad[numRoad].Count > 1) 
        {
            randRoad = Random.Range(0, level_factory.road.shipRoad[numRoad].Count);
        }
        prevRoad[numRoad] = randRoad;
        road = level_factory.road.shipRoad[numRoad][randRoad];
        // The ship starts at the first route point facing the second, so every route needs at
        // least two points.
        cashTransform.position = road[0];
        float angle = Mathf.Atan2(road[1].y - road[0].y, road[1].x - road[0].x) * Mathf.Rad2Deg;
        cashTransform.rotation = Quaternion.Euler(0, 0, angle);    
    }

    void Update()
    {
        move();
    }
}
