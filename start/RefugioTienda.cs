// Scene Refugio: the boxes, shop, HUD, fighter lists and sheet.
using UnityEngine;
using UnityEngine.UI;

public static partial class Program
{
    static void RefugioTienda()
    {
        // Boxes: four slots, each in one of four states; the three prize places of each kind, and the
        // opening animation of each box quality (its "tap and open" shows the prizes).
        VistaCajas cajas = Vista<VistaCajas>();
        cajas.salaTienda = 2;
        Ocultos(cajas, "HUDCajas", "AvisoCajaNueva", "PopUpAviso", "PanelAcabarTiempoCaja", "PanelRecompensas", "ConsejoSala");
        Texto(cajas.AvisoCajaNueva.transform, "Texto", "New box!");
        cajas.ConsejoCara = Hijo(cajas.HUDCajas.transform, "ConsejoCara", false);
        // Each box slot gets the children HuecoCaja, InfoCaja, AbriendoCaja and CajaAbierta, all
        // made hidden.
        cajas.Cajas = Hijos(cajas.HUDCajas.transform, "Caja", 4);
        for (int i = 0; i < 4; i++)
        {
            // The slot is copied for the closures, so the buttons pass 0 to 3 rather than the
            // loop's final value 4.
            int posicion = i;
            Transform caja = cajas.Cajas[i].transform;
            // The empty slot's button buys boxes and passes no slot number.
            Hijo(caja, "HuecoCaja", false).AddComponent<Button>().onClick.AddListener(cajas.ComprarCajas);
            GameObject infoCaja = Hijo(caja, "InfoCaja", false);
            // The lock sits hidden inside InfoCaja, next to its visible start button.
            Hijo(infoCaja.transform, "Cerradura", false);
            Hijo(infoCaja.transform, "EmpezarAbrirCaja", true).AddComponent<Button>().onClick.AddListener(() => cajas.AbrirPanelEmpezarAbrirCaja(posicion));
            // Tapping an opening box passes its slot to the finish-now panel, and tapping an
            // opened one passes it to AbrirCaja.
            Hijo(caja, "AbriendoCaja", false).AddComponent<Button>().onClick.AddListener(() => cajas.AbrirPanelTerminarTiempoCaja(posicion));
            Hijo(caja, "CajaAbierta", false).AddComponent<Button>().onClick.AddListener(() => cajas.AbrirCaja(posicion));
        }
        Texto(cajas.PopUpAviso.transform, "Mensaje", "");
        Transform acabar = cajas.PanelAcabarTiempoCaja.transform;
        Hijo(acabar, "PagarDientes", true).AddComponent<Button>().onClick.AddListener(cajas.PagarDientesTerminarTiempoCaja);
        Hijo(acabar, "VerAnuncio", true).AddComponent<Button>().onClick.AddListener(cajas.EsperarCargarAnuncio);
        // Find needs the VerAnuncio child made on the line above.
        Texto(acabar.Find("VerAnuncio"), "Texto", "Watch an ad: -30 min");
        Transform recompensas = cajas.PanelRecompensas.transform;
        // There are five prize kinds, with three hidden places each.
        cajas.PanelRecompensaLuchador = Hijos(recompensas, "Luchador", 3, false);
        cajas.PanelRecompensaObjeto = Hijos(recompensas, "Objeto", 3, false);
        cajas.PanelRecompensaMovimiento = Hijos(recompensas, "Movimiento", 3, false);
        cajas.PanelRecompensaDinero = Hijos(recompensas, "Dinero", 3, false);
        cajas.PanelRecompensaAvatar = Hijos(recompensas, "Avatar", 3, false);
        // Only the fighter prizes carry quality badges.
        foreach (GameObject panel in cajas.PanelRecompensaLuchador)
        {
            EtiquetasOcultas(panel.transform, CalidadesLuchador);
        }
        Hijo(recompensas, "Cerrar", true).AddComponent<Button>().onClick.AddListener(cajas.CerrarPanelRecompensaCaja);
        // The animations hang under the boxes view itself, not under HUDCajas, and start hidden.
        cajas.AnimacionCajas = Hijos(cajas.transform, "AnimacionCaja", 3, false);
        foreach (GameObject animacion in cajas.AnimacionCajas)
        {
            // The listeners run in the order they were added: the animation hides first, then the
            // prize panel opens.
            Button tocaYAbre = Hijo(animacion.transform, "TocaYAbre", true).AddComponent<Button>();
            tocaYAbre.onClick.AddListener(() => animacion.SetActive(false));
            tocaYAbre.onClick.AddListener(cajas.AbrirPanelRecompensasCaja);
        }

        // Shop: its four sections in one scroll panel, the loot's packs (3 of coins, 6 of teeth,
        // 3 box qualities) and the popups.
        VistaSalaTienda tienda = Vista<VistaSalaTienda>();
        // Two items go in each row, matching the two entries that PrefabLista builds into each
        // shop row below.
        tienda.NumeroElementosPorPrefab = 2;
        Ocultos(tienda, "HUDSalaTienda", "PanelLuchadorCompradoTienda", "PopUpAvisoPagar", "PopUpAviso", "PopUpInfo", "PopUpCompraOnline", "ConsejoSala");
        Transform hudTienda = tienda.HUDSalaTienda.transform;
        tienda.PanelTienda = Hijo(hudTienda, "PanelTienda", true);
        // Each section button passes false to its opening method.
        Boton(tienda.PanelTienda.transform, "RecursosHumanos", "Fighters", () => tienda.RecursosHumanosAbrirPanel(false));
        Boton(tienda.PanelTienda.transform, "Equipamiento", "Equipment", () => tienda.EquipamientoAbrirPanel(false));
        Boton(tienda.PanelTienda.transform, "Movimientos", "Movements", () => tienda.MovimientosAbrirPanel(false));
        Boton(tienda.PanelTienda.transform, "Botin", "Resources", () => tienda.BotinAbrirPanel(false));
        Boton(hudTienda, "Cerrar", "Close", tienda.CerrarHUDTienda);
        tienda.ConsejoCara = Hijo(hudTienda, "ConsejoCara", false);
        // The scroll panel starts hidden. It holds one content area per section, and these start
        // hidden too.
        tienda.PanelScroll = Hijo(hudTienda, "PanelScroll", false);
        Transform panelScroll = tienda.PanelScroll.transform;
        tienda.InfoScroll = Texto(panelScroll, "InfoScroll", "");
        tienda.PanelContenedor = Hijo(panelScroll, "PanelContenedor", true).AddComponent<Image>();
        tienda.CerrarScroll = Hijo(panelScroll, "CerrarScroll", true).AddComponent<Button>();
        tienda.BotonesScrollMovimientos = Hijo(panelScroll, "BotonesScrollMovimientos", false);
        tienda.ContentRecursosHumanos = Hijo(panelScroll, "ContentRecursosHumanos", false).GetComponent<RectTransform>();
        tienda.ContentEquipamiento = Hijo(panelScroll, "ContentEquipamiento", false).GetComponent<RectTransform>();
        tienda.ContentMovimientos = Hijo(panelScroll, "ContentMovimientos", false).GetComponent<RectTransform>();
        tienda.ContentBotin = Hijo(panelScroll, "ContentBotin", false).GetComponent<RectTransform>();
        // The fighters are sold in their section; the worker, whose price the loot panel refreshes, in the loot.
        foreach (var (campo, nombre) in new[] { ("Obrero", "Construction worker"), ("LuchadorRojo", "Gym fighter"),
            ("LuchadorVerde", "Street fighter"), ("LuchadorAmarillo", "Freestyle fighter"), ("LuchadorAzul", "Traditional fighter") })
        {
            // The worker goes under the loot area, and the four fighters under the fighters area.
            GameObject elemento = Hijo(campo == "Obrero" ? tienda.ContentBotin : tienda.ContentRecursosHumanos, campo, true);
            // The label child is named after the field plus "Info", for example LuchadorRojoInfo.
            Texto(elemento.transform, campo + "Info", nombre);
            // The object is stored in the view's field of the same name. Type.GetField without
            // binding flags finds only public fields, so each name must be a public field of
            // VistaSalaTienda, or GetField returns null.
            typeof(VistaSalaTienda).GetField(campo).SetValue(tienda, elemento);
        }
        // This makes 3 coin packs, 6 teeth packs and 3 box packs, all visible under the hidden
        // loot area.
        tienda.Dinero = Hijos(tienda.ContentBotin, "Dinero", 3);
        tienda.Dientes = Hijos(tienda.ContentBotin, "Dientes", 6);
        tienda.Cajas = Hijos(tienda.ContentBotin, "Caja", 3);
        tienda.PrefabEquipamiento = PrefabLista("FilaEquipamiento", "Objeto", 2);
        tienda.PrefabMovimiento = PrefabLista("FilaMovimientos", "Movimiento", 2);
        EtiquetasOcultas(tienda.PanelLuchadorCompradoTienda.transform, CalidadesLuchador);
        foreach (GameObject popup in new[] { tienda.PopUpAviso, tienda.PopUpInfo, tienda.PopUpCompraOnline })
        {
            Texto(popup.transform, "Mensaje", "");
        }
        // The pay warning holds three separate message texts.
        foreach (string mensaje in new[] { "Mensaje1", "Mensaje2", "Mensaje3" })
        {
            Texto(tienda.PopUpAvisoPagar.transform, mensaje, "");
        }

        // Fighter lists (one entry a row) and the rows of each list kind.
        VistaScrollView scroll = Vista<VistaScrollView>();
        scroll.salaTienda = 2;
        // One entry goes in each row, matching the single entry of each list row prefab below.
        scroll.NumeroElementosPorPrefab = 1;
        Ocultos(scroll, "HUDScrollView");
        Transform hudScroll = scroll.HUDScrollView.transform;
        scroll.Titulo = Texto(hudScroll, "Titulo", "");
        scroll.Content = Hijo(hudScroll, "Content", true).GetComponent<RectTransform>();
        scroll.CerrarVentana = Hijo(hudScroll, "CerrarVentana", true).AddComponent<Button>();
        scroll.ConseguirLuchadores = Hijo(hudScroll, "ConseguirLuchadores", false);
        scroll.ConseguirLuchadores.AddComponent<Button>().onClick.AddListener(scroll.IrTienda);
        Texto(scroll.ConseguirLuchadores.transform, "Texto", "Get more");
        scroll.Total = Hijo(hudScroll, "Total", false);
        scroll.LuchadoresTotales = Texto(scroll.Total.transform, "LuchadoresTotales", "");
        scroll.Disponible = Hijo(hudScroll, "Disponible", false);
        scroll.LuchadoresDisponibles = Texto(scroll.Disponible.transform, "LuchadoresDisponibles", "");
        scroll.Ocupado = Hijo(hudScroll, "Ocupado", false);
        scroll.LuchadoresOcupados = Texto(scroll.Ocupado.transform, "LuchadoresOcupados", "");
        // Fighter rows add the Libre and Ocupado labels to the four quality badges, so each entry
        // gets six hidden children.
        scroll.PrefabInfoLuchador = PrefabLista("FilaLuchador", "Luchador", 1, CalidadesLuchador + ",Libre=Free,Ocupado=Busy");
        // InfoObjeto has an empty label, so EtiquetasOcultas makes it hidden with no Texto child.
        scroll.PrefabInfoObjetos = PrefabLista("FilaObjeto", "Objeto", 1, "QuitarObjeto=Remove item,InfoObjeto=");
        // Move rows get their entry only, with no hidden children.
        scroll.PrefabInfoMovimientos = PrefabLista("FilaMovimiento", "Movimiento", 1);

        // The main HUD: coins, teeth and workers; the fighter list and the sheet share its windows.
        VistaHUDPrincipal hud = Vista<VistaHUDPrincipal>();
        hud.salaTienda = 2;
        // The main HUD is made visible from the start.
        hud.HUDPrincipal = Hijo(hud.transform, "HUDPrincipal", true);
        hud.InfoDinero = Texto(hud.HUDPrincipal.transform, "InfoDinero", "");
        hud.InfoDientes = Texto(hud.HUDPrincipal.transform, "InfoDientes", "");
        hud.InfoObreros = Texto(hud.HUDPrincipal.transform, "InfoObreros", "");
        // This is the same list object used by the bar, throne, training and fusion windows.
        hud.HUDScrollView = scroll.HUDScrollView;

        // The fighter sheet: a header, three pages (stats, moves, lore) and the sell popup.
        VistaInfoPersonaje info = Vista<VistaInfoPersonaje>();
        // The sheet shares the main HUD and the list object made above, so this block must follow
        // them.
        info.HUDPrincipal = hud.HUDPrincipal;
        info.HUDScrollView = scroll.HUDScrollView;
        Ocultos(info, "InfoDetalladaPersonaje", "PopUpVenderLuchador", "PopUpInfo", "ConsejoSala");
        GameObject ficha = info.InfoDetalladaPersonaje;
        // The header fields are made visible. The card and background fields on the next line are
        // hidden, and the two card fields are used right after that.
        Campos(info, ficha, true, "Nombre", "Apodo", "Nivel", "Siguiente", "SiguienteInfo", "Atras", "AtrasInfo", "BotonVenderLuchador", "Seleccionar");
        Campos(info, ficha, false, "FondoLibre", "FondoOcupado", "LuchadorSeleccionar", "LuchadorNoSeleccionar");
        EtiquetasOcultas(info.LuchadorSeleccionar.transform, CalidadesLuchador);
        EtiquetasOcultas(info.LuchadorNoSeleccionar.transform, CalidadesLuchador);
        // The three pages start hidden. Their own fields below are made inside each page, so the
        // pages must exist first.
        Campos(info, ficha, false, "InfoLuchador", "InfoMovimientos", "InfoLore");
        // SetParent with false keeps the label's local position values, so each label now sits
        // under its arrow button.
        info.SiguienteInfo.transform.SetParent(info.Siguiente.transform, false);
        info.AtrasInfo.transform.SetParent(info.Atras.transform, false);
        info.Siguiente.AddComponent<Button>().onClick.AddListener(info.SiguientePantalla);
        info.Atras.AddComponent<Button>().onClick.AddListener(info.AtrasPantalla);
        info.BotonVenderLuchador.AddComponent<Button>().onClick.AddListener(info.AbrirPopUpVenderLuchador);
        Texto(info.BotonVenderLuchador.transform, "Texto", "Sell");
        Texto(info.Seleccionar.transform, "Texto", "Select");
        Campos(info, info.InfoLuchador, true, "VidaActual", "FuerzaActual", "AgilidadActual", "TecnicaActual", "DefensaActual",
            "FuerzaMaxima", "AgilidadMaxima", "TecnicaMaxima", "DefensaMaxima", "FuerzaBonificacion", "AgilidadBonificacion",
            "TecnicaBonificacion", "DefensaBonificacion", "ExperienciaActual", "ExperienciaMaxima", "ExperienciaBarra",
            "NaturalezaLuchador", "NombreObjeto", "ImagenObjeto");
        Campos(info, info.InfoLuchador, false, "BonusLuchador", "ObjetoNoEquipado", "ConsejoCaraEstadisticas");
        // The bonus text sits inside the hidden BonusLuchador group, so it only shows with that
        // group.
        info.Bonus = Texto(info.BonusLuchador.transform, "Bonus", "");
        Texto(info.ObjetoNoEquipado.transform, "Texto", "No item");
        // There are three moves, with the same four fields for each.
        Campos(info, info.InfoMovimientos, true, "Movimiento1Nombre", "Movimiento1Poder", "Movimiento1Fondo", "Movimiento1Tipo",
            "Movimiento2Nombre", "Movimiento2Poder", "Movimiento2Fondo", "Movimiento2Tipo",
            "Movimiento3Nombre", "Movimiento3Poder", "Movimiento3Fondo", "Movimiento3Tipo");
        Campos(info, info.InfoMovimientos, false, "ConsejoCaraMovimientos");
        Campos(info, info.InfoLore, true, "Lore");
        Texto(info.PopUpVenderLuchador.transform, "Mensaje", "");
        Texto(info.PopUpVenderLuchador.transform, "Dinero", "");
        // Aceptar calls VenderLuchador.
        Hijo(info.PopUpVenderLuchador.transform, "Aceptar", true).AddComponent<Button>().onClick.AddListener(info.VenderLuchador);
        Texto(info.PopUpInfo.transform, "Mensaje", "");
    }

