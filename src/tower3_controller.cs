/*
 * Flame turret: while it holds a target its particle emitter stays on, and each shot checks every
 * live flame particle against every tank and ship, damaging and slowing each enemy a particle
 * overlaps. setParameters sets particle lifetime from the range so flames die at its edge.
 * searchTarget switches emission off whenever the target is lost. After each shot a hit ratio
 * shared by all towers of this type is updated.
 */
using System;
using UnityEngine;

public class tower3_controller : tower_controller {

    private EllipsoidParticleEmitter fireEmitter;
    private int numHits;
    private int numShots;

    /// <summary>
    /// Shared by every instance: each fire call overwrites it with that tower's own particle hits
    /// divided by its own shots, so 45 hits over 15 shots gives 3.
    /// </summary>
    public static float hitRatio;

    protected override void SetWarParametrsWithAbility()
    {
    }

    /// <summary>
    /// Only the damage bonus applies; a speed bonus is ignored, so this tower's fire rate never
    /// doubles.
    /// </summary>
    public override void ActivateBonus(tower_controller.Bonuses bonus)
    {
        if (bonus == Bonuses.Damage)
        {
            this.damage *= 2;
        }
    }
    public override float getDamageAmount()
    {
        // Scaled by 20 against the base cap of 160, so damage 8 shows as 8 / 160 * 20 = 1.
        return damage / maxDamage * 20;
    }

    public override float getDamageUpdateAmount()
    {
        if (level + 1 < level_loader.towerParametrs[type].Count)
            return level_loader.towerParametrs[type][level + 1].damage / maxDamage * 20;
        else
            return 0;
    }

    public override void init(int type, int level) {
        base.init(type, level);       
        fireEmitter = this.cashTransform.FindChild("fire").GetComponent<EllipsoidParticleEmitter>();
    }

    public override void setParameters(Quaternion rotation, Vector3 pos, float r, float damage, float vFire, float vBullet, int price)
    {
        base.setParameters(rotation, pos, r, damage, vFire, vBullet, price);      
        // Lifetime is the distance from the nozzle to the range edge divided by the outward speed:
        // range 100, nozzle at x 10 and speed 30 give 3 s, and the minimum becomes 2.4 s.
        fireEmitter.maxEnergy = (r - fireEmitter.transform.localPosition.x) / fireEmitter.localVelocity.x;
        fireEmitter.minEnergy = fireEmitter.maxEnergy * 0.8f;
    }

    protected override void searchTarget() {
        fireEmitter.emit = false;
        base.searchTarget();
    }

    protected override void fire() {
        timeShoot = 1 / vFire;        
        if (!fireEmitter.gameObject.activeSelf) {
            fireEmitter.gameObject.SetActive(true);
        }
        fireEmitter.emit = true;

        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i] != null)
                effects[i].SetActive(true);
        }

        // Damage is dealt per overlapping particle, so an enemy inside several flame particles is
        // hit several times in one shot; iterating lists from the end keeps indices valid if an
        // enemy leaves a list mid-loop.
        for (int i = 0; i < fireEmitter.particleCount; i++) {            
            Particle p = fireEmitter.particles[i];                                           
            for (int j = tank_controller.currentTanks.Count - 1;j >= 0; j--) {
                Transform tank = tank_controller.currentTanks[j];
                // Box test: the centres must be closer than half of 30 plus the particle size on
                // both axes, and only particles above half opacity count.
                if (Mathf.Abs(tank.position.x - p.position.x) < (30 + p.size) / 2) {
                    if (Mathf.Abs(tank.position.y - p.position.y) < (30 + p.size) / 2) {
                        if (p.color.a > 0.5f) {
                            numHits++;
                            tank.GetComponent<enemies_controller>().returnAgility(3);
                            tank.GetComponent<enemies_controller>().lifeLine.GetComponent<life_line>().setDamage(damage);
                        }
                    }
                }
            }
            for (int j = ship_controller.currentShips.Count - 1; j >= 0; j--) {
                Transform ship = ship_controller.currentShips[j];
                if (Mathf.Abs(ship.position.x - p.position.x) < (30 + p.size) / 2) {
                    if (Mathf.Abs(ship.position.y - p.position.y) < (30 + p.size) / 2) {
                        if (p.color.a > 0.5f) {
                            numHits++;
                            ship.GetComponent<enemies_controller>().returnAgility(3);
                            ship.GetComponent<enemies_controller>().lifeLine.GetComponent<life_line>().setDamage(damage);
                        }
                    }
                }
            }
        }
        numShots++;
        hitRatio = (float)numHits / numShots;
    }
}
