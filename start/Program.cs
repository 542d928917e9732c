// The Unity player's part: registers the game's scenes (in build order) with what each holds,
// loads the first one (or the one named by the first argument) and plays typed input from the console.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Program
{
    public static void Main(string[] args)
    {
        StandInPlayer.Reset();
        RegistrarEscenas();
        if (args.Length > 0) EscenaInicial(args[0]);
        else SceneManager.LoadScene(0);
        StandInPlayer.RunInput(Console.In);
    }

    /// <summary>The scenes of the build, in build order.</summary>
    public static void RegistrarEscenas()
    {
        StandInPlayer.RegisterScene("SplashScreen", EscenaSplashScreen);
        StandInPlayer.RegisterScene("Refugio", EscenaRefugio);
        StandInPlayer.RegisterScene("RefugioTutorial", EscenaRefugioTutorial);
        StandInPlayer.RegisterScene("PantallaVS", EscenaPantallaVS);
        StandInPlayer.RegisterScene("Combate", EscenaCombate);
        StandInPlayer.RegisterScene("Prueba", EscenaPrueba);
        StandInPlayer.RegisterScene("PruebaRefugio", EscenaPruebaRefugio);
    }

    static void EscenaSplashScreen()
    {
        VistaAutentificacion vista = new GameObject("VistaAutentificacion").AddComponent<VistaAutentificacion>();
        // The managers wake only when ActivarManagers turns this object on; a root object, as
        // TiempoManager's DontDestroyOnLoad(gameObject) needs to keep it across scenes.
        vista.managers = new GameObject("managers");
        vista.managers.SetActive(false);
        vista.managers.AddComponent<TiempoManager>();
        vista.managers.AddComponent<UnityAdsManager>();
        vista.PopUpAvisoGameCenter = Hijo(vista.transform, "PopUpAvisoGameCenter", false);
        Texto(vista.PopUpAvisoGameCenter.transform, "Mensaje", "Do you want to use Game Center?");
        vista.PopUpErrorConexion = Hijo(vista.transform, "PopUpErrorConexion", false);
        vista.HUDElegirNombre = Hijo(vista.transform, "HUDElegirNombre", false);
        vista.PanelHacerTutorial = Hijo(vista.transform, "PanelHacerTutorial", false);
        Texto(vista.PanelHacerTutorial.transform, "Mensaje", "Do you want to play the tutorial?");
        vista.PanelLuchadores = Hijo(vista.transform, "PanelLuchadores", false);
        vista.PopUpActualizarJuego = Hijo(vista.transform, "PopUpActualizarJuego", false);
        Texto(vista.PopUpActualizarJuego.transform, "Mensaje", "A new version of the game is available. Please update it.");
        vista.Carga = Hijo(vista.transform, "Carga", false);
        Texto(vista.Carga.transform, "Texto", "Loading...");
        // The nickname field and its Continue button, wired as in the scene.
        vista.Nick = Hijo(vista.HUDElegirNombre.transform, "Nick", true).AddComponent<InputField>();
        vista.Nick.onValueChanged.AddListener(_ => vista.NickModificado());
        vista.ContinuarCreacionUsuario = Boton(vista.HUDElegirNombre.transform, "ContinuarCreacionUsuario", "Continue", vista.EmpezarCreacionUsuario);

        VistaErrorConexion error = new GameObject("VistaErrorConexion").AddComponent<VistaErrorConexion>();
        error.Carga = Hijo(error.transform, "Carga", false);
        error.CargaSinOpacidad = Hijo(error.transform, "CargaSinOpacidad", false);
        error.PopUpErrorConexion = Hijo(error.transform, "PopUpErrorConexion", false);
    }

    static void EscenaRefugio()
    {
        Refugio();
    }

    static void EscenaRefugioTutorial()
    {
        Refugio();
        Tutorial();
    }

    /// <summary>The shelter's scripts, in both shelter scenes.</summary>
    static void Refugio()
    {
        RefugioSalas();
        RefugioTienda();
        RefugioEntrenamiento();
        RefugioCombates();
        RefugioJugador();
    }

    /// <summary>A script on a new root object named after its type.</summary>
    static T Vista<T>() where T : MonoBehaviour
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    /// <summary>Windows and popups the scene starts hidden: each named GameObject field of the script
    /// gets an inactive child of that name.</summary>
    static void Ocultos(MonoBehaviour script, params string[] campos)
    {
        Campos(script, script.gameObject, false, campos);
    }

    /// <summary>Each named field of the script gets a child of the window, of the field's type
    /// (a GameObject field the child itself).</summary>
    static void Campos(MonoBehaviour script, GameObject ventana, bool activos, params string[] campos)
    {
        foreach (string campo in campos)
        {
            System.Reflection.FieldInfo f = script.GetType().GetField(campo);
            GameObject hijo = Hijo(ventana.transform, campo, activos);
            f.SetValue(script, f.FieldType == typeof(GameObject) ? hijo : hijo.AddComponent(f.FieldType));
        }
    }

    /// <summary>A button with its label, wired as in the scene.</summary>
    static Button Boton(Transform padre, string nombre, string texto, UnityEngine.Events.UnityAction accion)
    {
        Button boton = Hijo(padre, nombre, true).AddComponent<Button>();
        boton.onClick.AddListener(accion);
        Texto(boton.transform, "Texto", texto);
        return boton;
    }

    /// <summary>n children of the parent named nombre0, nombre1...; for the scene's collections.</summary>
    static GameObject[] Hijos(Transform padre, string nombre, int n, bool activos = true)
    {
        GameObject[] hijos = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            hijos[i] = Hijo(padre, nombre + i, activos);
        }
        return hijos;
    }

    static Text Texto(Transform padre, string nombre, string texto)
    {
        Text componente = Hijo(padre, nombre, true).AddComponent<Text>();
        componente.text = texto;
        return componente;
    }

    static GameObject Hijo(Transform padre, string nombre, bool activo)
    {
        GameObject hijo = new GameObject(nombre);
        hijo.transform.SetParent(padre, false);
        hijo.SetActive(activo);
        return hijo;
    }
}
