// Scene Refugio: the bar, throne, competitive and leagues windows.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static void RefugioCombates()
    {
    }
}
