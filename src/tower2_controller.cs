/*
 * Slowing tower that uses a legacy particle emitter child named "snow" instead of projectiles.
 * setParameters sets particle lifetime so particles reach about the range edge. fire turns
 * emission on and slows each tank or ship overlapping a particle with alpha above 0.5, passing
 * damage as the slow amount. searchTarget turns emission off. The tower menu gets zero damage
 * values.
 */
using UnityEngine;

public class tower2_controller : tower_controller
{

    private EllipsoidParticleEmitter snowEmitter;
    protected override void SetWarParametrsWithAbility()
    {
        
    }

    public override void ActivateBonus(Bonuses bonus)
    {
        switch (bonus)
        {
            case Bonuses.Damage:
                // Doubles the slow strength; other bonuses change nothing here.
                damage *= 2f;
                break;
            default: 
                break;
        }
    }

    public override void init(int type, int level)
    {
        base.init(type, level);
        snowEmitter = cashTransform.FindChild("snow").GetComponent<EllipsoidParticleEmitter>();
    }

    public override float getDamageAmount()
    {
        return 0;
    }

    public override float getDamageUpdateAmount()
    {
        return 0;
    }

    public override void setParameters(Quaternion rotation, Vector3 pos, float r, float damage, float vFire, float vBullet, int price)
    {
        base.setParameters(rotation, pos, r, damage, vFire, vBullet, price);
        // Lifetime is the distance from the emitter to the range edge divided by outward speed;
        // e.g. r 300, offset 50 and speed 100 give 2.5 s max and 2 s min.
        snowEmitter.maxEnergy = (r - snowEmitter.transform.localPosition.x) / snowEmitter.localVelocity.x;
        snowEmitter.minEnergy = snowEmitter.maxEnergy * 0.8f;
    }
    protected override void searchTarget()
    {
        snowEmitter.emit = false;
        base.searchTarget();
    }

    protected override void fire()
    {
        timeShoot = 1 / vFire;
        if (!snowEmitter.gameObject.activeSelf)
        {
            snowEmitter.gameObject.SetActive(true);
        }
        snowEmitter.emit = true;
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i] != null)
            {
                effects[i].SetActive(true);
            }
        }
        for (int i = 0; i < snowEmitter.particleCount; i++)
        {
            Particle particle = snowEmitter.particles[i];
            for (int j = tank_controller.currentTanks.Count - 1; j >= 0; j--)
            {
                Transform tank = tank_controller.currentTanks[j];
                // Overlap is a box of half-width (30 + size)/2 per axis; e.g. size 10 needs both
                // gaps under 20. A unit inside several particles gets slow once per particle.
                if (Mathf.Abs(tank.position.x - particle.position.x) < (30 + particle.size) / 2)
                {
                    if (Mathf.Abs(tank.position.y - particle.position.y) < (30 + particle.size) / 2)
                    {
                        if (particle.color.a > 0.5f)
                        {
                            tank.GetComponent<tank_controller>().slow(damage);
                        }
                    }
                }
            }
            for (int j = ship_controller.currentShips.Count - 1; j >= 0; j--)
            {
                Transform tank = ship_controller.currentShips[j];
                if (Mathf.Abs(tank.position.x - particle.position.x) < (30 + particle.size) / 2)
                {
                    if (Mathf.Abs(tank.position.y - particle.position.y) < (30 + particle.size) / 2)
                    {
                        if (particle.color.a > 0.5f)
                        {
                            tank.GetComponent<ship_controller>().slow(damage);
                        }
                    }
                }
            }
        }
    }
}
