// Scene Refugio: the training, operations, fusion and infirmary windows.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static void RefugioEntrenamiento()
    {
        // Training and leisure rooms: the window with its two, three and four fighter places
        // (room levels 1, 2 and 3); each place draws its fighter or its Add button itself.
        VistaSalaEntrenamientoOcio entrenamiento = Vista<VistaSalaEntrenamientoOcio>();
        // This call creates the window and its hidden popups. hud, read on the next line, is the
        // window's transform.
        Ocultos(entrenamiento, "HUDSalaEntrenamientoOcio", "PopUpAviso", "ConsejoSala", "ConsejoCara");
        Transform hud = entrenamiento.HUDSalaEntrenamientoOcio.transform;
        entrenamiento.Nombre = Texto(hud, "Nombre", "");
        entrenamiento.Descripcion = Texto(hud, "Descripcion", "");
        entrenamiento.Nivel = Texto(hud, "Nivel", "");
        // The upgrade button holds its own price text, made on the next line.
        entrenamiento.MejorarSala = Hijo(hud, "MejorarSala", true).AddComponent<Button>();
        entrenamiento.DineroMejorarSala = Texto(entrenamiento.MejorarSala.transform, "DineroMejorarSala", "");
        entrenamiento.MejorarSala.onClick.AddListener(entrenamiento.AbrirPopUpMejorarSala);
        // TiempoMejora is kept as a visible object, not as a text like the price.
        entrenamiento.TiempoMejora = Hijo(hud, "TiempoMejora", true);
        // All three place groups start hidden.
        entrenamiento.DosLuchadores = Hijo(hud, "DosLuchadores", false);
        entrenamiento.TresLuchadores = Hijo(hud, "TresLuchadores", false);
        entrenamiento.CuatroLuchadores = Hijo(hud, "CuatroLuchadores", false);
        // Each group gets as many Hueco children as it has places: 2, 3 and 4.
        entrenamiento.DosLuchadoresHijos = Hijos(entrenamiento.DosLuchadores.transform, "Hueco", 2);
        entrenamiento.TresLuchadoresHijos = Hijos(entrenamiento.TresLuchadores.transform, "Hueco", 3);
        entrenamiento.CuatroLuchadoresHijos = Hijos(entrenamiento.CuatroLuchadores.transform, "Hueco", 4);
        // This covers 2 + 3 + 4 = 9 places in all. Each gets a hidden Luchador card whose four
        // quality badges are hidden too.
        foreach (GameObject[] huecos in new[] { entrenamiento.DosLuchadoresHijos, entrenamiento.TresLuchadoresHijos, entrenamiento.CuatroLuchadoresHijos })
        {
            foreach (GameObject hueco in huecos)
            {
                EtiquetasOcultas(Hijo(hueco.transform, "Luchador", false).transform, CalidadesLuchador);
            }
        }

        // Operations room: level and coin bonus.
        VistaSalaOperaciones operaciones = Vista<VistaSalaOperaciones>();
        Ocultos(operaciones, "HUDSalaOperaciones", "ConsejoSala", "ConsejoCara");
        operaciones.Nivel = Texto(operaciones.HUDSalaOperaciones.transform, "Nivel", "");
        operaciones.BonificacionRecursos = Texto(operaciones.HUDSalaOperaciones.transform, "BonificacionRecursos", "");
        operaciones.MejorarSala = Hijo(operaciones.HUDSalaOperaciones.transform, "MejorarSala", true).AddComponent<Button>();
        operaciones.DineroMejorarSala = Texto(operaciones.MejorarSala.transform, "DineroMejorarSala", "");
        operaciones.MejorarSala.onClick.AddListener(operaciones.AbrirPopUpMejorarSala);
        operaciones.TiempoMejora = Hijo(operaciones.HUDSalaOperaciones.transform, "TiempoMejora", true);

        // Fusion room: base and support places, the countdown, the result panel.
        VistaSalaFusion fusion = Vista<VistaSalaFusion>();
        // 2 is the Tienda's number in the room tiles, where slot 2 is Sala 2 in RefugioSalas.
        // Every view here that has salaTienda is given the same value.
        fusion.salaTienda = 2;
        Ocultos(fusion, "HUDSalaFusion", "PanelFusionTerminada", "PopUpInfo", "PopUpAviso", "ConsejoSala", "ConsejoCara");
        // From here on, hud is reused for the fusion window.
        hud = fusion.HUDSalaFusion.transform;
        fusion.BaseSeleccionar = Hijo(hud, "BaseSeleccionar", false);
        fusion.BaseLuchador = Hijo(hud, "BaseLuchador", false);
        fusion.SoporteSeleccionar = Hijo(hud, "SoporteSeleccionar", false);
        fusion.SoporteLuchador = Hijo(hud, "SoporteLuchador", false);
        fusion.TiempoRestanteFusion = Hijo(hud, "TiempoRestanteFusion", false);
        fusion.Tiempo = Texto(fusion.TiempoRestanteFusion.transform, "Tiempo", "");
        // The start and finish buttons and the support's select button, which the code turns
        // on and off (interactable), wired as in the scene.
        fusion.EmpezarFusion = Hijo(hud, "EmpezarFusion", false).AddComponent<Button>();
        Texto(fusion.EmpezarFusion.transform, "Texto", "Start fusion");
        fusion.EmpezarFusion.onClick.AddListener(fusion.AbrirPopUpAvisoEmpezarFusion);
        fusion.AcabarFusion = Hijo(hud, "AcabarFusion", false).AddComponent<Button>();
        fusion.Dientes = Texto(fusion.AcabarFusion.transform, "Dientes", "");
        fusion.AcabarFusion.onClick.AddListener(fusion.AbrirPopUpAcabarFusionConDientes);
        Hijo(fusion.BaseSeleccionar.transform, "Seleccionar", true).AddComponent<Button>().onClick.AddListener(fusion.SeleccionarLuchadorBase);
        Hijo(fusion.SoporteSeleccionar.transform, "Seleccionar", true).AddComponent<Button>().onClick.AddListener(fusion.SeleccionarLuchadorSoporte);
        // 0 removes the base fighter and 1 removes the support one, both through the same warning
        // popup.
        Hijo(fusion.BaseLuchador.transform, "QuitarLuchador", true).AddComponent<Button>().onClick.AddListener(() => fusion.AbrirPopUpAvisoQuitarLuchador(0));
        Hijo(fusion.SoporteLuchador.transform, "QuitarLuchador", true).AddComponent<Button>().onClick.AddListener(() => fusion.AbrirPopUpAvisoQuitarLuchador(1));
        Texto(fusion.BaseSeleccionar.transform, "InfoElegirLuchadorBase", "Choose the base fighter");
        // The support's hint reuses the base's child name InfoElegirLuchadorBase, but under its
        // own parent.
        Texto(fusion.SoporteSeleccionar.transform, "InfoElegirLuchadorBase", "Choose an equal fighter of the same quality");
        Texto(fusion.PanelFusionTerminada.transform, "Mensaje", "Fusion complete!");
        // Both fighter cards and the result panel get the four hidden badges.
        foreach (GameObject carta in new[] { fusion.BaseLuchador, fusion.SoporteLuchador, fusion.PanelFusionTerminada })
        {
            EtiquetasOcultas(carta.transform, CalidadesLuchador);
        }

        // Infirmary: the list of injured fighters (two a row) and the finish-now panel.
        VistaSalaEnfermeria enfermeria = Vista<VistaSalaEnfermeria>();
        enfermeria.salaTienda = 2;
        Ocultos(enfermeria, "HUDEnfermeria", "PanelAcabarTiempoEnfermeria", "PopUpAviso", "ConsejoSala", "ConsejoCara");
        Texto(enfermeria.HUDEnfermeria.transform, "Titulo", "Infirmary");
        // acabar is the finish-now panel, holding the paid and the ad route.
        Transform acabar = enfermeria.PanelAcabarTiempoEnfermeria.transform;
        EtiquetasOcultas(acabar, CalidadesLuchador);
        Hijo(acabar, "PagarDientes", true).AddComponent<Button>().onClick.AddListener(enfermeria.PagarDientesTerminarTiempoEnfermeria);
        Hijo(acabar, "VerAnuncio", true).AddComponent<Button>().onClick.AddListener(enfermeria.EsperarCargarAnuncio);
        // Find looks up the VerAnuncio child made on the line above, so the two lines must stay in
        // this order.
        Texto(acabar.Find("VerAnuncio"), "Texto", "Watch an ad: -30 min");
        enfermeria.Content = Hijo(enfermeria.HUDEnfermeria.transform, "Content", true).GetComponent<RectTransform>();
        // Two fighters go in each row, matching the two Luchador entries built into the row prefab
        // below.
        enfermeria.NumeroElementosPorPrefab = 2;
        enfermeria.PrefabLuchadorEnfermeria = Resources.Load<GameObject>("FilaEnfermeria");
        // Its row: a prefab outside the scene (made once), two fighters with their quality badges
        // hidden and their heal button.
        GameObject fila = enfermeria.PrefabLuchadorEnfermeria;
        // Only a bare prefab, with its root transform alone (Length 1), is built. On later runs it
        // already has its children and is left as it is.
        if (fila.GetComponentsInChildren<Transform>(true).Length == 1)
        {
            // Each of the two entries gets four hidden badges and a visible Curar button, with no
            // listener added here.
            foreach (GameObject hueco in Hijos(fila.transform, "Luchador", 2))
            {
                EtiquetasOcultas(hueco.transform, CalidadesLuchador);
                Hijo(hueco.transform, "Curar", true).AddComponent<Button>();
            }
        }

        // The fighter list the training and fusion windows open is the one of VistaScrollView.
        VistaScrollView lista = Object.FindObjectOfType<VistaScrollView>();
        entrenamiento.HUDScrollView = lista.HUDScrollView;
        fusion.HUDScrollView = lista.HUDScrollView;
    }
}
