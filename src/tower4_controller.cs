/*
 * Rocket turret with several launch points, found by child name at init and fired in turn. Each
 * launch point has its own cooldown: rockets in a volley leave 0.1 s apart, and the full 1 / vFire
 * reload is charged only after the last one. It turns more slowly than the base tower, and when
 * the target leaves range it searches again at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class tower4_controller : tower_controller {

    private List<Transform> tool = new List<Transform>();
    private int currentTool;
    /// <summary>
    /// One cooldown per launch point, indexed the same as tool.
    /// </summary>
    private List<float> timeShootCur = new List<float>();
    private float minDeltaTimeShoot;

    public override void init(int type, int level) {
        base.init(type, level);
        minDeltaTimeShoot = 0.1f;
        currentTool = 0;
        for (int i = 0; i < this.cashTransform.childCount; i++) {
            if (cashTransform.GetChild(i).name.Equals("tool")) {
                level_loader.needRockets[1]++;
                tool.Add(cashTransform.GetChild(i));
                level_loader.needRockets[1]++;
                timeShootCur.Add(0);
            }
        }
    }



    protected override void timeShootUpdate () {
        for (int i = 0; i < tool.Count; i++) {
            if (timeShootCur[i] > 0) {
                timeShootCur[i] -= Time.deltaTime;
            }
        }
    }

    protected override void fire() {
        // Arms the point that fires next: with 3 points and vFire 0.5, points 0, 1 and 2 fire 0.1
        // s apart, and the shot from point 2 makes point 0 wait 2 s.
        if (currentTool + 1 == tool.Count) {
            timeShootCur[0] = 1 / vFire;
        } else {
            timeShootCur[currentTool + 1] = minDeltaTimeShoot;
        }     
        createRocket();
    }

    protected override void attackTarget() {
        if ((cashTransform.position - targetTransform.position).sqrMagnitude > sqR || !targetTransform.gameObject.activeSelf) {
            targetTransform = null;
            searchTarget();
        } else {
            float ang = Mathf.Atan2(targetTransform.position.y - cashTransform.position.y, targetTransform.position.x - cashTransform.position.x) * Mathf.Rad2Deg;
            if (ang < 0) ang += 360;
            if (Mathf.Abs(cashTransform.eulerAngles.z - ang) > 5) {
                // Turns at 150 degrees per second instead of the base rotateSpeed.
                cashTransform.rotation = Quaternion.RotateTowards(cashTransform.rotation, Quaternion.Euler(0, 0, ang), 150 * Time.deltaTime);
            } else {
                cashTransform.rotation = Quaternion.Euler(0, 0, ang);
            }
            if (timeShootCur[currentTool] <= 0) {
                if (Mathf.Abs(cashTransform.eulerAngles.z - ang) < 5) {
                    fire();
                }
            }
        }
    }

    private void createRocket() {
        level_factory.createRocket(1, tool[currentTool].position, cashTransform.rotation.eulerAngles.z, targetTransform, damage, vBullet);      
        if (currentTool < tool.Count - 1) {
            currentTool++;
        } else {
            currentTool = 0;
        }      
    }

    public override float getSpeedAmount()
    {
        // The menu rate counts every launch point: 3 points at vFire 2 give 3 * 2 / 10 = 0.6.
        return tool.Count * vFire / 10;
    }
}
