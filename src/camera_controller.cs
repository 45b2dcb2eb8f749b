/*
 * Drives the main camera from touch input. One finger drags the view, and two fingers pinch-zoom
 * the orthographic size around the pinch point. Every move is clamped so the view stays inside the
 * level's grass sprite. Start derives the largest zoom-out from the level and screen aspect and
 * sets the pan limits for the current size; zoomCamera recomputes those limits after each size
 * change, and moveCamera reuses them. Input is handled only while the win menu is hidden and no
 * gun icon is active, and the static SetTimeScale ties the physics step to game speed.
 */
using UnityEngine;

/// <summary>
/// Класс управления камерой.
/// </summary>
public class camera_controller : MonoBehaviour
{

    /// <summary>
    /// Трансформация.
    /// </summary>
    Transform cashTransform;
    /// <summary>
    /// Камера текущего объекта.
    /// </summary>
    Camera currentCamera;
    /// <summary>
    /// Начальный ортогональный размер камеры.
    /// </summary>
    public float ortoCurrent;
    /// <summary>
    /// Количество кадров в секунду.
    /// </summary>
    int fps;
    /// <summary>
    /// Скорость приближения камеры.
    /// </summary>
    float speedZoom = 60;
    /// <summary>
    /// Минимальная ортогональная камера.
    /// </summary>
    public float ortoSizeMin;
    /// <summary>
    /// Максимальная ортогональная камера.
    /// </summary>
    float ortoSizeMax;
    /// <summary>
    /// Иконка пушки.
    /// </summary>
    Transform gun_ico;
    /// <summary>
    /// Максимальное значение x правое.
    /// </summary>
    float maxXright;
    /// <summary>
    /// Максимальное значение y правое.
    /// </summary>
    float maxYright;
    /// <summary>
    /// Максимальное значение x левое.
    /// </summary>
    float maxXleft;
    /// <summary>
    /// Максимальное значение y левое.
    /// </summary>
    float maxYleft;
    /// <summary>
    /// Позиция с которой начинается перемещение.
    /// </summary>
    Vector3 dragOrigin;
    /// <summary>
    /// Позиция к которой зум.
    /// </summary>
    Vector3 zoomTo = Vector3.zero;
    /// <summary>
    /// Текущее отклонение ширины.
    /// </summary>
    float curWidthToNormal;
    /// <summary>
    /// Нажатие.
    /// </summary>
    bool isPress;
    /// <summary>
    /// Уровень.
    /// </summary>
    SpriteRenderer level;
    /// <summary>
    /// Соотношение сторон.
    /// </summary>
    float aspectRatio;
    /// <summary>
    /// Минимальный FPS.
    /// </summary>
    public static float minFps = 18;

    /// <summary>
    /// Инициализация объекта.
    /// </summary>
    void Start()
    {
        currentCamera = Camera.main;
        cashTransform = transform;
        // Requires an object named level with a child grass holding a SpriteRenderer, whose world
        // bounds set every zoom and pan limit.
        level = GameObject.Find("level").transform.FindChild("grass").GetComponent<SpriteRenderer>();
        // The cast avoids integer division: a 1920×1080 screen gives 1.78.
        aspectRatio = (float)Screen.width / Screen.height;
        // When the level is relatively wider than the screen, its height limits zoom-out. A 40×20
        // level on 16:9 gives a maximum size of 10, while a 20×20 level gives 20 / 2 / 1.78 ≈
        // 5.63, so its width just fills the screen.
        if (level.bounds.size.x / level.bounds.size.y >= aspectRatio)
        {
            ortoSizeMax = level.bounds.size.y / 2f;
        }
        else
        {
            ortoSizeMax = level.bounds.size.x / 2f / aspectRatio;
        }
        // The starting size is the inspector value ortoCurrent, which is not clamped to
        // ortoSizeMin or ortoSizeMax here.
        currentCamera.orthographicSize = ortoCurrent;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        gun_ico = GameObject.Find("gun_ico").transform;
        // Used as the MoveTowards speed per second, so at 60 frames per second one step may cover
        // up to 60 world units.
        fps = 60 * 60;
        // Scales pinch distance to a 1280-pixel-wide reference, so the same pinch zooms alike on
        // different screens; a 1920-wide screen gives 0.667.
        curWidthToNormal = 1280f / Screen.width;
        zoomTo = Vector3.zero;
        // максимальные значение для смещения камеры
        maxXright = level.bounds.size.x / 2f - currentCamera.orthographicSize * aspectRatio;
        maxXleft = -maxXright;
        maxYright = level.bounds.size.y / 2f - currentCamera.orthographicSize;
        maxYleft = -maxYright;

        Vector3 posCur = cashTransform.position;
        // The camera always starts at the left edge of the level; only y is clamped.
        posCur.x = maxXleft;
        posCur.y = Mathf.Clamp(posCur.y, maxYleft, maxYright);
        cashTransform.position = posCur;

        // Time.timeScale survives scene loads, so this restores normal speed after a pause carried
        // over from an earlier scene.
        SetTimeScale(1);
    }

