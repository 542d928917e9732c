/*
 * Scene tests of the shop and the fighter screens: buying and opening loot boxes, buying fighters,
 * items, moves and coins, the main HUD, equipping and selling. Small helpers read the currencies,
 * buy a box of a given quality, take a snapshot of what box prizes can change, and build the path
 * to a fighter's row from its index in the id list. Most tests end by reopening SplashScreen and
 * waiting, so the assertions after that read what was saved. Escena.Jugar echoes each call in its
 * output, and one test splits on that echo to check each list separately.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class TiendaTests
{
    /// <summary>
    /// Each test gets its own temporary folder, because xUnit creates a new instance for every
    /// test.
    /// </summary>
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "tienda-" + Guid.NewGuid());

    /// <summary>
    /// These shorthands call GetInstancia each time instead of keeping a reference, so after a
    /// reload they read the newly loaded managers.
    /// </summary>
    private static int Dinero() => MonedaManager.GetInstancia().GetCantidadActualDinero();
    private static int Dientes() => MonedaManager.GetInstancia().GetCantidadActualDientes();
    private static LuchadoresManager Luchadores() => LuchadoresManager.GetInstancia();

    private static void DarDinero(int dinero) =>
        StandInPlayer.RunCoroutine(MonedaManager.GetInstancia().AñadirCantidadDinero(dinero, StandInPlayer.Host));

    /// <summary>Buys a box of that quality in the shop's loot and accepts the price.</summary>
    private static string ComprarCaja(int calidad) =>
        Escena.Jugar("Sala2.SalaPulsada", "tap VistaSalaTienda/PanelTienda/Botin", "VistaSalaTienda.AbrirPopUpComprarCaja " + calidad,
            "show VistaSalaTienda/PopUpAvisoPagar", "tap VistaSalaTienda/PopUpAvisoPagar/Aceptar", "wait 1", "VistaSalaTienda.CerrarHUDTienda");

    /// <summary>What a box's prizes can change, as saved with the player.</summary>
    private static string Pertenencias() => string.Join(" ", Luchadores().GetLuchadoresID().Count, Luchadores().GetObjetosDisponibles().Count,
        Luchadores().GetInventarioMovimientos().Count, JugadorManager.GetInstancia().GetListaAvatares().Count, Dinero());

    /// <summary>The fighter list's row of that fighter (one a row).</summary>
    private static string Fila(int idLuchador) =>
        "VistaScrollView/Content/FilaLuchador(Clone)#" + Luchadores().GetLuchadoresID().IndexOf(idLuchador) + "/Luchador0";

    [Fact]
    public void UnaCajaSeAbreAcabandoConDientesYSusTresPremiosSeGuardan()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        int dientes = Dientes();
        ComprarCaja(0);
        // The snapshot is taken after paying for the box, so any later change can come only from
        // its prizes.
        string antes = Pertenencias();
        string salida = Escena.Jugar("VistaCajas.AbrirHUDCajas", "tap VistaCajas/Cajas[0]/InfoCaja/EmpezarAbrirCaja",
            "tap VistaCajas/PopUpAviso/Aceptar", "wait 1", "show VistaCajas/HUDCajas/Caja0", "tap VistaCajas/Cajas[0]/AbriendoCaja",
            "show VistaCajas/PanelAcabarTiempoCaja", "tap VistaCajas/PanelAcabarTiempoCaja/PagarDientes", "wait 1",
            "tap VistaCajas/Cajas[0]/CajaAbierta", "wait 2", "tap VistaCajas/AnimacionCajas[0]/TocaYAbre", "show VistaCajas/PanelRecompensas");
        // One second into opening, 1h 59m remains, so a quality-0 box takes two hours.
        Assert.Matches("TiempoRestante: \"Open now: 1h 59m \\d+s\"", salida);
        // Finishing now costs 24 teeth at that moment, and exactly 24 are charged.
        Assert.Contains("PagarDientes: button, \"Finish now: 24\"", salida);
        // Two spaces of indent match only the direct children of PanelRecompensas, with names such
        // as Luchador0 or Dinero2; three matches mean three prizes.
        Assert.Equal(3, Regex.Matches(salida, "^  (Luchador|Objeto|Movimiento|Dinero|Avatar)[0-2]$", RegexOptions.Multiline).Count);
        string despues = Pertenencias();
        Assert.NotEqual(antes, despues);

        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        // The restart loads the same snapshot, so the prizes were saved.
        Assert.Equal(despues, Pertenencias());
        Assert.Equal(dientes - 24, Dientes());
        // A value of -1 marks an empty box slot, so the opened box left none behind.
        Assert.All(JugadorManager.GetInstancia().GetCajasActuales(), caja => Assert.Equal(-1, caja));
    }

    [Fact]
    public void MientrasUnaCajaSeAbreLasOtrasEsperanYUnAnuncioQuitaMediaHora()
    {
        Escena.NuevoJugador(carpeta, "Bea");
        ComprarCaja(0);
        ComprarCaja(0);
        string salida = Escena.Jugar("VistaCajas.AbrirHUDCajas", "tap VistaCajas/Cajas[0]/InfoCaja/EmpezarAbrirCaja",
            "tap VistaCajas/PopUpAviso/Aceptar", "wait 1", "tap VistaCajas/Cajas[1]/InfoCaja/EmpezarAbrirCaja",
            "tap VistaCajas/Cajas[0]/AbriendoCaja", "tap VistaCajas/PanelAcabarTiempoCaja/VerAnuncio", "wait 1", "show VistaCajas/HUDCajas/Caja0");
        // Box 1 cannot start while box 0 is still opening.
        Assert.Contains("EmpezarAbrirCaja is not interactable", salida);
        Assert.Contains("Advertisement.Show: rewardedVideo", salida);
        // The rewarded video takes 30 minutes off, so 1h 59m becomes 1h 29m.
        Assert.Matches("TiempoRestante: \"Open now: 1h 29m \\d+s\"", salida);
    }

    [Fact]
    public void SinMonedasLaTiendaLlevaAlBotinYNoSeTienenMasDeCuatroCajas()
    {
        Escena.NuevoJugador(carpeta, "Cris");
        ComprarCaja(0);
        // After one box, the new player's coins do not cover fighter 1; accepting the notice sends
        // the shop to its Resources scroll.
        string salida = Escena.Jugar("Sala2.SalaPulsada", "tap VistaSalaTienda/PanelTienda/RecursosHumanos",
            "VistaSalaTienda.AbrirPopUpRecursosHumanos 1", "show VistaSalaTienda/PopUpAviso", "tap VistaSalaTienda/PopUpAviso/Aceptar",
            "show VistaSalaTienda/PanelScroll/InfoScroll", "VistaSalaTienda.CerrarHUDTienda");
        Assert.Contains("Mensaje: \"You haven't got enough money. Do you want to buy some money?\"", salida);
        Assert.Contains("InfoScroll: \"Resources\"", salida);
        // Nothing was bought, so the three starting fighters remain.
        Assert.Equal(3, Luchadores().GetLuchadoresID().Count);

        DarDinero(100000);
        ComprarCaja(1);
        ComprarCaja(2);
        // Boxes of quality 1, 2 and 0 join the first one, filling all four slots.
        ComprarCaja(0);
        int dinero = Dinero();
        salida = Escena.Jugar("VistaSalaTienda.AbrirPopUpComprarCaja 0", "show VistaSalaTienda/PopUpInfo");
        Assert.Contains("You cannot have more than 4 boxes at the same time.", salida);
        // The refused fifth box charges nothing.
        Assert.Equal(dinero, Dinero());
        // Each box id maps to reward data whose CalidadCaja keeps the order in which the boxes
        // were bought.
        Assert.Equal(new[] { 0, 1, 2, 0 }, JugadorManager.GetInstancia().GetCajasActuales()
            .Select(id => TiempoManager.GetInstancia().GetDatosRecompensa(id)["CalidadCaja"]));
    }

    [Fact]
    public void LaTiendaVendeLuchadorEquipoMovimientoYMonedasPorDientesQueSeGuardan()
    {
        Escena.NuevoJugador(carpeta, "Dani");
        int dinero = Dinero(), dientes = Dientes();
        // The steps buy coin pack 0, fighter 1, the first equipment item and the first move of
        // type 2, accepting each price in turn.
        string salida = Escena.Jugar("Sala2.SalaPulsada", "tap VistaSalaTienda/PanelTienda/Botin", "VistaSalaTienda.AbrirPopUpComprarDinero 0",
            "show VistaSalaTienda/PopUpAvisoPagar", "tap VistaSalaTienda/PopUpAvisoPagar/Aceptar", "wait 1", "tap VistaSalaTienda/CerrarScroll",
            "tap VistaSalaTienda/PanelTienda/RecursosHumanos", "VistaSalaTienda.AbrirPopUpRecursosHumanos 1",
            "tap VistaSalaTienda/PopUpAvisoPagar/Aceptar", "wait 1", "show VistaSalaTienda/PanelLuchadorCompradoTienda",
            "tap VistaSalaTienda/CerrarScroll", "tap VistaSalaTienda/PanelTienda/Equipamiento", "wait 1",
            "tap VistaSalaTienda/ContentEquipamiento/FilaEquipamiento(Clone)/Objeto0", "show VistaSalaTienda/PopUpAvisoPagar",
            "tap VistaSalaTienda/PopUpAvisoPagar/Aceptar", "wait 1", "tap VistaSalaTienda/CerrarScroll",
            "tap VistaSalaTienda/PanelTienda/Movimientos", "wait 1", "VistaSalaTienda.ActualizarTipoMovimiento 2", "wait 1",
            "tap VistaSalaTienda/ContentMovimientos/FilaMovimientos(Clone)/Movimiento0", "show VistaSalaTienda/PopUpAvisoPagar",
            "tap VistaSalaTienda/PopUpAvisoPagar/Aceptar", "wait 1");
        Assert.Contains("Mensaje2: \"5000 Coins?\"", salida);
        // A red fighter, or now and then a grey one (LuchadorGenerico)
        Assert.Matches("Naturaleza: image Naturalezas/(Rojo|Gris)", salida);
        Assert.Contains("Mensaje2: \"Collar de cuero del toro?\"", salida);
        // Movement type 2 lists the red moves, and its first one is the move offered.
        Assert.Contains("Mensaje2: \"" + Luchadores().GetMovimientosRojo()[0].GetNombre() + "?\"", salida);

        // Two movement types picked in quick succession: only the last one's list, as wide as before.
        VistaSalaTienda tienda = UnityEngine.Object.FindObjectOfType<VistaSalaTienda>();
        // The width is set to 300 before two quick calls, to check that rebuilding the list keeps
        // it.
        tienda.ContentMovimientos.sizeDelta = new Vector2(300, 0);
        tienda.ActualizarTipoMovimiento(3);
        tienda.ActualizarTipoMovimiento(4);
        Escena.Jugar("wait 1");
        // Each row holds two moves, so n yellow moves give (n + 1) / 2 rows, for example 4 rows
        // for 7 moves; nothing from the type 3 list is left.
        Assert.Equal((Luchadores().GetMovimientosAmarillo().Count + 1) / 2, tienda.ContentMovimientos.Cast<Transform>().Count());
        Assert.Equal(300, tienda.ContentMovimientos.sizeDelta.x);

        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        // The 5000-coin pack is added and the three purchases take 5000, 1000 and 800 coins; the
        // pack's 50 teeth are the only teeth spent.
        Assert.Equal(dinero + 5000 - 5000 - 1000 - 800, Dinero());
        Assert.Equal(dientes - 50, Dientes());
        // The three starting fighters plus the one bought.
        Assert.Equal(4, Luchadores().GetLuchadoresID().Count);
        Assert.Equal("Collar de cuero del toro", Luchadores().GetObjetosDisponibles().Single().GetNombre());
        Assert.Equal((int)Naturaleza.Rojo, Luchadores().GetInventarioMovimientos().Single().GetNaturaleza());
    }

    [Fact]
    public void ElHUDMuestraMonedasDientesObrerosYLaListaDeLuchadores()
    {
        Escena.NuevoJugador(carpeta, "Eva");
        int dinero = Dinero(), dientes = Dientes();
        string salida = Escena.Jugar("show VistaHUDPrincipal", "VistaHUDPrincipal.AbrirListaTodosLuchadores", "wait 1", "show VistaScrollView",
            "tap VistaScrollView/CerrarVentana", "VistaHUDPrincipal.IrComprarDineroYDientes", "show VistaSalaTienda/PanelScroll/InfoScroll",
            "VistaSalaTienda.AbrirPopUpComprarDinero 0", "tap VistaSalaTienda/PopUpAvisoPagar/Aceptar", "wait 1", "show VistaHUDPrincipal");
        // The HUD groups thousands with a dot: "#,##0" turns 5500 into 5,500, and swapping the
        // comma gives 5.500.
        Assert.Contains("InfoDinero: \"" + dinero.ToString("#,##0").Replace(',', '.') + "\"", salida);
        Assert.Contains("InfoDientes: \"" + dientes + "\"", salida);
        Assert.Contains("InfoObreros: \"1\"", salida);
        // Six spaces of indent match only the rows directly under the list's Content, one per
        // fighter.
        Assert.Equal(3, Regex.Matches(salida, "^      FilaLuchador\\(Clone\\)", RegexOptions.Multiline).Count);
        Assert.Contains("LuchadoresTotales: \"3 / 8\"", salida);
        Assert.Contains("InfoScroll: \"Resources\"", salida);
        Assert.Contains("InfoDinero: \"" + (dinero + 5000).ToString("#,##0").Replace(',', '.') + "\"", salida);
        // The coin pack bought through the HUD's shortcut adds 5000 coins for 50 teeth.
        Assert.Contains("InfoDientes: \"" + (dientes - 50) + "\"", salida);

        // Asked for twice in a row, the list still has one row a fighter.
        VistaScrollView lista = UnityEngine.Object.FindObjectOfType<VistaScrollView>();
        lista.Actualizar(0);
        lista.Actualizar(0);
        Escena.Jugar("wait 1");
        // After two updates in a row there are still three rows, so the second update does not add
        // to the first.
        Assert.Equal(3, lista.Content.Cast<Transform>().Count());
    }

    [Fact]
    public void LaFichaEquipaYQuitaObjetosYEnseñaUnMovimientoQueSeGuardan()
    {
        Escena.NuevoJugador(carpeta, "Fran");
        // 10000 coins pay for the fighter, two items and one move.
        DarDinero(10000);
        // A second-level red move for a fighter who reached level two.
        int movimiento = Luchadores().GetMovimientosRojo().FindIndex(m => m.GetNivel() == 2);
        // Moves sit two to a row, so index k is in row k / 2 and column k % 2; index 5, for
        // example, is row 2, Movimiento1.
        string nombreMovimiento = Luchadores().GetMovimientosRojo()[movimiento].GetNombre();
        Escena.Jugar("Sala2.SalaPulsada", "tap VistaSalaTienda/PanelTienda/RecursosHumanos", "VistaSalaTienda.AbrirPopUpRecursosHumanos 1",
            "tap VistaSalaTienda/PopUpAvisoPagar/Aceptar", "wait 1", "tap VistaSalaTienda/CerrarScroll",
            "tap VistaSalaTienda/PanelTienda/Equipamiento", "wait 1",
            "tap VistaSalaTienda/ContentEquipamiento/FilaEquipamiento(Clone)/Objeto0", "tap VistaSalaTienda/PopUpAvisoPagar/Aceptar", "wait 1",
            "tap VistaSalaTienda/ContentEquipamiento/FilaEquipamiento(Clone)/Objeto1", "tap VistaSalaTienda/PopUpAvisoPagar/Aceptar", "wait 1",
            "tap VistaSalaTienda/CerrarScroll", "tap VistaSalaTienda/PanelTienda/Movimientos", "wait 1",
            "VistaSalaTienda.ActualizarTipoMovimiento 2", "wait 1",
            "tap VistaSalaTienda/ContentMovimientos/FilaMovimientos(Clone)#" + movimiento / 2 + "/Movimiento" + movimiento % 2,
            "tap VistaSalaTienda/PopUpAvisoPagar/Aceptar", "wait 1", "VistaSalaTienda.CerrarHUDTienda");
        // The bought fighter gets id 3, after the starting ids 0, 1 and 2.
        Luchador luchador = Luchadores().GetLuchadorID(3);
        // Adding its whole threshold lifts it to level 2, so it can learn the level-2 move.
        luchador.SumarExp(luchador.GetExperienciaMaxima());

        string salida = Escena.Jugar("VistaHUDPrincipal.AbrirListaTodosLuchadores", "wait 1", "tap " + Fila(3),
            "VistaInfoPersonaje.AbrirListaObjetosDisponibles", "wait 1", "tap VistaScrollView/Content/FilaObjeto(Clone)/Objeto0/InfoObjeto",
            "wait 1", "show VistaInfoPersonaje/InfoLuchador/NombreObjeto", "VistaInfoPersonaje.AbrirListaObjetosDisponibles", "wait 1",
            "show VistaScrollView/Content", "tap VistaScrollView/Content/FilaObjeto(Clone)/Objeto0/QuitarObjeto", "wait 1",
            "show VistaInfoPersonaje/InfoLuchador");
        // The output echoes each call, so splitting on the items-list call puts the equip step at
        // index 1 and the list reopened with the item on at index 2.
        string[] partes = salida.Split("> VistaInfoPersonaje.AbrirListaObjetosDisponibles");
        string equipado = Regex.Match(partes[1], "NombreObjeto: \"(.+)\"").Groups[1].Value;
        // Either collar may come first in the list, so the equipped one is read from the output.
        Assert.Contains(equipado, new[] { "Collar de cuero del toro", "Collar de cuero del zorro" });
        Assert.Contains("QuitarObjeto: button", partes[2]);
        // With the item on, the list offers its removal and every other item.
        Assert.Contains("Nombre: \"" + (equipado == "Collar de cuero del toro" ? "Collar de cuero del zorro" : "Collar de cuero del toro") + "\"", partes[2]);
        // After QuitarObjeto the sheet shows an empty item name and the not-equipped mark.
        Assert.Contains("NombreObjeto: \"\"", partes[2]);
        Assert.Contains("ObjetoNoEquipado", partes[2]);

        salida = Escena.Jugar("VistaInfoPersonaje.AbrirListaObjetosDisponibles", "wait 1",
            "tap VistaScrollView/Content/FilaObjeto(Clone)/Objeto0/InfoObjeto", "wait 1",
            "VistaInfoPersonaje.AbrirListaMovimientosDisponibles 0", "wait 1", "tap VistaScrollView/Content/FilaMovimiento(Clone)/Movimiento0",
            "wait 1", "tap VistaInfoPersonaje/Siguiente", "show VistaInfoPersonaje/InfoMovimientos");
        // The move taught into slot 0 shows as Movimiento1Nombre after the Siguiente tap.
        Assert.Contains("Movimiento1Nombre: \"" + nombreMovimiento + "\"", salida);

        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        luchador = Luchadores().GetLuchadorID(3);
        // After the restart the item is still on, the other collar is the only free one, and
        // teaching used up the move from the inventory.
        Assert.True(luchador.TieneObjetoEquipado());
        Assert.Single(Luchadores().GetObjetosDisponibles());
        Assert.Equal(nombreMovimiento, luchador.GetMovimiento(0).GetNombre());
        Assert.Empty(Luchadores().GetInventarioMovimientos());
    }

    [Fact]
    public void SeVendeUnLuchadorLibrePeroNoUnoDelEquipoDelTrono()
    {
        Escena.NuevoJugador(carpeta, "Gael");
        Escena.Jugar("Sala2.SalaPulsada", "tap VistaSalaTienda/PanelTienda/RecursosHumanos", "VistaSalaTienda.AbrirPopUpRecursosHumanos 1",
            "tap VistaSalaTienda/PopUpAvisoPagar/Aceptar", "wait 1", "VistaSalaTienda.CerrarHUDTienda");
        int dinero = Dinero();
        // The sale price of fighter 3 comes from its quality.
        int precio = MonedaManager.GetInstancia().GetPrecioVenderLuchador(Luchadores().GetLuchadorID(3).GetCalidad());
        // Fila(0) and Fila(3) are worked out before the commands run, so both indexes come from
        // the list as it was before any sale.
        string salida = Escena.Jugar("VistaHUDPrincipal.AbrirListaTodosLuchadores", "wait 1", "tap " + Fila(0),
            "tap VistaInfoPersonaje/BotonVenderLuchador", "tap VistaInfoPersonaje/PopUpVenderLuchador/Aceptar", "wait 1",
            "show VistaInfoPersonaje/PopUpInfo", "VistaInfoPersonaje.VolverInfoPersonajes", "wait 1", "tap " + Fila(3),
            "tap VistaInfoPersonaje/BotonVenderLuchador", "show VistaInfoPersonaje/PopUpVenderLuchador",
            "tap VistaInfoPersonaje/PopUpVenderLuchador/Aceptar", "wait 1");
        // Fighter 0 belongs to the Trono squad, so its sale is refused, while fighter 3's popup
        // shows the price.
        Assert.Contains("You cannot sell this fighter because it is part of your competitive squad.", salida);
        Assert.Contains("Dinero: \"" + precio + "\"", salida);

        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        // Only the starting fighters remain, and the sale price was added to the coins.
        Assert.Equal(new[] { 0, 1, 2 }, Luchadores().GetLuchadoresID().OrderBy(id => id));
        Assert.Equal(dinero + precio, Dinero());
    }

    [Fact]
    public void TrasUnaListaDeObjetosSoloConQuitarLaDeMovimientosMuestraCadaUnoUnaVez()
    {
        Escena.NuevoJugador(carpeta, "Hugo");
        // The first fighter, in id order, whose original nature is blue.
        int azul = Luchadores().GetLuchadoresID().First(id => Luchadores().GetLuchadorID(id).GetNaturalezaOriginal() == Naturaleza.Azul);
        // Two blue moves above level 1 go into the inventory so that the moves list has entries.
        Movimiento[] movimientos = Luchadores().GetMovimientosAzul().Where(m => m.GetNivel() > 1).Take(2).ToArray();
        foreach (Movimiento movimiento in movimientos)
            StandInPlayer.RunCoroutine(Luchadores().AddMovimientoInventario(movimiento, StandInPlayer.Host));
        // Its only item goes on, so its item list shows just the remove button.
        StandInPlayer.RunCoroutine(Luchadores().AñadirObjetoNuevoDisponible(Luchadores().GetObjeto(0), StandInPlayer.Host));
        // The single item is equipped, so the reopened items list shows only its removal; then the
        // moves list for slot 0 opens.
        string salida = Escena.Jugar("VistaHUDPrincipal.AbrirListaTodosLuchadores", "wait 1", "tap " + Fila(azul),
            "VistaInfoPersonaje.AbrirListaObjetosDisponibles", "wait 1", "tap VistaScrollView/Content/FilaObjeto(Clone)/Objeto0/InfoObjeto",
            "wait 1", "VistaInfoPersonaje.AbrirListaObjetosDisponibles", "wait 1", "show VistaScrollView/Content",
            "tap VistaScrollView/CerrarVentana", "wait 1", "VistaInfoPersonaje.AbrirListaMovimientosDisponibles 0", "wait 1", "show VistaScrollView/Content");
        Assert.Contains("Remove item", salida);
        // Quoted names match only text fields, and each move must appear exactly once in the whole
        // output.
        Assert.All(movimientos, m => Assert.Single(Regex.Matches(salida, "\"" + m.GetNombre() + "\"")));
    }
}
