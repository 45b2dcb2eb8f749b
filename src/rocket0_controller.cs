using UnityEngine;

public class rocket0_controller : rocket_controller
{

    /****/
    private float angv;

    /* * * * * * * * * * * * * * * * * * * * * *
     * * * * * * * *ИНИЦИАЛИЗАЦИЯ* * * * * * * *
     * * * * * * * * * * * * * * * * * * * * * * 
     * Ищем трансформ ракеты
     * Находим куда в иерархии ракеты поставить 
     * Устанавливаем расстояние взаимодействия с противниками
     * Отключаем ракету                       
     */
    public override void Init(int type)
    {
        base.Init(type);
        r = 250 + 50;
        sqR = r * r;
    }

    /*Освежить ракету для использования*/
    public override void Refresh(Vector3 pos, float ang, Transform newTarget, float damage, float v0)
    {
        base.Refresh(pos, ang, newTarget, damage, v0);
        angv = 1.75f * v;
    }

    /**********************************************
     * * * * * * * * поведение ракеты * * * * * * * 
     * Если есть цель:                             
     * Если она не активна, второй вариант         
     *   Ищем новую                                
     * Иначе                                       
     *   Задаем ракете цель                        
     *   Ракета меняет свой угол                   
     *   Ищем колизию с целью                      
     * Иначе                                       
     * Ищем новую цель                             
     * Ускоряем ракету                             
     * Moves to tank                               
     */
    void Update()
    {
        if (targetTransform != null)
        {
            if (!targetTransform.gameObject.activeSelf)
            {
                targetTransform = null;
                findNewTarget();
            }
            else
            {
                float newang = Mathf.Atan2(targetTransform.position.y - cashTransform.position.y, targetTransform.position.x - cashTransform.position.x) * Mathf.Rad2Deg;
                cashTransform.rotation = Quaternion.RotateTowards(cashTransform.rotation, Quaternion.Euler(0, 0, newang), angv * Time.deltaTime);
                collideTarget();
            }
        }
        else
        {
            findNewTarget();
        }
        cashTransform.Translate(v * Time.deltaTime, 0, 0);
    }

    protected override void bang(Transform tank)
    {
        if (tank.GetComponent<enemies_controller>().lifeLine.GetComponent<life_line>().setDamage(damage))
        {
            level_factory.createBang(targetTransform.position, 3, 7, 50, false);
        }
    }
}
