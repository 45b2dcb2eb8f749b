/*
 * Spawns trail sprites at this object's position and rotation at a rate tied to speed. Init
 * registers the needed trail count and measures the sprite width, Refresh sets the spawn interval,
 * and Update counts down and spawns.
 */
using UnityEngine;

public class TrailCreator : MonoBehaviour {
    private int idTrail;
    private float updateTrail0;
    private float updateTrail;
    private float speed;
    
    private float size;
    private Transform cashTransform;

    public float crossAspect;
    public int needNumTrail;

    public void Init(int idTrail)
    {
        this.idTrail = idTrail;
        cashTransform = transform;
        level_loader.needTrails[idTrail] += needNumTrail;
        size = ((GameObject)Resources.Load("prefabs/trails/trail_" + idTrail)).GetComponent<SpriteRenderer>().sprite.bounds.size.x;
        size /= crossAspect;
    }

    public void Refresh(float speed)
    {
        this.speed = speed;
        updateTrail = 0;
        // The interval is the time to cover one sprite width divided by crossAspect; for example,
        // a size of 0.5 at speed 100 gives 0.005 seconds.
        updateTrail0 = size / speed;
    }

    void Update()
    {
        createTrails();
    }

    void createTrails()
    {
        updateTrail -= Time.deltaTime;
        // A spawn happens only when the timer drops below zero, and the timer is then reloaded
        // with the full interval.
        if (updateTrail < 0)
            updateTrail = updateTrail0;
        else 
            return;

        level_factory.createTrail(idTrail, cashTransform.position, cashTransform.rotation.eulerAngles.z);
    }
}
