/*
 * Base for pooled bombs. init runs once to cache the transform and animation and to file the
 * object under a parent for its type. setParameters can then be called repeatedly to place, arm
 * and show the bomb and start its fall animation. Subclasses override bang and fire, while
 * multiDamage does the shared area search over the live tank and ship lists and calls fire for
 * each hit, so the damage rule belongs to the subclass.
 */
using UnityEngine;

/// <summary>
/// Класс управления бомбами.
/// </summary>
public class bomb_controller : MonoBehaviour
{

    /// <summary>
    /// Цена.
    /// </summary>
    protected int price;
    /// <summary>
    /// Радиус.
    /// </summary>
    protected float r;
    /// <summary>
    /// Урон.
    /// </summary>
    protected float damage;
    /// <summary>
    /// Трансформация.
    /// </summary>
    protected Transform cashTransform;
    /// <summary>
    /// Движение.
    /// </summary>
    Animation animationMove;

    /// <summary>
    /// Установить параметры для бомбы.
    /// </summary>
    /// <param name="pos">позиция</param>
    /// <param name="r">раидус</param>
    /// <param name="damage">урон</param>
    /// <param name="price">цена</param>
    public virtual void setParameters(Vector3 pos, float r, float damage, int price)
    {
        // init must have run first, because cashTransform and animationMove are only set there.
        this.r = r;
        this.damage = damage;
        this.price = price;
        // z is forced to −1 whatever pos.z holds.
        cashTransform.position = new Vector3(pos.x, pos.y, -1);
        gameObject.SetActive(true);
        // анимация падения
        animationMove.Play("bomb_fall");
    }

    /// <summary>
    /// Инициализация объекта.
    /// </summary>
    /// <param name="type">тиа объекта</param>
    public virtual void init(int type)
    {
        cashTransform = transform;
        // задаём всему объекту родителя
        cashTransform.parent = level_factory.bombs.GetChild(type);

        // The loop starts at 1, so each bomb raises level_loader.needBangs by one for every bang
        // type except 0.
        for (int i = 1; i < level_factory.bangs.childCount; i++)
        {
            level_loader.needBangs[i]++;
        }

        // компонент анимации
        animationMove = this.GetComponent<Animation>();
    }

    /// <summary>
    /// Воспроизведение. Вызвать огонь в случае транспортного средства.
    /// </summary>
    /// <param name="tank">транспортное средство</param>
    protected virtual void fire(Transform tank)
    {
    }

    /// <summary>
    /// Вызвать взрыв.
    /// </summary>
    /// <param name="coefV">коэффициент размера взрыва</param>
    public virtual void bang(float coefV)
    {

    }

    /// <summary>
    /// Нанести всем объектам окружающий урон.
    /// </summary>
    /// <param name="pos">позиция</param>
    /// <param name="r">радиус</param>
    /// <param name="damage">урон</param>
    protected void multiDamage(Vector3 pos, float r, float damage)
    {
        // Comparing squared distances avoids a square root. For example, with r = 2 and sqrR = 4,
        // a target offset by (1.5, 1.5) at the same z has a squared distance of 4.5, so it passes
        // both axis checks but is missed.
        float sqrR = r * r;
        float sqrDist;

        // для всех транспортных средств
        for (int i = tank_controller.currentTanks.Count - 1; i >= 0; i--)
        {
            // Iterating from the end means that removals from the list during fire only touch
            // indices already visited.
            Transform tank = tank_controller.currentTanks[i];
            // координата x на экране
            if (Mathf.Abs(tank.position.x - cashTransform.position.x) < r)
            {
                // координата y на экране
                if (Mathf.Abs(tank.position.y - cashTransform.position.y) < r)
                {
                    // квадрат расстояния
                    sqrDist = (cashTransform.position - tank.position).sqrMagnitude;
                    // The axis checks above cheaply reject far targets; this check keeps only
                    // targets strictly inside the sphere, and the z difference counts too, so a
                    // target exactly at distance r is not hit.
                    if (sqrDist < sqrR)
                    {
                        fire(tank);
                    }
                }
            }
        }

        // для всех кораблей
        for (int i = ship_controller.currentShips.Count - 1; i >= 0; i--)
        {
            // Ships go through the same test and the same fire override as tanks, so a subclass's
            // fire must handle both kinds.
            Transform tank = ship_controller.currentShips[i];
            // координата x на экране
            if (Mathf.Abs(tank.position.x - cashTransform.position.x) < r)
            {
                // координата y на экране
                if (Mathf.Abs(tank.position.y - cashTransform.position.y) < r)
                {
                    // квадрат расстояния
                    sqrDist = (cashTransform.position - tank.position).sqrMagnitude;
                    if (sqrDist < sqrR)
                    {
                        fire(tank);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Получить цену.
    /// </summary>
    /// <returns>цена</returns>
    public int getPrice()
    {
        // Returns whatever the last setParameters call passed, or 0 before any call.
        return price;
    }
}
