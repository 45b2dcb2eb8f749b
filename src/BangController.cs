/*
 * A pooled sprite explosion. Init files it under its type's parent and records the sprite's native
 * width. Refresh places it and scales it to a requested width with ±10% jitter. It can also turn
 * it to a random angle and slow its animation for larger blasts before showing it. DeActivate
 * hides it again.
 */
using UnityEngine;

/// <summary>
/// Класс, управляющий взрывами.
/// </summary>
public class BangController : MonoBehaviour
{
    /// <summary>
    /// Трансформация.
    /// </summary>
    Transform cashTransform;
    /// <summary>
    /// Размер по x мала эталоном.
    /// </summary>
    float size0;
    /// <summary>
    /// Анимация.
    /// </summary>
    Animator animator;
    /// <summary>
    /// Поворот в случайном направлении.
    /// </summary>
    public bool isRndRotation;

    /// <summary>
    /// Инициализация объекта.
    /// </summary>
    /// <param name="type">тип</param>
    public void Init(int type)
    {
        cashTransform = transform;
        // задаём всему объекту родителя
        cashTransform.parent = level_factory.bangs.GetChild(type);
        // компонент 
        animator = this.GetComponent<Animator>();
        // размер по x эталонный
        size0 = this.GetComponent<SpriteRenderer>().sprite.bounds.size.x;
    }

    /// <summary>
    /// Перезапись.
    /// </summary>
    /// <param name="pos">позиция</param>
    /// <param name="sizeNew">новый размер</param>
    /// <param name="isRelationTime">проигрывать ли анимацию в зависмости от размера</param>
    public void Refresh(Vector3 pos, float sizeNew, bool isRelationTime)
    {
        // The requested width is capped at 200 before jitter, so the final width is at most 220.
        if (sizeNew > 200)
        {
            sizeNew = 200;
        }
        sizeNew *= Random.Range(0.9f, 1.1f);
        // Placed one unit below pos.z.
        cashTransform.position = new Vector3(pos.x, pos.y, pos.z - 1f);
        // Uniform scale from width: a sprite 1 unit wide asked for 6 units gets scale 6. This
        // needs Init to have set size0.
        cashTransform.localScale = new Vector3(sizeNew / size0, sizeNew / size0, 1);
        if (isRndRotation)
        {
            // The integer Random.Range gives whole degrees from 0 to 359.
            cashTransform.localRotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
        }
        if (isRelationTime)
        {
            // The speed is the inverse of the scale, clamped to between 2/3 and 1. Scale 1.2 plays
            // at 0.83, any scale of 1.5 or more plays at 0.667, and blasts smaller than the sprite
            // never play faster than normal.
            animator.speed = size0 / sizeNew;
            animator.speed = Mathf.Clamp(animator.speed, 0.6666660f, 1);
        }
        // Activated last, so position, scale and speed are already set when the object appears.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Выключение объекта.
    /// </summary>
    public void DeActivate()
    {
        gameObject.SetActive(false);
    }
}
