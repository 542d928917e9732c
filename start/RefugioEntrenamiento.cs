// Scene Refugio: the training, operations, fusion and infirmary windows.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static void RefugioEntrenamiento()
    {
    }
}
