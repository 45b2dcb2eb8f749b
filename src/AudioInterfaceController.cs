/*
 * Keeps the object this sits on alive when a new scene loads.
 */
using UnityEngine;

/// <summary>
/// Класс контроля аудиоэффектов интерфейса.
/// </summary>
public class AudioInterfaceController : MonoBehaviour
{

    /// <summary>
    /// Демонстрация прогресса загрузки сцен.
    /// </summary>
    AsyncOperation chooseScene;

    /// <summary>
    /// Событие при старте объекта.
    /// </summary>
	void Start ()
    {
        // Unity applies this only to a root object in the scene hierarchy.
        DontDestroyOnLoad(this.gameObject);
    }
}
