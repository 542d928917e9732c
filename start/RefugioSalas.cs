// Scene Refugio: the room tiles and building windows.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static void RefugioSalas()
    {
        // The 20 room tiles, slot i = Sala i (0 Bar, 1 Trono, 2 Tienda, 3 Enfermeria, ...): the
        // under-works marker and the throne figures start hidden.
        for (int i = 0; i < 20; i++)
        {
            VistaSala sala = new GameObject("Sala" + i).AddComponent<VistaSala>();
            sala.Sala = i;
            // The under-works marker's sprite is loaded from Resources, not taken from the scene.
            Hijo(sala.transform, "EnObras", false).AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("EnObras");
            Hijo(sala.transform, "LuchadoresTrono", false);
        }

        VistaCrearSala crear = Vista<VistaCrearSala>();
        crear.salaTienda = 2;
        Ocultos(crear, "HUDCrearSala", "PopUpAviso", "PopUpInfo", "PopUpAvisoPagar");
        // The fields named here are read just below: CrearSala as a Button, and Siguiente and
        // Atras as objects that get a Button added. So this call must come first.
        Campos(crear, crear.HUDCrearSala, true, "Nombre", "DescripcionAvanzada", "TiempoConstruccion", "Cronometro",
            "PanelNegroTiempo", "NivelMinimo", "Foto", "CrearSala", "CosteCrearSala", "FotoDineroCrearSala", "Siguiente", "Atras");
        Campos(crear, crear.HUDCrearSala, false, "ConsejoCara", "ConsejoSala");
        crear.CrearSala.onClick.AddListener(crear.AbrirPopUp);
        crear.Siguiente.AddComponent<Button>().onClick.AddListener(crear.SiguienteSala);
        crear.Atras.AddComponent<Button>().onClick.AddListener(crear.AtrasSala);
        crear.ConsejoCara.AddComponent<Button>().onClick.AddListener(crear.AbrirPanelConsejoSala);
        // The window's close button; the device's back key taps it (AtrasAndroid).
        Button cerrar = Hijo(crear.HUDCrearSala.transform, "Cerrar", true).AddComponent<Button>();
        cerrar.onClick.AddListener(crear.CerrarVentanaCrearSala);
        cerrar.gameObject.AddComponent<AtrasAndroid>();

        VistaTiempoConstruirMejorarSala tiempo = Vista<VistaTiempoConstruirMejorarSala>();
        tiempo.salaTienda = 2;
        Ocultos(tiempo, "HUDTiempoCrearMejorarSala", "PopUpAviso", "PopUpAvisoPagar");
        Campos(tiempo, tiempo.HUDTiempoCrearMejorarSala, true, "Nombre", "Descripcion", "Nivel", "Tiempo", "Dientes",
            "AcabarAhora", "ImagenDiente", "AcabarConstruccionMejora");
        Campos(tiempo, tiempo.HUDTiempoCrearMejorarSala, false, "ConsejoSala", "ConsejoCara");
        // AcabarAhora is a text, whose label is set here directly.
        tiempo.AcabarAhora.text = "Finish now";
        tiempo.AcabarConstruccionMejora.onClick.AddListener(tiempo.AbrirPopUp);
        tiempo.ConsejoCara.AddComponent<Button>().onClick.AddListener(tiempo.AbrirPanelConsejoSala);
        Hijo(tiempo.HUDTiempoCrearMejorarSala.transform, "Cerrar", true).AddComponent<Button>().onClick.AddListener(tiempo.CerrarVentanaTiempoCrearMejorarSala);

        VistaMejorarDestruirSala mejorar = Vista<VistaMejorarDestruirSala>();
        // Only this view's two popups are made here. RefugioCombates later finds this view and
        // hands these popups to the throne.
        Ocultos(mejorar, "PopUpAvisoPagar", "PopUpInfo");

        // The camera the player drags up and down.
        GameObject camara = new GameObject("Camara") { tag = "MainCamera" };
        camara.AddComponent<Camera>();
        // ControlCamara is given the camera object it moves.
        Vista<ControlCamara>().camara = camara;

        VistaErrorConexion error = Vista<VistaErrorConexion>();
        // This creates two loading overlays and the connection-error popup, all hidden. The
        // popup's Aceptar button calls IrSplashScreen.
        Ocultos(error, "Carga", "CargaSinOpacidad", "PopUpErrorConexion");
        Texto(error.Carga.transform, "Texto", "Loading...");
        Hijo(error.PopUpErrorConexion.transform, "Aceptar", true).AddComponent<Button>().onClick.AddListener(error.IrSplashScreen);

        // The popups' and tips' own close buttons.
        foreach (GameObject ventana in new[] { crear.PopUpAviso, crear.PopUpAvisoPagar, crear.ConsejoSala, tiempo.PopUpAviso,
            tiempo.PopUpAvisoPagar, tiempo.ConsejoSala, mejorar.PopUpAvisoPagar, mejorar.PopUpInfo })
        {
            Hijo(ventana.transform, "Cerrar", true).AddComponent<Button>().onClick.AddListener(() => ventana.SetActive(false));
        }
    }
}
