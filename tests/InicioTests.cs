using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class InicioTests
{
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "inicio-" + Guid.NewGuid());

    [Fact]
    public void JugadorNuevoCreaSuCuentaYLlegaAlRefugio()
    {
        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("VistaAutentificacion.NoUsarGameCenter", "write VistaAutentificacion/Nick ");
        string salida = Escena.Jugar("tap VistaAutentificacion/ContinuarCreacionUsuario");
        Assert.Contains("not interactable", salida);

        salida = Escena.Jugar("write VistaAutentificacion/Nick Ana", "tap VistaAutentificacion/ContinuarCreacionUsuario", "wait 3",
            "show VistaAutentificacion/PanelHacerTutorial", "VistaAutentificacion.MostrarLuchadoresIniciales",
            "show VistaAutentificacion/PanelLuchadores", "VistaAutentificacion.CargarRefugio", "wait 1");
        Assert.Contains("Do you want to play the tutorial?", salida);
        Assert.Equal(3, Regex.Matches(salida, "Naturaleza: image Naturalezas/").Count);
        Assert.Contains("[scene] Refugio loaded", salida);
        Assert.Equal("Refugio", SceneManager.GetActiveScene().name);
        Assert.Equal("Ana", JugadorManager.GetInstancia().GetNombre());
        Assert.Equal(10, JugadorManager.GetInstancia().GetLiga());
        Assert.Equal(0, JugadorManager.GetInstancia().GetEsTutorial());
        Assert.Equal(TipoSala.Trono, RefugioManager.GetInstancia().GetTipoSala(1));
    }

    [Fact]
    public void JugadorQueVuelveCargaLosMismosDatos()
    {
        Escena.NuevoJugador(carpeta, "Bea");
        // A build started, and ten minutes played after the last server request.
        Escena.Jugar("Sala4.SalaPulsada", "tap VistaCrearSala/CrearSala", "tap VistaCrearSala/PopUpAvisoPagar/Aceptar", "wait 600");
        int[] equipo = (int[])JugadorManager.GetInstancia().GetEquipoTrono().Clone();
        int dinero = MonedaManager.GetInstancia().GetCantidadActualDinero();

        Escena.Abrir(carpeta, "SplashScreen");
        string salida = Escena.Jugar("wait 3", "Sala4.SalaPulsada", "show VistaTiempoConstruirMejorarSala/HUDTiempoCrearMejorarSala/Tiempo");
        Assert.Contains("[scene] Refugio loaded", salida);
        Assert.Contains("Tiempo: \"49m", salida);
        Assert.Equal("Bea", JugadorManager.GetInstancia().GetNombre());
        Assert.Equal(equipo, JugadorManager.GetInstancia().GetEquipoTrono());
        Assert.Equal(dinero, MonedaManager.GetInstancia().GetCantidadActualDinero());
        Assert.Equal(3, LuchadoresManager.GetInstancia().GetLuchadoresID().Count);

        // A day played at the end of a run is a day gone by for the next one.
        Escena.Jugar("wait 86400");
        Escena.Abrir(carpeta, "SplashScreen");
        Assert.Contains("consecutiveDay: \"2 consecutive days\"", Escena.Jugar("wait 3", "show RecompensaDiaria"));
    }

    [Fact]
    public void OtraVersionDelServidorPideActualizar()
    {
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
