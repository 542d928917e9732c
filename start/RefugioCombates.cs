// Scene Refugio: the bar, throne, competitive and leagues windows.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static void RefugioCombates()
    {
        // The fighter list the bar and the throne open is the scene's one scroll view.
        VistaScrollView scroll = Object.FindObjectOfType<VistaScrollView>();
        VistaMejorarDestruirSala mejorar = Object.FindObjectOfType<VistaMejorarDestruirSala>();

        // Bar: the three modes, three fighter places and the club's challenges (ClubMode's levels).
        VistaSalaBar bar = Vista<VistaSalaBar>();
        // FindObjectOfType returns null when no VistaScrollView exists yet, and RefugioTienda is
        // what makes it; the `?.` then leaves the bar's HUDScrollView null rather than throwing.
        bar.HUDScrollView = scroll?.HUDScrollView;
        // The lines after this read bar.HUDBar, so it must already be set when this call returns.
        Ocultos(bar, "HUDBar", "ConsejoSala", "ConsejoCara");
        bar.Nombre = Texto(bar.HUDBar.transform, "Nombre", "Bar");
        bar.RecordSurvival = Texto(bar.HUDBar.transform, "RecordSurvival", "");
        bar.Modos = Hijo(bar.HUDBar.transform, "Modos", true);
        // Each tuple pairs a child of Modos with its label and the bar method its button calls.
        // For example, the child QuickFight gets a Button that runs QuickFightPulsado.
        foreach (var (modo, texto, accion) in new (string, string, UnityEngine.Events.UnityAction)[] {
            ("QuickFight", "Quick fight", bar.QuickFightPulsado), ("ClubMode", "Club mode", bar.ClubModePulsado),
            ("KingOfStreets", "King of the streets", bar.KingOfStreetsPulsado) })
        {
            Button boton = Hijo(bar.Modos.transform, modo, true).AddComponent<Button>();
            boton.onClick.AddListener(accion);
            Texto(boton.transform, "Texto", texto);
        }
        // The selection panel starts hidden. The three places and Pelear made inside it only show
        // when it does.
        bar.SeleccionLuchadores = Hijo(bar.HUDBar.transform, "SeleccionLuchadores", false);
        bar.Luchadores = Hijos(bar.SeleccionLuchadores.transform, "Luchador", 3);
        for (int i = 0; i < 3; i++)
        {
            // This copy is made on each pass because a lambda capturing i itself would see its
            // final value 3, so every place's button would pass 3.
            int posicion = i;
            // Each place holds a hidden Luchador card whose four quality badges also start hidden.
            EtiquetasOcultas(Hijo(bar.Luchadores[i].transform, "Luchador", false).transform, CalidadesLuchador);
            // The Seleccionar button passes the place, 0, 1 or 2, to SeleccionarLuchadorBar.
            Hijo(bar.Luchadores[i].transform, "Seleccionar", true).AddComponent<Button>().onClick.AddListener(() => bar.SeleccionarLuchadorBar(posicion));
        }
        bar.Pelear = Hijo(bar.SeleccionLuchadores.transform, "Pelear", true).AddComponent<Button>();
        bar.Pelear.onClick.AddListener(bar.EmpezarPelea);
        bar.DesplegableModoClub = Hijo(bar.HUDBar.transform, "DesplegableModoClub", false);
        // There are fifteen challenge rows, one per club level, all inside the hidden dropdown.
        bar.RetosModoClub = Hijos(bar.DesplegableModoClub.transform, "Reto", 15);
        for (int i = 0; i < 15; i++)
        {
            int reto = i + 1;  // club level i + 1 (ClubMode's levels are 1 to 15)
            // Row i shows the same number as the level it starts. For example, row 0 reads base
            // level 1 and row 14 reads base level 15.
            Texto(bar.RetosModoClub[i].transform, "DesbloqueableNivel", "Unlocks at base level " + (i + 1));
            // The lambda captures reto, not i, so each row passes its own level from 1 to 15.
            Hijo(bar.RetosModoClub[i].transform, "Seleccionar", true).AddComponent<Button>().onClick.AddListener(() => bar.RetoModoClubPulsado(reto));
        }

        // Throne: the three-fighter team, each place opening the fighter list, and the base upgrade.
        VistaSalaTrono trono = Vista<VistaSalaTrono>();
        // This is the same list object as the bar's, so both windows open one shared fighter list.
        trono.HUDScrollView = scroll?.HUDScrollView;
        Ocultos(trono, "HUDTrono", "ConsejoSala", "ConsejoCara");
        trono.Nivel = Texto(trono.HUDTrono.transform, "Nivel", "");
        // Here the three places are the children themselves, not cards inside them, so the badges
        // and the button go straight onto each one.
        trono.EquipoTrono = Hijos(trono.HUDTrono.transform, "Luchador", 3);
        for (int i = 0; i < 3; i++)
        {
            // This copy is made on each pass for the same reason as the bar's: without it every
            // place would pass 3.
            int posicion = i;
            EtiquetasOcultas(trono.EquipoTrono[i].transform, CalidadesLuchador);
            trono.EquipoTrono[i].AddComponent<Button>().onClick.AddListener(() => trono.SeleccionarLuchadorTrono(posicion));
        }
        // The arrows swap the first place with the second (0) or the third (1); Save sends the team.
        for (int i = 0; i < 2; i++)
        {
            // The value is copied for the closure, so Flecha0 passes 0 and Flecha1 passes 1.
            int flecha = i;
            Hijo(trono.HUDTrono.transform, "Flecha" + i, true).AddComponent<Button>().onClick.AddListener(() => trono.IntercambiarLuchadoresFlecha(flecha));
        }
        Button guardar = Hijo(trono.HUDTrono.transform, "Guardar", true).AddComponent<Button>();
        guardar.onClick.AddListener(trono.CambiarEquipoTronoGameSparks);
        Texto(guardar.transform, "Texto", "Save");
        Button competitivo = Hijo(trono.HUDTrono.transform, "Competitivo", true).AddComponent<Button>();
        competitivo.onClick.AddListener(trono.CargarCompetitivo);
        Texto(competitivo.transform, "Texto", "COMPETITIVE");
        // The upgrade start and the running upgrade are two hidden panels.
        trono.EmpezarMejora = Hijo(trono.HUDTrono.transform, "EmpezarMejora", false);
        trono.EmpezarMejora.AddComponent<Button>().onClick.AddListener(trono.AbrirPopUpMejorarSala);
        trono.MejorandoSala = Hijo(trono.HUDTrono.transform, "MejorandoSala", false);
        // TiempoMejora and DineroMejorarSala are made inside the start panel, and Tiempo and
        // Dientes inside the running one, so each text shows only with its panel.
        trono.TiempoMejora = Texto(trono.EmpezarMejora.transform, "TiempoMejora", "");
        trono.DineroMejorarSala = Texto(trono.EmpezarMejora.transform, "DineroMejorarSala", "");
        trono.Tiempo = Texto(trono.MejorandoSala.transform, "Tiempo", "");
        trono.Dientes = Texto(trono.MejorandoSala.transform, "Dientes", "");
        // Its warnings are the upgrade window's popups.
        trono.PopUpAviso = mejorar?.PopUpInfo;
        // Both warnings stay null when no VistaMejorarDestruirSala was found on the line near the
        // top.
        trono.PopUpAvisoPagar = mejorar?.PopUpAvisoPagar;

        // Competitive: the player's league and points, the rival, ten match slots ("-1" not played,
        // "0" lost, "1" won, and the arrow on the next one).
        VistaCompetitivo vistaCompetitivo = Vista<VistaCompetitivo>();
        // The competitive view holds the very object the throne block built, so this block must
        // come after the throne's.
        vistaCompetitivo.HUDTrono = trono.HUDTrono;
        Ocultos(vistaCompetitivo, "HUDCompetitivo", "ConsejoSala", "ConsejoCara");
        Transform hud = vistaCompetitivo.HUDCompetitivo.transform;
        // The league badges are Images added to new children, and the two bars below are Sliders.
        vistaCompetitivo.LigaUsuario = Hijo(hud, "LigaUsuario", true).AddComponent<Image>();
        vistaCompetitivo.PuntosDivision = Texto(hud, "PuntosDivision", "");
        vistaCompetitivo.BarraPermanencia = Hijo(hud, "BarraPermanencia", true).AddComponent<Slider>();
        vistaCompetitivo.BarraPuntuacionUsuario = Hijo(hud, "BarraPuntuacionUsuario", true).AddComponent<Slider>();
        // Ascenso and Descenso are visible groups, each holding its points text.
        vistaCompetitivo.Ascenso = Hijo(hud, "Ascenso", true);
        vistaCompetitivo.PuntosAscenso = Texto(vistaCompetitivo.Ascenso.transform, "PuntosAscenso", "");
        vistaCompetitivo.Descenso = Hijo(hud, "Descenso", true);
        vistaCompetitivo.PuntosDescenso = Texto(vistaCompetitivo.Descenso.transform, "PuntosDescenso", "");
        vistaCompetitivo.NombreRival = Texto(hud, "NombreRival", "");
        vistaCompetitivo.NivelRival = Texto(hud, "NivelRival", "");
        vistaCompetitivo.LigaRival = Hijo(hud, "LigaRival", true).AddComponent<Image>();
        vistaCompetitivo.AvatarRival = Hijo(hud, "AvatarRival", true).AddComponent<Image>();
        vistaCompetitivo.LuchadorRival = Hijo(hud, "LuchadorRival", true);
        EtiquetasOcultas(vistaCompetitivo.LuchadorRival.transform, CalidadesLuchador);
        Button pelear = Hijo(hud, "Pelear", true).AddComponent<Button>();
        pelear.onClick.AddListener(vistaCompetitivo.EmpezarPartidaCompetitiva);
        Texto(pelear.transform, "Texto", "Fight");
        // Ten slots are made, and each gets the four texts below.
        vistaCompetitivo.Partidas = Hijos(hud, "Partida", 10);
        foreach (GameObject partida in vistaCompetitivo.Partidas)
        {
            // A slot's result code is also the name of its child, so a result leads straight to
            // the child to show.
            Texto(partida.transform, "-1", "Not played");
            Texto(partida.transform, "0", "Lost");
            Texto(partida.transform, "1", "Won");
            Texto(partida.transform, "Flecha", "Next");
        }

        // Leagues: join or create, the league's panel with its ranking rows, and the popups.
        VistaSalaLigas ligas = Vista<VistaSalaLigas>();
        ligas.SujetoShare = "Refugio league";
        ligas.TituloShare = "Share league code";
        ligas.MensajeShare = "Join my league in Refugio with this code: ";
        // Each ranking row holds one entry per prefab instance, unlike the infirmary's two.
        ligas.NumeroElementosPorPrefab = 1;
        // This call creates HUDLigas and the six popups. The panels, fields and buttons below hang
        // under them, so it must come first.
        Ocultos(ligas, "HUDLigas", "PopUpUnirseLiga", "PopUpCrearLiga", "PopUpAviso", "PopUpInfo",
            "PopUpRecompensaLiga", "PopUpInsuficientesUsuariosLiga");
        ligas.PanelUnirseCrearLiga = Hijo(ligas.HUDLigas.transform, "PanelUnirseCrearLiga", false);
        ligas.PanelLiga = Hijo(ligas.HUDLigas.transform, "PanelLiga", false);
        // Each tuple gives the parent panel, the button's child name, its label and its handler.
        // The first two buttons go on the join-or-create panel, and the other three on the league
        // panel.
        foreach (var (padre, nombre, texto, accion) in new (GameObject, string, string, UnityEngine.Events.UnityAction)[] {
            (ligas.PanelUnirseCrearLiga, "Crear", "Create a league", ligas.AbrirPopUpCrearLiga),
            (ligas.PanelUnirseCrearLiga, "Unirse", "Join a league", ligas.AbrirPopUpUnirseLiga),
            (ligas.PanelLiga, "Compartir", "Share the code", ligas.CompartirCodigoLiga),
            (ligas.PanelLiga, "Salir", "Leave", ligas.AbrirPopUpSalirseLiga),
            (ligas.PanelLiga, "Cerrar", "Close", ligas.CerrarPanelLiga) })
        {
            // Boton's result is dropped here. For the two popups' confirm buttons below, it is
            // kept in fields.
            Boton(padre.transform, nombre, texto, accion);
        }
        ligas.TituloLiga = Texto(ligas.PanelLiga.transform, "TituloLiga", "");
        ligas.TiempoLiga = Texto(ligas.PanelLiga.transform, "TiempoLiga", "");
        ligas.Content = Hijo(ligas.PanelLiga.transform, "Content", true).GetComponent<RectTransform>();
        ligas.CampoCrearLiga = Hijo(ligas.PopUpCrearLiga.transform, "CampoCrearLiga", true).AddComponent<InputField>();
        // The lambda ignores the new text and calls CambiarTextoCrearLiga on every change,
        // including each typed character.
        ligas.CampoCrearLiga.onValueChanged.AddListener(_ => ligas.CambiarTextoCrearLiga());
        ligas.BotonCrearLiga = Boton(ligas.PopUpCrearLiga.transform, "BotonCrearLiga", "Create", ligas.CrearLiga);
        ligas.CampoUnirseLiga = Hijo(ligas.PopUpUnirseLiga.transform, "CampoUnirseLiga", true).AddComponent<InputField>();
        ligas.CampoUnirseLiga.onValueChanged.AddListener(_ => ligas.CambiarTextoUnirseLiga());
        ligas.BotonUnirseLiga = Boton(ligas.PopUpUnirseLiga.transform, "BotonUnirseLiga", "Join", ligas.UnirseLiga);
        // Aviso and Info each get a message text and an Aceptar button, with no listener added
        // here.
        foreach (GameObject popup in new[] { ligas.PopUpAviso, ligas.PopUpInfo })
        {
            Texto(popup.transform, "Mensaje", "");
            Hijo(popup.transform, "Aceptar", true).AddComponent<Button>();
        }
        // Each popup's close button (the league's Aceptar listeners are the code's own).
        foreach (GameObject popup in new[] { ligas.PopUpAviso, ligas.PopUpInfo, ligas.PopUpRecompensaLiga, ligas.PopUpInsuficientesUsuariosLiga })
        {
            // foreach gives each pass its own popup variable, so each Cerrar button hides only the
            // popup it sits in.
            Hijo(popup.transform, "Cerrar", true).AddComponent<Button>().onClick.AddListener(() => popup.SetActive(false));
        }
        Texto(ligas.PopUpInsuficientesUsuariosLiga.transform, "Mensaje", "The league ended with fewer than three players: no reward.");
        Texto(ligas.PopUpInsuficientesUsuariosLiga.transform, "Posicion", "");
        Texto(ligas.PopUpRecompensaLiga.transform, "Posicion", "");
        // These are two hidden reward variants, one without a box and one with, each with its own
        // money text.
        foreach (string premio in new[] { "NoHayCaja", "HayCaja" })
        {
            Texto(Hijo(ligas.PopUpRecompensaLiga.transform, premio, false).transform, "Dinero", "");
        }
        // A ranking row: place, name, wins, the rematch button and the win/loss marks, hidden.
        ligas.PrefabLiga = Resources.Load<GameObject>("FilaLiga");
        // A bare prefab has only its root transform, so Length is 1. More than that means its
        // children were already made on an earlier run, and the method stops. This return ends
        // RefugioCombates, so it must stay the last step.
        if (ligas.PrefabLiga.GetComponentsInChildren<Transform>(true).Length > 1) return;
        foreach (string campo in new[] { "Posicion", "Nombre", "Victorias" })
        {
            Texto(ligas.PrefabLiga.transform, campo, "");
        }
        // The rematch button and both marks start hidden.
        Hijo(ligas.PrefabLiga.transform, "BotonRevancha", false).AddComponent<Button>();
        Hijo(ligas.PrefabLiga.transform, "FichaVictoria", false);
        Hijo(ligas.PrefabLiga.transform, "FichaDerrota", false);
    }
}
