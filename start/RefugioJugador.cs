// Scene Refugio: options, video chest, daily reward and profile; scene RefugioTutorial's tutorial.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static void RefugioJugador()
    {
    }

    static void Tutorial()
    {
    }
}
