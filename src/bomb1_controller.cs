/*
 * A bomb that, when set off, spawns bang type 3 at its position at twice its radius and deals its
 * full damage to every tank and ship inside that radius. It then deactivates itself for reuse and
 * leaves initialisation to the base class.
 */
using UnityEngine;

/// <summary>
/// Класс, отвечающий за бомбу 1.
/// </summary>
public class bomb1_controller : bomb_controller
{
    /// <summary>
    /// Инициализация объекта.
    /// </summary>
    /// <param name="type">тип</param>
    public override void init(int type)
    {
        // родительская инициализация
        base.init(type);

    }

    /// <summary>
    /// Вызвать взрыв.
    /// </summary>
    /// <param name="coefV">коэффициент размера взрыва</param>
    public override void bang(float coefV)
    {
        // взрыв бомбы
        level_factory.createBang(transform.position, 3, level_factory.bangs.childCount, r * 2.0f, true);

        // нанесение урона
        multiDamage(transform.position, r, damage);

        // выключить объект
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Воспламенение - нанесение урона.
    /// </summary>
    /// <param name="tank">транспонтное средство</param>
    protected override void fire(Transform tank)
    {
        // Every target passed in must carry an enemies_controller whose lifeLine has a life_line
        // component, ships included.
        tank.GetComponent<enemies_controller>().lifeLine.GetComponent<life_line>().setDamage(damage);
    }
}
