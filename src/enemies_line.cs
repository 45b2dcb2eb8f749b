/*
 * Plain data record for one spawn line of a wave: enemy type and subtype, road, lives, speed,
 * price, start time, interval, count and two ordering flags, all filled at once by set.
 */
using UnityEngine;

public class enemies_line {
    public int type;
    public int subType;
    public float lives;
    public float speed;
    public int road;
    public float timeStart;
    public float timeDelta;
    public int num;
    public int price;
    public bool waitPrevious;
    public bool last;

    public void set(int type, int subType, int road, float lives ,float speed, int price, float timeStart, float timeDelta, int num, bool waitPrevious, bool last)
    {
        this.type = type;
        this.subType = subType;
        this.road = road;
        this.lives = lives;
        this.speed = speed;
        this.price = price;
        this.timeStart = timeStart;
        this.timeDelta = timeDelta;
        this.num = num;
        this.waitPrevious = waitPrevious;
        this.last = last;
    }
}
