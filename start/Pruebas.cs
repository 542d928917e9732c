// Scenes Prueba and PruebaRefugio, the test benches, and opening a scene by name.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Program
{
    /// <summary>Opens the named scene, as the editor plays an open scene.</summary>
    static void EscenaInicial(string escena)
    {
        SceneManager.LoadScene(escena);
    }

    static void EscenaPrueba()
    {
    }

    static void EscenaPruebaRefugio()
    {
    }
}