    /// <summary>
    /// Установить значение временной шкалы масштабированного времени.
    /// </summary>
    /// <param name="timeScale"></param>
    public static void SetTimeScale(float timeScale)
    {
        Time.timeScale = timeScale;

        // A scale of 0 takes a fixed 1/60 s step, which avoids the division by zero the other
        // branch would hit.
        if (timeScale == 0)
        {
            // nest physics to 60 fps
            Time.fixedDeltaTime = 0.016666668f;
            Time.maximumDeltaTime = 1.0f / minFps;
        }
        else
        {
            // nest physics to 60 fps respectively
            Time.fixedDeltaTime = 1.0f / (60.0f * Time.timeScale);
            // Both values shrink as speed rises, keeping 60 physics steps per game second: at
            // scale 2, fixedDeltaTime is 1/120 s and maximumDeltaTime is 1/36 s.
            Time.maximumDeltaTime = 1.0f / (minFps * Time.timeScale);
        }
    }

    /// <summary>
    /// Обновление объекта.
    /// </summary>
    void Update()
    {
        // если нет активных иконок пушек и погезда - передвигать и зуммировать камеру
        if (isCanChange())
        {
            // Zoom runs first so that, on the frame a pinch drops to one finger, dragOrigin is
            // reset to that finger before moveCamera can use it.
            zoomCamera();
            moveCamera();

        }
    }

