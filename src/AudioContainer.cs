/*
 * Holds a list of clips and hands out one picked at random, for users such as the effect manager,
 * which sounds a clip each time it is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Класс контейнера аудиоэффектов.
/// </summary>
public class AudioContainer : MonoBehaviour
{
    /// <summary>
    /// Список всех аудиоэффектов.
    /// </summary>
    public List<AudioClip> audio;
    /// <summary>
    /// Возвращает аудиоэффекты случайным образом, согласно вероятностям, 
    /// расчитанным в движке unity.
    /// </summary>
    /// <returns>аудиоэффект</returns>
    public AudioClip GetAudio ()
    {
        // The integer overload of Random.Range excludes its upper bound, so each index from 0 to
        // Count − 1 is equally likely; an empty list makes the indexer throw.
        return audio[Random.Range(0, audio.Count)];
    }
}
