// Scene Refugio: options, video chest, daily reward and profile; scene RefugioTutorial's tutorial.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static void RefugioJugador()
    {
        // Options: news, settings (sound, room tips), survey and sharing.
        VistaOpciones opciones = Vista<VistaOpciones>();
        opciones.SujetoShare = "Refugio";
        opciones.TituloShare = "Share Refugio";
        opciones.MensajeShareAndroid = "Train your fighters in Refugio: https://play.google.com/store/apps/details?id=com.example.refugio";
        opciones.MensajeShareIOS = "Train your fighters in Refugio: https://apps.apple.com/app/refugio";
        Ocultos(opciones, "HUDNoticia", "HUDOpciones", "HUDEncuesta");
        opciones.TituloNoticia = Texto(opciones.HUDNoticia.transform, "TituloNoticia", "");
        opciones.MensajeNoticia = Texto(opciones.HUDNoticia.transform, "MensajeNoticia", "");
        opciones.CruzTickSonido = Hijo(opciones.HUDOpciones.transform, "CruzTickSonido", true).AddComponent<Image>();
        opciones.CruzTickConsejosSala = Hijo(opciones.HUDOpciones.transform, "CruzTickConsejosSala", true).AddComponent<Image>();
        opciones.MusicaManager = new GameObject("MusicaManager");
        opciones.HaContestadoEncuesta = Hijo(opciones.HUDEncuesta.transform, "HaContestadoEncuesta", false);
        Texto(opciones.HaContestadoEncuesta.transform, "Mensaje", "Thanks for answering the survey!");
        opciones.NoHaContestadoEncuesta = Hijo(opciones.HUDEncuesta.transform, "NoHaContestadoEncuesta", false);
        Texto(opciones.NoHaContestadoEncuesta.transform, "Mensaje", "Do you like the game? Answer 1 to 5.");

        // Video chest: the chest button with its countdown, and the prize panel.
        VistaVideoRecompensa video = Vista<VistaVideoRecompensa>();
        video.Cofre = Hijo(video.transform, "Cofre", true).AddComponent<Button>();
        video.Cofre.onClick.AddListener(video.AbrirCofre);
        video.TiempoCofre = Texto(video.Cofre.transform, "TiempoCofre", "");
        Ocultos(video, "PanelRecompensa");
        video.ImagenPremio = Hijo(video.PanelRecompensa.transform, "ImagenPremio", true).AddComponent<Image>();
        video.CantidadPremio = Texto(video.PanelRecompensa.transform, "CantidadPremio", "");

        // Daily reward: the panel it opens with the day's amounts.
        RecompensaDiaria diaria = Vista<RecompensaDiaria>();
        Ocultos(diaria, "panelReward");
        Transform panel = diaria.panelReward.transform;
        diaria.consecutiveDay = Texto(panel, "consecutiveDay", "");
        diaria.textoDinero = Texto(panel, "textoDinero", "");
        diaria.textoDientes = Texto(panel, "textoDientes", "");
        diaria.textoCajaMadera = Texto(panel, "textoCajaMadera", "");
        diaria.textoCajaMetal = Texto(panel, "textoCajaMetal", "");
        diaria.textoCajaOro = Texto(panel, "textoCajaOro", "");
        diaria.avisoUltimo = Texto(panel, "avisoUltimo", "");
        // The scene's close button hides the panel itself (no script method for it).
        Hijo(panel, "Cerrar", true).AddComponent<Button>().onClick.AddListener(() => diaria.panelReward.SetActive(false));

        // Profile: name, level, avatar, and the list of owned avatars (three a row).
        VistaAvatar avatar = Vista<VistaAvatar>();
        Ocultos(avatar, "ScrollAvatares");
        avatar.Content = Hijo(avatar.ScrollAvatares.transform, "Content", true).GetComponent<RectTransform>();
        avatar.NumeroElementosPorPrefab = 3;
        // The row prefab: a template kept under a hidden holder, as prefabs stay off screen.
        avatar.PrefabAvatar = Hijo(Hijo(avatar.transform, "Prefabs", false).transform, "FilaAvatares", true);
        for (int i = 0; i < 3; i++)
        {
            GameObject hueco = Hijo(avatar.PrefabAvatar.transform, "Hueco", true);
            Hijo(hueco.transform, "Avatar", true).AddComponent<Image>();
            hueco.AddComponent<Button>();
        }

        // The tutorial guide, switched off: the windows' vistaTuto fields take it, as in the
        // scene, but only RefugioTutorial turns it on.
        tutorial = Vista<VistaTutorial>();
        tutorial.gameObject.SetActive(false);
    }

    static VistaTutorial tutorial;

    static void Tutorial()
    {
        tutorial.gameObject.SetActive(true);
        Ocultos(tutorial, "GuiaTutorial", "PanelLuchadores", "ImagenExplicativaLuchadores", "BotonLuchadores",
            "ImagenExplicativaBar", "ImagenExplicativaEnfermeria", "ImagenExplicativaTienda", "ImagenExplicativaTrono",
            "BotonCajas", "BotonNoticias", "BotonEncuesta", "FlechaApuntarDinero", "FlechaApuntarDientes",
            "FlechaApuntarObreros", "FlechaApuntarBotonPuño", "FlechaApuntarBotonCajas", "FlechaApuntarNoticiasEncuesta",
            "FlechaApuntarCofreRecompensa", "FlechaApuntarBotonConstruirMejorarSala", "FlechaApuntarSala4", "FlechaApuntarSala5");
        tutorial.TextoTutorial = Texto(tutorial.GuiaTutorial.transform, "TextoTutorial", "");
        tutorial.FlechaTutorial = Hijo(tutorial.GuiaTutorial.transform, "FlechaTutorial", false);
        Texto(tutorial.FlechaTutorial.transform, "Texto", "Tap to continue");
        Texto(tutorial.ImagenExplicativaLuchadores.transform, "Texto", "Your fighters: colour, quality, level and moves.");
        Hijo(tutorial.ImagenExplicativaLuchadores.transform, "Cerrar", true).AddComponent<Button>().onClick.AddListener(tutorial.CerrarImagenExplicativaLuchadores);
        Hijo(tutorial.PanelLuchadores.transform, "Cerrar", true).AddComponent<Button>().onClick.AddListener(tutorial.CerrarPanelLuchadores);
        // The HUD's fighters button: it opens the list (when the scene has the HUD) and tells the guide.
        Button botonLuchadores = tutorial.BotonLuchadores.AddComponent<Button>();
        VistaHUDPrincipal hud = Object.FindObjectOfType<VistaHUDPrincipal>();
        if (hud != null) botonLuchadores.onClick.AddListener(hud.AbrirListaTodosLuchadores);
        botonLuchadores.onClick.AddListener(tutorial.PulsadoListaLuchadores);
        foreach (var (imagen, texto) in new[] { (tutorial.ImagenExplicativaBar, "Bar"), (tutorial.ImagenExplicativaEnfermeria, "Infirmary"),
            (tutorial.ImagenExplicativaTienda, "Shop"), (tutorial.ImagenExplicativaTrono, "Throne") })
        {
            Texto(imagen.transform, "Texto", texto);
        }
        // The guide shows the chest and the news and survey buttons one by one.
        VistaVideoRecompensa video = Object.FindObjectOfType<VistaVideoRecompensa>();
        tutorial.BotonVideoRecompensa = video.Cofre.gameObject;
        tutorial.BotonVideoRecompensa.SetActive(false);
        VistaOpciones opciones = Object.FindObjectOfType<VistaOpciones>();
        tutorial.BotonNoticias.AddComponent<Button>().onClick.AddListener(opciones.CargarNoticia);
        tutorial.BotonEncuesta.AddComponent<Button>().onClick.AddListener(opciones.CargarEncuesta);
        // The fighter sheet and its arrow to the moves (the sheet's own, when the scene has it).
        VistaInfoPersonaje info = Object.FindObjectOfType<VistaInfoPersonaje>();
        tutorial.HUDInfoPersonaje = info?.InfoDetalladaPersonaje ?? Hijo(tutorial.transform, "HUDInfoPersonaje", false);
        GameObject flecha = info?.Siguiente ?? Hijo(tutorial.HUDInfoPersonaje.transform, "FlechaMovimientoLuchador", true);
        tutorial.FlechaMovimientoLuchador = flecha.GetComponent<Button>();
        tutorial.FlechaMovimientoLuchador.interactable = false;
        tutorial.FlechaMovimientoLuchador.onClick.AddListener(tutorial.PulsadoFlechaMovimientosLuchador);
        // The two empty rooms (slots 4 and 5): a tap reaches them only while their collider is on.
        tutorial.SalasVacias = new GameObject[2];
        foreach (VistaSala sala in Object.FindObjectsOfType<VistaSala>())
        {
            if (sala.Sala != 4 && sala.Sala != 5) continue;
            int id = sala.Sala - 4;
            BoxCollider colisor = sala.gameObject.AddComponent<BoxCollider>();
            colisor.enabled = false;
            sala.gameObject.AddComponent<Button>().onClick.AddListener(() =>
            {
                if (!colisor.enabled) return;
                sala.SalaPulsada();
                tutorial.PulsadoSalaConstruccion(id);
            });
            tutorial.SalasVacias[id] = sala.gameObject;
        }
    }
}
