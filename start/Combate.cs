// Scenes PantallaVS and Combate.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static void EscenaPantallaVS()
    {
    }

    static void EscenaCombate()
    {
    }
}
