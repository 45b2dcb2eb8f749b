/*
 * Beam tower: init collects the child sprites named "fire" and counts one needed explosion of kind
 * 0 for each. fire stretches every beam along x to reach the target and damages it directly. It
 * spawns an explosion when setDamage returns true, then shows the effects.
 */
using UnityEngine;
using System.Collections.Generic;

public class tower0_controller : tower_controller
{

    /*радиус поражения*/
    public float sizeBang;

    /*3 звездочки*/
    private List<SpriteRenderer> fireEffects = new List<SpriteRenderer>();

    public override void init(int type, int level)
    {
        base.init(type, level);

        for (int i = 0; i < cashTransform.childCount; i++)
        {
            if (cashTransform.GetChild(i).name.Equals("fire"))
            {
                level_loader.needBangs[0]++;
                fireEffects.Add(cashTransform.GetChild(i).GetComponent<SpriteRenderer>());
            }
        }
    }

    protected override void fire()
    {
        // e.g. vFire 2 sets timeShoot to 0.5.
        timeShoot = 1 / vFire;
        float l = Vector3.Distance(targetTransform.position, cashTransform.position);
        // Needs at least one fire child. The beam starts at that child's local x offset, so the
        // offset is subtracted; e.g. distance 200, offset 20 and sprite width 60 give an x scale
        // of 3.
        l -= fireEffects[0].transform.localPosition.x;
        /*fire*/
        float size = l / fireEffects[0].sprite.bounds.size.x ;

        for (int i = 0; i < fireEffects.Count; i++)
        {
            fireEffects[i].transform.localScale = new Vector3(size, 1, 1);
            fireEffects[i].transform.gameObject.SetActive(true);
        }

        if (targetTransform.GetComponent<enemies_controller>().lifeLine.GetComponent<life_line>().setDamage(damage))
        {
            level_factory.createBang(targetTransform.position, 0, 3, sizeBang, false);
        }
        /*эффекты*/
        for (int i = 0; i < effects.Count; i++)
        {
            if (effects[i] != null)
            {
                effects[i].SetActive(true);
            }
        }
    }


}
