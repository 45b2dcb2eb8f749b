/*
 * Lightning turret that keeps one flash object running from its tool point to the current target.
 * fire creates a new flash only when none exists or the existing one starts from another point.
 * When the target is lost, Update hides and drops the flash before searching again.
 */
using UnityEngine;

public class tower5_controller : tower_controller {

    private Transform flash;
    public Transform toolTransform;

    public override void init(int type, int level) {
        base.init(type, level);       
        // Adds 6 to level_loader.needFlash[0] for every tower initialised.
        for (int i = 0; i < 6; i++) {
            level_loader.needFlash[0]++;
        }
    }

    public override float getDamageAmount()
    {
        // Scaled by 5 against the base cap of 160, so damage 32 shows as 1.
        return damage / maxDamage * 5;
    }

    public override float getDamageUpdateAmount()
    {
        if (level + 1 < level_loader.towerParametrs[type].Count)
            return level_loader.towerParametrs[type][level + 1].damage / maxDamage * 5;
        else
            return 0;
    }

    protected override void Update() {
        if (targetTransform == null) {
            if (flash != null) {
                flash.gameObject.SetActive(false);
            }
            flash = null;
            searchTarget();
        } else {
            attackTarget();
        }
        timeShootUpdate();
    }

    protected override void fire() {
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i] != null)
                effects[i].SetActive(true);
        }

        if (flash == null) {
            flash = level_factory.createFlash(0, toolTransform, targetTransform, cashTransform, null, damage, vFire, sqR, 1);
        } else if (flash.GetComponent<flash_bullet>().from!=toolTransform) {
            flash = null;
            flash = level_factory.createFlash(0, toolTransform, targetTransform, cashTransform, null, damage, vFire, sqR, 1);
        }   
    }
}
