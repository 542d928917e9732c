using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>What the server keeps of the player: what was saved comes back when the player returns, and its errors reach the screen.</summary>
public class GameSparksTests
{
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "gs-" + Guid.NewGuid());

    [Fact]
    public void UnaCajaSoloCuentaMientrasSeAbreYTerminadaSigueAsiAlCargar()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        // Bought in the shop, the box waits an hour before it starts opening.
        string salida = Escena.Jugar("Sala2.SalaPulsada", "tap VistaSalaTienda/PanelTienda/Botin", "VistaSalaTienda.AbrirPopUpComprarCaja 0",
            "tap VistaSalaTienda/PopUpAvisoPagar/Aceptar", "wait 1", "VistaSalaTienda.CerrarHUDTienda", "wait 3600",
            "VistaCajas.AbrirHUDCajas", "tap VistaCajas/Cajas[0]/InfoCaja/EmpezarAbrirCaja", "tap VistaCajas/PopUpAviso/Aceptar", "wait 1",
            "show VistaCajas/HUDCajas/Caja0", "tap VistaCajas/Cajas[0]/AbriendoCaja", "tap VistaCajas/PanelAcabarTiempoCaja/PagarDientes", "wait 1");
        Assert.Matches("TiempoRestante: \"Open now: 1h 59m \\d+s\"", salida);

        // Finished for teeth, its end time still ahead, it stays finished for the returning player.
        Escena.Abrir(carpeta, "SplashScreen");
        salida = Escena.Jugar("wait 3", "VistaCajas.AbrirHUDCajas", "show VistaCajas/HUDCajas/Caja0");
        Assert.Contains("[scene] Refugio loaded", salida);
        Assert.Contains("CajaAbierta: button", salida);
        Assert.DoesNotContain("AbriendoCaja", salida);
        Assert.Equal(TimeSpan.Zero, TiempoManager.GetInstancia().GetTiempoRestanteRecompensa(JugadorManager.GetInstancia().GetCajasActuales()[0]));

        // A box bought while the video chest's timer is still being saved gets an id of its own.
        RefugioManager refugio = RefugioManager.GetInstancia();
        StandInPlayer.Host.StartCoroutine(refugio.CrearRecompensaVideo(StandInPlayer.Host));
        StandInPlayer.RunCoroutine(refugio.ComprarCaja(1, 0, StandInPlayer.Host));
        Assert.NotEqual(TiempoManager.GetInstancia().GetIDRecompensaVideo(), JugadorManager.GetInstancia().GetCajasActuales()[1]);
    }

    [Fact]
    public void UnaPeticionQueElServidorRechazaMuestraElErrorDeConexionYAceptarVuelveAlInicio()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        // The server no longer knows this device: every save is answered with an error.
        string servidor = Environment.GetEnvironmentVariable("GAMESPARKS_DATOS");
        Environment.SetEnvironmentVariable("GAMESPARKS_DATOS", Path.Combine(carpeta, "otro", "GameSparks.json"));
        string salida = Escena.Jugar("VistaOpciones.ContestarEncuesta 4", "wait 1", "show VistaErrorConexion");
        Environment.SetEnvironmentVariable("GAMESPARKS_DATOS", servidor);
        Assert.Contains("Mensaje: \"A connection error ocurred. Plase check your internet connection.\"", salida);
        Assert.DoesNotContain("Loading...", salida);

        salida = Escena.Jugar("tap VistaErrorConexion/PopUpErrorConexion/Aceptar", "wait 3");
        Assert.Contains("[scene] SplashScreen loaded", salida);
        Assert.Contains("[scene] Refugio loaded", salida);
    }
}
