// Scenes Prueba and PruebaRefugio, the test benches, and opening a scene by name.
using System;
using System.Collections;
using GameSparks.Api.Requests;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Program
{
    /// <summary>Opens the named scene, as the editor plays an open scene, once the player of this
    /// device is signed in and its data loaded; with no account on this device it says so and stops.</summary>
    public static void EscenaInicial(string escena)
    {
        if (!GS.Authenticated)
        {
            Console.WriteLine("No player on this device: start the game without a scene name to create one.");
            Environment.Exit(1);
        }
        StandInPlayer.RunCoroutine(CargarJugador(StandInPlayer.Host));
        SceneManager.LoadScene(escena);
    }

    /// <summary>Signs the device in and loads the player as ControladorAutentificacion.EmpezarDescargas does,
    /// with the managers of SplashScreen's managers object (kept across scenes by TiempoManager).</summary>
    static IEnumerator CargarJugador(MonoBehaviour mono)
    {
        bool firmado = false;
        new DeviceAuthenticationRequest().Send(response => firmado = true);
        while (!firmado)
        {
            yield return null;
        }
        GameSparksManager modeloGameSparks = GameSparksManager.GetInstancia();
        yield return mono.StartCoroutine(modeloGameSparks.CargarDatosJugador(mono));

        GameObject managers = new GameObject("managers");
        managers.AddComponent<TiempoManager>();
        managers.AddComponent<UnityAdsManager>();
        ControladorAutentificacion.CargarManagers();
    }

    static void EscenaPrueba()
    {
        Vista<Prueba>();
    }

    static void EscenaPruebaRefugio()
    {
        PruebaRefugio prueba = Vista<PruebaRefugio>();
        // The room sliders range over the 20 rooms, the type slider over the 14 types of CrearSala's switch.
        prueba.SliderCrearSala = Deslizador(prueba, "SliderCrearSala", 19);
        prueba.SliderDestruirSala = Deslizador(prueba, "SliderDestruirSala", 19);
        prueba.SliderMejorarSala = Deslizador(prueba, "SliderMejorarSala", 19);
        prueba.SliderTipoSala = Deslizador(prueba, "SliderTipoSala", 13);
        prueba.SliderAñadirEliminarPersona = Deslizador(prueba, "SliderAñadirEliminarPersona", 19);
        // One sprite a room, coloured by its type.
        prueba.salas = Hijos(prueba.transform, "Sala", 20);
        foreach (GameObject sala in prueba.salas)
        {
            sala.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sala");
        }
    }

    static Slider Deslizador(MonoBehaviour script, string nombre, float maximo)
    {
        Slider slider = Hijo(script.transform, nombre, true).AddComponent<Slider>();
        slider.maxValue = maximo;
        return slider;
    }
}
