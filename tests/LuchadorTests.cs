/*
 * Checks that a fighter placed in a leisure room earns fight bonuses, capped at ten, and still has
 * them after the game restarts from the splash screen.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LuchadorTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so each run saves into its own fresh temporary folder.
    /// </summary>
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "luch-" + Guid.NewGuid());

    [Fact]
    public void EnOcioElLuchadorGanaPeleasBonificadasHastaDiezTambienTrasReiniciar()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        // An Ocio room (base level 3 in the build window) built in slot 4, as the build window starts it.
        StandInPlayer.RunCoroutine(RefugioManager.GetInstancia().EmpezarConstruccionSala(4, TipoSala.Ocio, StandInPlayer.Host));
        Escena.Jugar("wait 3600", "Sala4.SalaPulsada", "tap VistaSalaEntrenamientoOcio/DosLuchadoresHijos[0]/Vacio/AñadirLuchador", "wait 1",
            "tap VistaScrollView/Content/FilaLuchador(Clone)#0/Luchador0", "tap VistaInfoPersonaje/Seleccionar", "wait 1");
        // The fighter's id comes from the room's first reward entry, so the checks after the
        // restart look at the same fighter.
        int id = TiempoManager.GetInstancia().GetDatosRecompensa(RefugioManager.GetInstancia().GetRecompensasSala(4)[0])["Luchador"];

        // The game starts again; ten hours are twenty half-hour periods.
        Escena.Abrir(carpeta, "SplashScreen");
        // Twenty periods would exceed the cap, so "10 / 10" and "Max." show the limit holding.
        string salida = Escena.Jugar("wait 3", "wait 36000", "Sala4.SalaPulsada", "show VistaSalaEntrenamientoOcio/DosLuchadoresHijos[0]");
        Assert.Contains("Estadistica: \"10 / 10\"", salida);
        Assert.Contains("Tiempo: \"Max.\"", salida);
        Assert.Equal(10, LuchadoresManager.GetInstancia().GetLuchadorID(id).GetBonificacionesPeleas());
        // Hitting the cap leaves the fighter in the leisure state.
        Assert.Equal(Estado.Ocio, LuchadoresManager.GetInstancia().GetLuchadorID(id).GetEstado());
    }
}
