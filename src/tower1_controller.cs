/*
 * Launcher tower: init gathers the children named "tool" as launch points and counts one needed
 * rocket of kind 0 for each. Every shot asks level_factory for a type-0 rocket at the next launch
 * point in turn. The rocket is angled along the tower's z rotation and aimed at the current
 * target.
 */
using UnityEngine;
using System.Collections.Generic;

public class tower1_controller : tower_controller
{

    /*текущий гранатомет*/
    private int currentTool;
    /*гранатомет*/
    private List<Transform> tool = new List<Transform>();

    public override void init(int type, int level)
    {
        base.init(type, level);
        currentTool = 0;
        for (int i = 0; i < cashTransform.childCount; i++)
        {
            if (cashTransform.GetChild(i).name.Equals("tool"))
            {
                level_loader.needRockets[0]++;
                tool.Add(cashTransform.GetChild(i));
            }
        }
    }

    protected override void fire()
    {
        timeShoot = 1 / vFire;

        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i] != null)
            {
                effects[i].SetActive(true);
            }
        }
        createRocket();
    }

    /*создать ракету*/
    private void createRocket()
    {
        level_factory.createRocket(0, tool[currentTool].position, cashTransform.rotation.eulerAngles.z, targetTransform, damage, vBullet);
        // Cycles through the launch points: with three tools the index goes 0, 1, 2, 0.
        if (currentTool < tool.Count - 1)
        {
            currentTool++;
        }
        else currentTool = 0;
    }

}
