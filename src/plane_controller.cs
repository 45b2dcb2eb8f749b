/*
 * Air enemy. While enabled it is listed in the static currentPlanes, and it is parented under the
 * plane group for its type. On refresh it picks a random air route for the given road number,
 * avoiding the route last used on that road whenever more than one exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class plane_controller : enemies_controller {
    public static float planeRotateSpeed = 0.08f;

    public static List<int> prevRoad;

    public static List<Transform> currentPlanes;

    /// <summary>
    /// currentPlanes has to be created by ClearCurrentPlanes before any plane is enabled.
    /// </summary>
    void OnEnable()
    {
        currentPlanes.Add(cashTransform);
    }

    void OnDisable()
    {
        currentPlanes.Remove(cashTransform);
    }

    public static void ClearCurrentPlanes()
    {
        currentPlanes = new List<Transform>();
    }

    override public void init(int type)
    {
        base.init(type);
        cashTransform.parent = level_factory.planes.GetChild(type);
        rotationSpeed = planeRotateSpeed;
    }

    override public void refresh(int numRoad, float lives, float speed, int price)
    {
        base.refresh(numRoad, lives, speed, price);


        // Pads prevRoad with -1 so every road index up to numRoad has an entry; -1 matches no
        // route.
        if(prevRoad.Count<=numRoad)
        {
            while (prevRoad.Count <= numRoad)
            {
                prevRoad.Add(-1);
            }
        }

        int id = Random.Range(0, level_factory.road.airRoad[numRoad].Count);
        while(prevRoad[numRoad] == id && level_factory.road.airRoad[numRoad].Count > 1)
        {
            id = Random.Range(0, level_factory.road.airRoad[numRoad].Count);
        }

        prevRoad[numRoad] = id;
        road = level_factory.road.airRoad[numRoad][id];

        cashTransform.position = road[0];

        // Faces along the first segment at spawn, so the plane starts without turning.
        var zAngle = Mathf.Atan2(road[1].y - road[0].y, road[1].x - road[0].x) * Mathf.Rad2Deg;
        cashTransform.rotation = Quaternion.Euler(new Vector3(0, 0, zAngle));

    }

    void Update()
    {
        move();
    }
}
