/*
 * Base class for enemies moving along a list of waypoints. init creates per-instance children
 * (smoke emitter, life bar, trail creators). refresh respawns the enemy with speed, lives and
 * price. move steers toward road[k], advances k within distToNextSegment, and takes a player life
 * at the last point. Slowing is held in slowCoef between 0 and 1, which cuts speed by up to half,
 * tints the sprite and wears off a little each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class enemies_controller : MonoBehaviour {
    /// <summary>
    /// Static sum of every slow amount applied to any enemy. A slow on an enemy already at slowCoef
    /// 1 is not counted.
    /// </summary>
    static public float totalFreeze = 0;

    protected float v;
    protected float v0;

    protected List<Vector3> road = new List<Vector3>();

    /// <summary>
    /// Index of the waypoint being approached. It starts at 1 because the subclasses place the
    /// enemy on road[0].
    /// </summary>
    protected int k = 1;

    protected Transform cashTransform;
    protected float slowCoef;
    protected SpriteRenderer rendererSprite;
    protected int price;

    public float distToNextSegment;
    protected float distToNextSegmentSq;

    public Transform lifeLine;
    public List<Transform> trail;
    protected float rotationSpeed;
    public int idTrail;

    public Transform lifeEmmiter;

    virtual public void init(int type)
    {
        cashTransform = transform;
        rendererSprite = GetComponent<SpriteRenderer>();
        v = 0;
        v0 = 0;
        lifeEmmiter = Instantiate(lifeEmmiter);
        lifeEmmiter.SetParent(cashTransform.FindChild("smoke"));
        lifeLine = Instantiate(lifeLine);
        lifeLine.SetParent(cashTransform);
        lifeLine.GetComponent<life_line>().init();
        slowCoef = 0;
        rendererSprite.color = Color.white;
        // Squared once here, so move can compare sqrMagnitude without a square root.
        distToNextSegmentSq = distToNextSegment * distToNextSegment;
        for (int i = 0; i < trail.Count; i++)
            trail[i].GetComponent<TrailCreator>().Init(idTrail);
    }

    virtual public void refresh(int numRoad, float lives, float speed, int price)
    {
        // Speed is scaled by 100, and trails receive the scaled value so their spawn interval
        // matches it.
        v0 = speed * 100;
        v = v0;
        this.price = price;
        lifeLine.GetComponent<life_line>().refresh(lives);
        gameObject.SetActive(true); 
        k = 1;
        slowCoef = 0;
        rendererSprite.color = Color.white;
        for (int i = 0; i < trail.Count; i++)
            trail[i].GetComponent<TrailCreator>().Refresh(v);
    }

    virtual public void returnAgility(float coef)
    {
        // Speed uses slowCoef from before this call's recovery; slowCoef 1 gives half speed and
        // 0.5 gives three quarters.
        v = v0 - v0 * slowCoef / 2;
        if (slowCoef == 0)
            return;

        // Each call recovers coef*0.014. move passes 0.6, so a full slow of 1 wears off in about
        // 120 frames.
        slowCoef -= coef * 0.014f;
        if (slowCoef < 0)
        {
            slowCoef = 0;
            v = v0;
            rendererSprite.color = Color.white;
        }
        else
            rendererSprite.color = new Color(1 - slowCoef / 2, 1 - slowCoef / 2, 1);
    }

    virtual public void slow(float coef)
    {
        if (slowCoef == 1)
            return;
        slowCoef += coef;
        totalFreeze += coef;
        
        // Clamped to 1, while totalFreeze keeps the unclamped amount.
        if (slowCoef > 1)
            slowCoef = 1;
       
    }

    virtual protected void move()
    {
        // Cheap per-axis checks come before the exact squared-distance test.
        if (Mathf.Abs(cashTransform.position.y - road[k].y)<distToNextSegment)
            if (Mathf.Abs(cashTransform.position.x - road[k].x) < distToNextSegment)
                if ((cashTransform.position - road[k]).sqrMagnitude < distToNextSegmentSq)
                {
                    k++;
                    // At the last waypoint the enemy is deactivated and the player loses one life.
                    // At zero lives the lose menu is found by path and shown.
                    if (k == road.Count)
                    {
                        deActivate();
                        interface_controller.life--;
                        interface_controller.setLife();
                        if (interface_controller.life == 0)
                        {
                            Debug.Log("LOSE");
                            GameObject.Find("Interface Camera/Canvas").transform.Find("Lose_menu").gameObject.SetActive(true);
                        }
                        return;
                    }
                }
        // Turns toward road[k] at rotationSpeed*v degrees per second and then moves forward along
        // local x. Turn rate scales with speed, so the turning radius does not depend on v.
        var zAngle = Mathf.Atan2(road[k].y - cashTransform.position.y, road[k].x - cashTransform.position.x) * Mathf.Rad2Deg;

        cashTransform.rotation = Quaternion.RotateTowards(cashTransform.rotation, Quaternion.Euler(new Vector3(0, 0, zAngle)), rotationSpeed * v * Time.deltaTime);

        cashTransform.Translate(Time.deltaTime * v, 0, 0);
        returnAgility(0.6f);

    }

    /// <summary>
    /// Each call lowers road_controller.currentWaveEnemiesCount by one.
    /// </summary>
    public void deActivate()
    {
        road_controller.currentWaveEnemiesCount--;
        gameObject.SetActive(false);
    }

    public int getPrice()
    {
        return price;
    }
}
