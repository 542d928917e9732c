// Scene Refugio: the boxes, shop, HUD, fighter lists and sheet.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static void RefugioTienda()
    {
    }
}
