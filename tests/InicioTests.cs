/*
 * End-to-end checks of the start-up flow, driven by Escena.Abrir and Escena.Jugar command scripts,
 * with asserts on the text those scripts return and on the manager singletons afterwards. Each
 * test opens SplashScreen over its own temporary folder, so a second Abrir on the same folder
 * loads what the earlier run saved. The three cases cover a brand-new account, a returning player
 * whose state must survive a restart and then a day's gap, and a client whose Application.version
 * differs from the one the server expects.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class InicioTests
{
    /// <summary>
    /// xUnit builds a new class instance for every fact, so each test gets its own fresh folder and
    /// no saved data carries over between tests.
    /// </summary>
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "inicio-" + Guid.NewGuid());

    [Fact]
    public void JugadorNuevoCreaSuCuentaYLlegaAlRefugio()
    {
        Escena.Abrir(carpeta, "SplashScreen");
        // The nick is written as a single space first, so the tap that follows can show that the
        // continue button stays disabled for a blank name.
        Escena.Jugar("VistaAutentificacion.NoUsarGameCenter", "write VistaAutentificacion/Nick ");
        string salida = Escena.Jugar("tap VistaAutentificacion/ContinuarCreacionUsuario");
        Assert.Contains("not interactable", salida);

        salida = Escena.Jugar("write VistaAutentificacion/Nick Ana", "tap VistaAutentificacion/ContinuarCreacionUsuario", "wait 3",
            "show VistaAutentificacion/PanelHacerTutorial", "VistaAutentificacion.MostrarLuchadoresIniciales",
            "show VistaAutentificacion/PanelLuchadores", "VistaAutentificacion.CargarRefugio", "wait 1");
        Assert.Contains("Do you want to play the tutorial?", salida);
        // Exactly three nature images are expected on the starting fighters panel.
        Assert.Equal(3, Regex.Matches(salida, "Naturaleza: image Naturalezas/").Count);
        Assert.Contains("[scene] Refugio loaded", salida);
        Assert.Equal("Refugio", SceneManager.GetActiveScene().name);
        Assert.Equal("Ana", JugadorManager.GetInstancia().GetNombre());
        // A new account is expected to start in league 10, with the tutorial flag at 0 and room 1
        // already set up as the throne room.
        Assert.Equal(10, JugadorManager.GetInstancia().GetLiga());
        Assert.Equal(0, JugadorManager.GetInstancia().GetEsTutorial());
        Assert.Equal(TipoSala.Trono, RefugioManager.GetInstancia().GetTipoSala(1));
    }

    [Fact]
    public void JugadorQueVuelveCargaLosMismosDatos()
    {
        Escena.NuevoJugador(carpeta, "Bea");
        // A build started, points and an avatar saved, and ten minutes played after the last server request.
        Escena.Jugar("Sala4.SalaPulsada", "tap VistaCrearSala/CrearSala", "tap VistaCrearSala/PopUpAvisoPagar/Aceptar", "wait 1");
        JugadorManager jugador = JugadorManager.GetInstancia();
        Assert.True(StandInPlayer.RunCoroutine(jugador.AgregarAvatar(9, StandInPlayer.Host)));
        Assert.True(StandInPlayer.RunCoroutine(jugador.SetPuntos(42, StandInPlayer.Host)));
        Escena.Jugar("wait 600");
        int[] equipo = (int[])jugador.GetEquipoTrono().Clone();
        int dinero = MonedaManager.GetInstancia().GetCantidadActualDinero();
        // The first reward id of room 4's build is kept so that, after the day passes, the test
        // can check that its entry under tiemposConstruccion is gone.
        int construccion = RefugioManager.GetInstancia().GetRecompensasSala(4)[0];

        Escena.Abrir(carpeta, "SplashScreen");
        string salida = Escena.Jugar("wait 3", "Sala4.SalaPulsada", "show VistaTiempoConstruirMejorarSala/HUDTiempoCrearMejorarSala/Tiempo");
        jugador = JugadorManager.GetInstancia();
        Assert.Contains("[scene] Refugio loaded", salida);
        // The timer reads 49 minutes after reopening, so the ten minutes played before the restart
        // still counted against the build.
        Assert.Contains("Tiempo: \"49m", salida);
        Assert.Equal("Bea", jugador.GetNombre());
        Assert.Equal(equipo, jugador.GetEquipoTrono());
        Assert.Contains(9, jugador.GetListaAvatares());
        Assert.Equal(42, jugador.GetPuntos());
        Assert.Equal(dinero, MonedaManager.GetInstancia().GetCantidadActualDinero());
        Assert.Equal(3, LuchadoresManager.GetInstancia().GetLuchadoresID().Count);

        // A day played at the end of a run is a day gone by for the next one; the build that ended
        // in it does not come back, nor does its saved timer.
        Escena.Jugar("wait 86400");
        Escena.Abrir(carpeta, "SplashScreen");
        Assert.Contains("consecutiveDay: \"2 consecutive days\"", Escena.Jugar("wait 3", "show RecompensaDiaria"));
        Assert.Empty(RefugioManager.GetInstancia().GetRecompensasSala(4));
        Assert.Null(GameSparksManager.GetInstancia().GetDatosJugador("tiempos")?.GetGSData("tiemposConstruccion")?.GetGSData(construccion.ToString()));
    }

    [Fact]
    public void OtraVersionDelServidorPideActualizar()
    {
        // The version is changed before the splash screen opens because the check runs during
        // start-up, and the finally block puts back 1.0 so later tests see the expected version.
        Application.version = "0.9";
        try
        {
            Escena.Abrir(carpeta, "SplashScreen");
            string salida = Escena.Jugar("show VistaAutentificacion");
            Assert.Contains("A new version of the game is available", salida);
            Assert.DoesNotContain("Game Center", salida);
        }
        finally
        {
            Application.version = "1.0";
        }
    }
}
