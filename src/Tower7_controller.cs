/*
 * A tower that fires rockets from its child transforms named "tool" in turn. init collects these
 * children, and each fire launches from the current one and advances the index, wrapping to 0
 * after the last.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tower7_controller : tower_controller {
    int currentTool = 0;
    List<Transform> tool = new List<Transform>();

    public override void init(int type, int level) {
        base.init(type, level);
        currentTool = 0;
        for (int i = 0; i < cashTransform.childCount; i++) {
            if (cashTransform.GetChild(i).name.Equals("tool"))
                tool.Add(cashTransform.GetChild(i));
        }
    }

    protected override void fire() {
        for (int i = 0; i < effects.Count; i++){
            if (effects[i] != null)
                effects[i].SetActive(true);
        }

        timeShoot = 1 / vFire;
        for (int i = 0; i < effects.Count; i++) {
            if (effects[i] != null)
                effects[i].SetActive(true);
        }

            createRocket();
    }

    void createRocket() {
        // Needs at least one tool child, or tool[0] throws. With three tools, shots come from
        // tools 0, 1, 2, 0 and so on.
        level_factory.createRocket(2, tool[currentTool].position, cashTransform.rotation.eulerAngles.z, targetTransform, damage, vBullet);
        if (currentTool < tool.Count - 1) {
            currentTool++;
        } else {
            currentTool = 0;

        }
    }

    public override float getDamageAmount() {
        // Scales damage to a 0 to 3.5 bar while damage stays within maxDamage: damage 20 with
        // maxDamage 70 gives 1.0.
        return damage * 3.5f / maxDamage;
    }

    public override float getDamageUpdateAmount() {
        // Returns 0 at the last level, because towerParametrs[type] has no next entry there.
        if (level + 1 < level_loader.towerParametrs[type].Count) {
            return level_loader.towerParametrs[type][level + 1].damage / maxDamage * 3.5f;
        }
        return 0;
    }
}