    /// <summary>
    /// Обработка zoom камеры.
    /// </summary>
    void zoomCamera()
    {
        // два прикосновения
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            // Vector3.zero doubles as the "no anchor" mark, so the world point under
            // Input.mousePosition is captured on the first pinch frame and kept until the pinch
            // ends.
            if (zoomTo == Vector3.zero)
            {
                // запоминаем точку к которой зумируется камера
                zoomTo = currentCamera.ScreenToWorldPoint(Input.mousePosition);
            }

            if (touchOne.phase == TouchPhase.Moved || touchZero.phase == TouchPhase.Moved)
            {
                // установка, чтобы при уменьшении камера возвращалась в центр
                // если при преувеличении камеры она смещается, то после устанавливаем ей изначальную позицию
                if (currentCamera.orthographicSize != ortoSizeMin)
                {
                    // The target is the current position plus the anchor minus the point now under
                    // the pointer, which brings the anchored world point back under the pointer;
                    // this runs before the size update, so it corrects the previous frame's
                    // change.
                    cashTransform.position = Vector3.MoveTowards(cashTransform.position,
                        (-currentCamera.ScreenToWorldPoint(Input.mousePosition) + cashTransform.position + zoomTo),
                        fps * Time.deltaTime);
                }
            }

            // The difference is positive when the fingers close, which grows the size and zooms
            // out: fingers 20 px closer on a 1280-wide screen at 60 fps add 1 × 20 × 60 / 60 = 20
            // units before clamping.
            currentCamera.orthographicSize += curWidthToNormal * deltaMagnitudeDiff * speedZoom * Time.deltaTime;

            // Clamping to the minimum first and the maximum second means ortoSizeMax wins if
            // ortoSizeMin is set above it.
            currentCamera.orthographicSize = Mathf.Max(currentCamera.orthographicSize, ortoSizeMin);
            currentCamera.orthographicSize = Mathf.Min(currentCamera.orthographicSize, ortoSizeMax);
            // пересчитываем максимальные значения
            maxXright = level.bounds.size.x / 2f - currentCamera.orthographicSize * aspectRatio;
            maxXleft = -maxXright;
            maxYright = level.bounds.size.y / 2f - currentCamera.orthographicSize;
            maxYleft = -maxYright;

            // ограничиваем смещение камеры
            Vector3 posCur = cashTransform.position;
            // Each axis is clamped to the new limits, so zooming out cannot show space beyond the
            // level.
            posCur.x = Mathf.Clamp(posCur.x, maxXleft, maxXright);
            cashTransform.position = posCur;
            posCur = cashTransform.position;
            posCur.y = Mathf.Clamp(posCur.y, maxYleft, maxYright);
            cashTransform.position = posCur;
            // запоминаем координату для выбора новой позиции камеры
            dragOrigin = currentCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
        }
        else
        {
            // сбрасываем переменную в том случае, если нет двух прикосновений
            if (zoomTo != Vector3.zero)
            {
                // Clearing the anchor lets the next pinch capture a fresh one.
                zoomTo = Vector3.zero;
                if (Input.touchCount > 0)
                {
                    // If a finger remains, dragging restarts from its current world point, so the
                    // view does not jump toward the old origin.
                    dragOrigin = currentCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
                }
            }
        }
    }

    /// <summary>
    /// Обработка перемещения камеры.
    /// </summary>
    void moveCamera()
    {
        // одно прикосновение - смещение камеры
        if (Input.touchCount == 1)
        {
            // если есть прикосновение
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // dragOrigin is the world point under the finger when it lands; later moves keep
                // that point under the finger.
                dragOrigin = currentCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
                isPress = true;
            }

            // сбросить переменную
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                isPress = false;
            }

            if (isPress)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    // Moving by dragOrigin minus the point now under the finger cancels the
                    // finger's motion: if that point slid 2 units right, the camera moves 2 units
                    // left and the original point is back under the finger.
                    cashTransform.position = Vector3.MoveTowards(cashTransform.position,
                        (-currentCamera.ScreenToWorldPoint(Input.GetTouch(0).position) + cashTransform.position + dragOrigin),
                        fps * Time.deltaTime);

                    // ограничиваем смещение
                    Vector3 posCur = cashTransform.position;
                    // Uses the limits last computed in Start or zoomCamera.
                    posCur.x = Mathf.Clamp(posCur.x, maxXleft, maxXright);
                    cashTransform.position = posCur;
                    posCur = cashTransform.position;
                    posCur.y = Mathf.Clamp(posCur.y, maxYleft, maxYright);
                    cashTransform.position = posCur;
                }
            }
        }
    }

    /// <summary>
    /// Получить, можно ли изменять камеру - проверяется нет ли активных иконок пушек.
    /// </summary>
    /// <returns>можно ли изменять камеру</returns>
    bool isCanChange()
    {
        // проверка, что праив данный момент пользователь не выбирает пушку, иначе movie_camera
        if (WinGameMenu.IsShow)
        {
            // An open win menu blocks all camera input.
            return false;
        }
        // Any active child of gun_ico freezes the camera.
        for (int i = 0; i < gun_ico.childCount; i++)
        {
            if (gun_ico.GetChild(i).gameObject.activeSelf)
                return false;
        }
        return true;
    }
}
