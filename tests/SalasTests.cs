/*
 * Scene tests that build, time, finish early, upgrade and destroy a room in slot 4 of the shelter,
 * each with a new player. Escena.Jugar runs taps, waits in seconds and script calls in order, and
 * the test checks its text output. Where saving matters, the test reopens SplashScreen and waits
 * so that the player is loaded again from the folder. ConstruirPesas is the shared path for
 * building, and it accepts the payment popup before returning.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SalasTests
{
    /// <summary>
    /// A new instance per test means a new temporary folder per test, so saved rooms never leak
    /// between tests.
    /// </summary>
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "salas-" + Guid.NewGuid());

    /// <summary>Builds Pesas (the first buildable type) in slot 4 from its tile.</summary>
    private static string ConstruirPesas() =>
        Escena.Jugar("Sala4.SalaPulsada", "show VistaCrearSala/HUDCrearSala", "tap VistaCrearSala/CrearSala",
            "show VistaCrearSala/PopUpAvisoPagar", "tap VistaCrearSala/PopUpAvisoPagar/Aceptar", "wait 1");

    [Fact]
    public void SalaSeConstruyeCuentaAtrasYTerminaTrasReiniciar()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        int dinero = MonedaManager.GetInstancia().GetCantidadActualDinero();
        // A new player's slot 1 holds the Trono with its fighters' sprites, and slot 6 shows
        // sprite Salas/1 before anything is built.
        string salida = Escena.Jugar("show Sala1", "show Sala6");
        Assert.Contains("LuchadoresTrono", salida);
        Assert.Contains("0: sprite FightersSprites/", salida);
        Assert.Contains("Sala6: sprite Salas/1", salida);

        salida = ConstruirPesas();
        Assert.Contains("Nombre: \"Pesas\"", salida);
        Assert.Contains("TiempoConstruccion: \"1h \"", salida);
        // Prices use a dot as the thousands separator, so 1000 shows as 1.000.
        Assert.Contains("Mensaje3: \"1.000\"", salida);
        // The 1000 coins are taken when the payment is accepted, long before the build ends.
        Assert.Equal(dinero - 1000, MonedaManager.GetInstancia().GetCantidadActualDinero());
        salida = Escena.Jugar("show VistaCrearSala", "show Sala4", "Sala4.SalaPulsada", "wait 600",
            "show VistaTiempoConstruirMejorarSala/HUDTiempoCrearMejorarSala/Tiempo");
        Assert.DoesNotContain("HUDCrearSala", salida);
        Assert.Contains("EnObras: sprite EnObras", salida);
        // One second plus 600 have passed of the 3600, which leaves 2999 seconds, shown as 49m
        // 59s; the pattern accepts any seconds.
        Assert.Matches("Tiempo: \"49m \\d+s\"", salida);

        salida = Escena.Jugar("wait 3000", "show VistaTiempoConstruirMejorarSala", "show Sala4");
        // Another 3000 seconds bring the total to 3601, past the hour, so the timer window closes
        // and the works sprite is gone.
        Assert.Contains("(nothing on screen)", salida);
        Assert.DoesNotContain("EnObras", salida);

        Escena.Abrir(carpeta, "SplashScreen");
        salida = Escena.Jugar("wait 3", "show Sala4");
        // After SplashScreen loads the saved player, the finished room shows its level-1 sprite
        // and no second charge appears.
        Assert.Contains("Sala4: sprite Salas/6/1", salida);
        Assert.DoesNotContain("EnObras", salida);
        Assert.Equal(TipoSala.Pesas, RefugioManager.GetInstancia().GetTipoSala(4));
        Assert.Equal(dinero - 1000, MonedaManager.GetInstancia().GetCantidadActualDinero());
    }

    [Fact]
    public void SinNivelOSinDineroNoSeConstruye()
    {
        Escena.NuevoJugador(carpeta, "Bea");
        // Two Siguiente taps move from Pesas to the third type, Meditación, which stays locked
        // until base level 2.
        string salida = Escena.Jugar("Sala4.SalaPulsada", "tap VistaCrearSala/Siguiente", "tap VistaCrearSala/Siguiente",
            "show VistaCrearSala/HUDCrearSala", "tap VistaCrearSala/CrearSala");
        Assert.Contains("Nombre: \"Meditación\"", salida);
        Assert.Contains("NivelMinimo: \"Unlock at base level 2\"", salida);
        Assert.Contains("CrearSala is not interactable", salida);

        int dinero = MonedaManager.GetInstancia().GetCantidadActualDinero();
        // Removing all but 999 coins leaves one short of the 1000 that Pesas costs.
        StandInPlayer.RunCoroutine(MonedaManager.GetInstancia().EliminarCantidadDinero(dinero - 999, StandInPlayer.Host));
        // Two Atras taps return to Pesas; CrearSala then shows the notice about lacking money and
        // never opens the payment popup.
        salida = Escena.Jugar("tap VistaCrearSala/Atras", "tap VistaCrearSala/Atras", "tap VistaCrearSala/CrearSala",
            "show VistaCrearSala/PopUpAviso", "show VistaCrearSala/PopUpAvisoPagar");
        Assert.Contains("You haven't got enough money", salida);
        Assert.Contains("(nothing on screen)", salida);
        Assert.Equal(TipoSala.SinConstruir, RefugioManager.GetInstancia().GetTipoSala(4));
        // Nothing was charged and slot 4 is still empty.
        Assert.Equal(999, MonedaManager.GetInstancia().GetCantidadActualDinero());
    }

    [Fact]
    public void AcabarAhoraConDientesTerminaLaConstruccion()
    {
        Escena.NuevoJugador(carpeta, "Cris");
        ConstruirPesas();
        int dientes = MonedaManager.GetInstancia().GetCantidadActualDientes();
        // The popup stays open for 1200 seconds before it is accepted, which checks that the price
        // charged is the one shown when the popup opened.
        string salida = Escena.Jugar("Sala4.SalaPulsada", "tap VistaTiempoConstruirMejorarSala/AcabarConstruccionMejora",
            "show VistaTiempoConstruirMejorarSala/PopUpAvisoPagar", "wait 1200", "tap VistaTiempoConstruirMejorarSala/PopUpAvisoPagar/Aceptar",
            "wait 1", "show Sala4");
        // Accepted 20 minutes later, the price shown is the price paid.
        Assert.Contains("Mensaje3: \"12\"", salida);
        Assert.DoesNotContain("EnObras", salida);
        Assert.Equal(dientes - 12, MonedaManager.GetInstancia().GetCantidadActualDientes());
        // A value of 0 means slot 4 is no longer under construction.
        Assert.Equal(0, RefugioManager.GetInstancia().GetEstaSiendoConstruida(4));

        // A fighter training there shows its head on the tile
        StandInPlayer.RunCoroutine(RefugioManager.GetInstancia().EmpezarEntrenamiento(4, 0, Estado.Pesas, StandInPlayer.Host));
        Luchador luchador = LuchadoresManager.GetInstancia().GetLuchadorID(0);
        Assert.Contains("0: sprite Cabezas/" + (int)luchador.GetNaturalezaOriginal() + "/" + luchador.GetIdJson(), Escena.Jugar("show Sala4/Cabezas/1"));
    }

    [Fact]
    public void SalaSeMejoraConDineroYSeDestruye()
    {
        Escena.NuevoJugador(carpeta, "Dani");
        ConstruirPesas();
        Escena.Jugar("Sala4.SalaPulsada", "tap VistaTiempoConstruirMejorarSala/AcabarConstruccionMejora",
            "tap VistaTiempoConstruirMejorarSala/PopUpAvisoPagar/Aceptar", "wait 1");
        // 4.500 coins left, the upgrade costs 5.000
        string salida = Escena.Jugar("Sala4.SalaPulsada", "VistaSalaEntrenamientoOcio.AbrirPopUpMejorarSala", "show VistaMejorarDestruirSala");
        Assert.Contains("You haven't got enough currency to upgrade this room.", salida);

        // Another 500 makes exactly 5000, the upgrade price, so paying leaves 0.
        StandInPlayer.RunCoroutine(MonedaManager.GetInstancia().AñadirCantidadDinero(500, StandInPlayer.Host));
        salida = Escena.Jugar("VistaSalaEntrenamientoOcio.AbrirPopUpMejorarSala", "show VistaMejorarDestruirSala/PopUpAvisoPagar",
            "tap VistaMejorarDestruirSala/PopUpAvisoPagar/Aceptar", "wait 1", "show Sala4", "Sala4.SalaPulsada",
            "show VistaTiempoConstruirMejorarSala/HUDTiempoCrearMejorarSala", "wait 14400", "show Sala4");
        Assert.Contains("Mensaje3: \"5.000\"", salida);
        Assert.Contains("EnObras", salida);
        // One second into a four-hour upgrade, 3h 59m remains; waiting 14400 seconds finishes it.
        Assert.Contains("Tiempo: \"3h 59m", salida);
        // The finished upgrade changes the tile's sprite from Salas/6/1 to Salas/6/2.
        Assert.Contains("Sala4: sprite Salas/6/2", salida);
        Assert.Equal(0, MonedaManager.GetInstancia().GetCantidadActualDinero());

        salida = Escena.Jugar("Sala4.SalaPulsada", "VistaSalaEntrenamientoOcio.AbrirPopUpDestruirSala",
            "tap VistaMejorarDestruirSala/PopUpAvisoPagar/Aceptar", "wait 1", "show Sala4");
        // Destroying returns the tile to sprite Salas/0, and the restart shows slot 4 saved as
        // unbuilt.
        Assert.Contains("Sala4: sprite Salas/0", salida);
        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        Assert.Equal(TipoSala.SinConstruir, RefugioManager.GetInstancia().GetTipoSala(4));
    }

    [Fact]
    public void ConsejoDeLaVentanaCamaraYTeclaAtras()
    {
        Escena.NuevoJugador(carpeta, "Eva");
        Transform camara = Camera.main.transform;
        string salida = Escena.Jugar("drag 540 960 540 460", "Sala4.SalaPulsada", "tap VistaCrearSala/ConsejoCara",
            "show VistaCrearSala/HUDCrearSala/ConsejoSala", "key Escape", "show VistaCrearSala");
        // A 500-pixel drag from 960 down to 460 leaves the camera at y 5.21, checked to two
        // decimals.
        Assert.Equal(5.21f, camara.position.y, 2);
        Assert.Contains("Here you can pick the type of room that you want to build.", salida);
        // Escape closes the room window, so nothing is on screen at the end.
        Assert.EndsWith("(nothing on screen)", salida.Trim());
        // The first back press only closes the window; the next one leaves the game.
        Assert.DoesNotContain("moveTaskToBack", salida);
        Assert.Contains("moveTaskToBack(True)", Escena.Jugar("key Escape"));
    }
}
