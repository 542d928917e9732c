// Scene Refugio: the room tiles and building windows.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static void RefugioSalas()
    {
    }
}
