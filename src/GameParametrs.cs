/*
 * Static game-wide settings: a difficulty level plus sound and effect toggles.
 */
using UnityEngine;

public class GameParametrs : MonoBehaviour
{
    public static int DIFFICULT; 
    public static bool ISSOUND = true;
    public static bool ISEFFECT = true;
}