    /// <summary>The quality badges the code turns on, as "Name=label" pairs.</summary>
    const string CalidadesLuchador = "CalidadBronce=Bronze,CalidadPlata=Silver,CalidadOro=Gold,CalidadPlatino=Platinum";

    /// <summary>Hidden children from "Name=label,..." pairs, each showing its label when the code turns it on.</summary>
    static void EtiquetasOcultas(Transform padre, string pares)
    {
        // Pairs are split on commas, and each pair is then split on '='.
        foreach (string par in pares.Split(','))
        {
            string[] partes = par.Split('=');
            // The part before '=' names the hidden child.
            GameObject hijo = Hijo(padre, partes[0], false);
            // An empty label makes no Texto child. For example, "InfoObjeto=" gives a bare hidden
            // InfoObjeto.
            if (partes[1].Length > 0) Texto(hijo.transform, "Texto", partes[1]);
        }
    }

    /// <summary>A list row prefab (outside the scene) holding n entries named nombre0..., each with the
    /// hidden children that EtiquetasOcultas makes of ocultos.</summary>
    static GameObject PrefabLista(string ruta, string nombre, int n, string ocultos = "")
    {
        GameObject prefab = Resources.Load<GameObject>(ruta);
        // This is the same once-only check as the league and infirmary rows: a prefab that already
        // has children is returned as loaded.
        if (prefab.GetComponentsInChildren<Transform>(true).Length > 1) return prefab;
        // This builds n entries and, when ocultos is not empty, their hidden children. For
        // example, FilaLuchador gets one Luchador entry with six hidden children.
        foreach (GameObject entrada in Hijos(prefab.transform, nombre, n))
        {
            if (ocultos.Length > 0) EtiquetasOcultas(entrada.transform, ocultos);
        }
        return prefab;
    }
}
