/*
 * Maps one integer code, 1 to 10, to three matching outputs: an effect name, an animation name and
 * a sound clip from the inspector-filled list. A caller passes the same code to all three methods
 * to get an effect, animation and sound that belong together. Any code outside 1 to 10 falls back
 * to "Golpe1", "Punch2" and the first clip.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerEfectos : MonoBehaviour
{
    /// <summary>
    /// ConseguirSonido reads indexes 0 through 4, so this list needs at least five clips; with
    /// fewer, a code that maps to a missing index throws ArgumentOutOfRangeException.
    /// </summary>
    public List<AudioClip> sonidos;
    public string ConseguirEfecto(int animacion)
    {
        switch (animacion)
        {
            case 1:
                return "Combo1";
            case 2:
                return "Combo2";
            case 3:
                return "Corte1";
            case 4:
                return "Corte2";
            case 5:
                return "Corte3";
            case 6:
                return "Energia1";
            case 7:
                return "Golpe1";
            case 8:
                return "Golpe2";
            case 9:
                return "Humo1";
            case 10:
                return "Humo2";
            default:
                return "Golpe1";

        }
    }

    public string ConseguirAnimacion(int animacion)
    {
        switch (animacion)
        {
            case 1:
                return "Punch3";
            case 2:
                return "Special";
            case 3:
                return "Punch2";
            case 4:
                return "Punch3";
            case 5:
                return "Special";
            case 6:
                return "Grab";
            case 7:
                return "Punch2";
            case 8:
                return "Punch2";
            case 9:
                return "Kick";
            case 10:
                return "Kick";
            default:
                return "Punch2";

        }
    }

    /// <summary>
    /// Codes share clips in pairs: 1–2 use index 0, 3–4 index 4, 5–6 index 3, 7–8 index 2 and 9–10
    /// index 1. For example, code 6 returns sonidos[3].
    /// </summary>
    public AudioClip ConseguirSonido(int animacion)
    {
        switch (animacion)
        {
            case 1:
                return sonidos[0];
            case 2:
                return sonidos[0];
            case 3:
                return sonidos[4];
            case 4:
                return sonidos[4];
            case 5:
                return sonidos[3];
            case 6:
                return sonidos[3];
            case 7:
                return sonidos[2];
            case 8:
                return sonidos[2];
            case 9:
                return sonidos[1];
            case 10:
                return sonidos[1];
            default:
                return sonidos[0];
        }
    }
}
