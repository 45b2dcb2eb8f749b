/*
 * Holds one gun's stats. The four-argument set writes only type, radius, damage and price, and
 * leaves level, vFire and vBullet as they were.
 */
using UnityEngine;

public class gun_parametrs
{
    public int type;
    /****/
    public int level;
    public float radius, damage, vFire, vBullet;
    public int price;
    public void set(int type, int level, float radius, float damage, float vFire, float vBullet, int price)
    {
        this.type = type;
        this.level = level;
        this.radius = radius;
        this.damage = damage;
        this.vFire = vFire;
        this.vBullet = vBullet;
        this.price = price;
    }

    public void set(int type, float radius, float damage, int price)
    {
        this.type = type;
        this.radius = radius;
        this.damage = damage;
        this.price = price;
    }



}
