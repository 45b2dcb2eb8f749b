/*
 * Ground enemy using the same spawning scheme as the air enemy, but on level_factory.road.road
 * routes. It has its own static currentTanks list and prevRoad history and a faster turn rate of
 * 0.5.
 */
using UnityEngine;
using System.Collections.Generic;

public class tank_controller : enemies_controller {
    public static float tankRotateSpeed = 0.5f;

    public static List<int> prevRoad;

    public static List<Transform> currentTanks;

    /// <summary>
    /// currentTanks has to exist through ClearCurrentTanks before a tank is enabled; disabling
    /// removes the tank again.
    /// </summary>
    void OnEnable()
    {
        currentTanks.Add(cashTransform);
    }

    void OnDisable()
    {
        currentTanks.Remove(cashTransform);
    }

    public static void ClearCurrentTanks()
    {
        currentTanks = new List<Transform>();
    }

    
    override public void init(int type)
    {
        base.init(type);
        cashTransform.parent = level_factory.tanks.GetChild(type);
        rotationSpeed = tankRotateSpeed;
    }

    override public void refresh(int numRoad, float lives, float speed, int price)
    {
        base.refresh(numRoad, lives, speed, price);
        // The first random id is drawn before the padding; prevRoad is only read after it.
        int id = Random.Range(0, level_factory.road.road[numRoad].Count);

        if (prevRoad.Count <= numRoad)
        {
            while (prevRoad.Count <= numRoad)
            {
                prevRoad.Add(-1);
            }
        }

        // Redraws while the id matches the last route on this road, unless that road has only one
        // route.
        while (prevRoad[numRoad] == id && level_factory.road.road[numRoad].Count > 1)
        {
            id = Random.Range(0, level_factory.road.road[numRoad].Count);
        }

        prevRoad[numRoad] = id;
        road = level_factory.road.road[numRoad][id];

        cashTransform.position = road[0];

        var zAngle = Mathf.Atan2(road[1].y - road[0].y, road[1].x - road[0].x) * Mathf.Rad2Deg;
        cashTransform.rotation = Quaternion.Euler(new Vector3(0, 0, zAngle));
        

    }

    void Update()
    {
        move();
    }
}
