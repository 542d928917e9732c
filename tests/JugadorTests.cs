/*
 * Checks of the player's profile features across restarts: the options panel and its survey, the
 * video chest timer, the daily reward streak, avatar changes and the tutorial. Each test builds a
 * player with Escena.NuevoJugador in its own temporary folder, acts through Escena.Jugar commands,
 * and usually reopens SplashScreen on the same folder to prove the change was saved rather than
 * only held in memory. Daily rewards are read from the PlayerPrefs key dia, and PasanDias lets
 * whole days pass in the running game before coming back through the connection-error view.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JugadorTests
{
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "jugador-" + Guid.NewGuid());

    /// <summary>
    /// The balances are read through GetInstancia on every call, so the value always comes from
    /// whichever instance is current after a scene reload.
    /// </summary>
    private static int Dinero() => MonedaManager.GetInstancia().GetCantidadActualDinero();
    private static int Dientes() => MonedaManager.GetInstancia().GetCantidadActualDientes();

    /// <summary>A day (or more) goes by in the running game, then the player comes back to the shelter.</summary>
    private static string PasanDias(int dias) =>
        Escena.Jugar("wait " + 86400 * dias, "VistaErrorConexion.IrSplashScreen", "wait 3", "show RecompensaDiaria");

    [Fact]
    public void OpcionesNoticiaSonidoCompartirYEncuestaGuardada()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        string salida = Escena.Jugar("VistaOpciones.CargarNoticia", "wait 1", "show VistaOpciones/HUDNoticia",
            "VistaOpciones.AbrirHUDOpciones", "VistaOpciones.CambiarSonido", "show VistaOpciones/HUDOpciones",
            "VistaOpciones.CompartirApp", "VistaOpciones.IrUBTwitter",
            "VistaOpciones.CargarEncuesta", "wait 1", "show VistaOpciones/HUDEncuesta", "VistaOpciones.ContestarEncuesta 4", "wait 1");
        Assert.Contains("TituloNoticia: \"Welcome to the shelter\"", salida);
        // One CambiarSonido call turns the sound mark to Cruz, while the room-advice mark, left
        // alone, keeps its Tick.
        Assert.Contains("CruzTickSonido: image Cruz", salida);
        Assert.Contains("CruzTickConsejosSala: image Tick", salida);
        Assert.Contains("NativeShare.Share: title=\"Share Refugio\"", salida);
        Assert.Contains("Application.OpenURL: https://twitter.com/", salida);
        // Before any answer the survey shows its not-answered state; the answer of 4 is only
        // checked after the restart.
        Assert.Contains("NoHaContestadoEncuesta", salida);

        Escena.Abrir(carpeta, "SplashScreen");
        salida = Escena.Jugar("wait 3", "VistaOpciones.AbrirHUDOpciones", "show VistaOpciones/HUDOpciones",
            "VistaOpciones.CargarEncuesta", "wait 1", "show VistaOpciones/HUDEncuesta");
        Assert.Contains("CruzTickSonido: image Cruz", salida);
        // The leading spaces keep this from matching inside NoHaContestadoEncuesta, which the next
        // assert rules out explicitly.
        Assert.Contains("  HaContestadoEncuesta", salida);
        Assert.DoesNotContain("NoHaContestadoEncuesta", salida);
    }

    [Fact]
    public void CofreDeVideoDaPremioYEsperaOchoHoras()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        int dinero = Dinero(), dientes = Dientes();
        string salida = Escena.Jugar("tap VistaVideoRecompensa/Cofre", "wait 3", "show VistaVideoRecompensa", "tap VistaVideoRecompensa/Cofre");
        // The prize is parsed from the screen text and must then match either a money gain in the
        // range 750 to 1249 or a teeth gain in the range 5 to 9, because the chest pays out in one
        // currency or the other.
        int premio = int.Parse(Regex.Match(salida, "CantidadPremio: \"(\\d+)\"").Groups[1].Value);
        Assert.True(Dinero() - dinero == premio && premio >= 750 && premio < 1250
            || Dientes() - dientes == premio && premio >= 5 && premio < 10);
        // The seconds depend on timing, so only the hours and minutes are fixed, showing that the
        // eight-hour wait has just begun.
        Assert.Matches("TiempoCofre: \"7h 59m \\d+s\"", salida);
        Assert.Contains("Cofre is not interactable", salida);

        Escena.Abrir(carpeta, "SplashScreen");
        // The virtual clock runs ahead of the real one, so the reopened game may count a few seconds past 8h.
        salida = Escena.Jugar("wait 3", "show VistaVideoRecompensa", "wait 28860", "show VistaVideoRecompensa");
        Assert.Matches("Cofre: button disabled\\s+TiempoCofre: \"[78]h ", salida);
        Assert.Matches("Cofre: button\\s+TiempoCofre: \"\"", salida);

        // A timer removed before its first tick never ticks.
        Recompensa video = new RecompensaVideo(99, 0, TimeSpan.FromHours(8));
        TiempoManager.GetInstancia().AñadirTiempo(video);
        TiempoManager.GetInstancia().EliminarRecompensa(99);
        Escena.Jugar("wait 2");
        // The remaining time is still the full eight hours after two seconds of play, so the
        // removed timer was dropped before it was ever updated.
        Assert.Equal(TimeSpan.FromHours(8), video.GetTiempoRestanteRecompensa());
    }

    [Fact]
    public void RecompensaDiariaPagaElPrimerDiaYSigueLaRacha()
    {
        // The current culture is restored in the finally block so that later tests keep their own
        // number and date formats.
        CultureInfo cultura = CultureInfo.CurrentCulture;
        try
        {
            // The claim is saved on a device in one region and read after it changed region.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Escena.NuevoJugador(carpeta, "Ana");
            int dinero = Dinero();
            Escena.Abrir(carpeta, "SplashScreen");
            string salida = Escena.Jugar("wait 3", "show RecompensaDiaria");
            // Reopening on the same day the account was made shows no daily reward and leaves the
            // money unchanged.
            Assert.Contains("(nothing on screen)", salida);
            Assert.Equal(dinero, Dinero());

            CultureInfo.CurrentCulture = new CultureInfo("es-ES");
            salida = PasanDias(1);
            Assert.Contains("consecutiveDay: \"2 consecutive days\"", salida);
            Assert.Contains("textoDinero: \"x1000\"", salida);
            Assert.Equal(dinero + 1000, Dinero());
            // The counter read after the claim is one past the streak shown on screen: a streak of
            // 2 leaves dia at 3, the day the next claim will pay.
            Assert.Equal(3, PlayerPrefs.GetInt("dia"));
        }
        finally
        {
            CultureInfo.CurrentCulture = cultura;
        }
    }

    [Fact]
    public void RecompensaDiariaVuelveAlPrimerDiaSiSeSaltaUnDia()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        PasanDias(1);
        int dinero = Dinero();
        // Letting two days pass at once breaks the streak: the claim drops back to day 1, pays 500
        // and leaves dia at 2.
        string salida = PasanDias(2);
        Assert.Contains("consecutiveDay: \"1 consecutive days\"", salida);
        Assert.Equal(dinero + 500, Dinero());
        Assert.Equal(2, PlayerPrefs.GetInt("dia"));
    }

    [Fact]
    public void RecompensaDiariaDelQuintoDiaTraeUnaCaja()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        // The streak counter is forced to day 5 before the day passes, so that the next claim is
        // the one that pays a box.
        PlayerPrefs.SetInt("dia", 5);
        string salida = PasanDias(1);
        Assert.Contains("textoCajaMadera: \"x1\"", salida);
        Assert.Equal(0, JugadorManager.GetInstancia().GetCajasActuales()[0]);
    }

    [Fact]
    public void CambiarAvatarSeGuardaTrasReiniciar()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        // Avatar 7 is granted straight through the coroutine, so the scroll has an entry to pick;
        // Hueco#1 is the slot where the assert below finds it.
        StandInPlayer.RunCoroutine(JugadorManager.GetInstancia().AgregarAvatar(7, StandInPlayer.Host));
        string salida = Escena.Jugar("show VistaAvatar", "VistaAvatar.MostrarScrollAvatares", "wait 1",
            "show VistaAvatar/ScrollAvatares", "tap VistaAvatar/ScrollAvatares/Content/FilaAvatares(Clone)/Hueco#1",
            "wait 1", "VistaAvatar.CerrarScrollAvatares");
        Assert.Contains("Nombre: \"Ana\"", salida);
        Assert.Contains("Nivel: \"1\"", salida);
        Assert.Matches("Hueco#1: button\\s+Avatar: image Avatars/7", salida);

        Escena.Abrir(carpeta, "SplashScreen");
        salida = Escena.Jugar("wait 3", "show VistaAvatar");
        Assert.Contains("Avatar: image Avatars/7", salida);
        Assert.Equal(7, JugadorManager.GetInstancia().GetAvatar());
    }

    [Fact]
    public void TutorialAvanzaPasoAPasoHastaElCombate()
    {
        Escena.Abrir(carpeta, "SplashScreen");
        string salida = Escena.Jugar("VistaAutentificacion.NoUsarGameCenter", "write VistaAutentificacion/Nick Tito",
            "tap VistaAutentificacion/ContinuarCreacionUsuario", "wait 3", "VistaAutentificacion.CargarTutorial", "wait 3",
            "show VistaTutorial", "click", "show VistaTutorial", "wait 2", "click", "wait 2");
        Assert.Contains("[scene] RefugioTutorial loaded", salida);
        Assert.Contains("TextoTutorial: \"¡Hola! Bienvenido a tu refugio.\"", salida);
        Assert.Contains("TextoTutorial: \"Aquí entrenarás a los mejores luchadores de la ciudad.\"", salida);

        // Six click-and-wait pairs move the dialogue on before the fighters panel is closed, the
        // explanatory image dismissed and the combat prompt reached.
        salida = Escena.Jugar(Enumerable.Repeat(new[] { "click", "wait 2" }, 6).SelectMany(c => c)
            .Concat(new[] { "show VistaTutorial/PanelLuchadores", "tap VistaTutorial/PanelLuchadores/Cerrar", "wait 2", "click",
                "tap VistaTutorial/ImagenExplicativaLuchadores/Cerrar", "show VistaTutorial/GuiaTutorial", "wait 2", "click" }).ToArray());
        Assert.Contains("Nombre: \"" + LuchadoresManager.GetInstancia().GetLuchadorID(0).GetNombre() + "\"", salida);
        Assert.Contains("TextoTutorial: \"Vamos a probarlos en un combate.\"", salida);
        Assert.Contains("[scene] PantallaVS loaded", salida);
        // The tutorial step counter reads 13 once the fight scene has loaded.
        Assert.Equal(13, JugadorManager.GetInstancia().GetPasoTutorialActual());
    }

    [Fact]
    public void TutorialSigueDesdeSuPuntoDeControlYTerminaEnRefugio()
    {
        Escena.NuevoJugador(carpeta, "Tito");
        // The player is at the tutorial's step-40 checkpoint (room built), as the game saves it.
        JugadorManager.GetInstancia().SetEsTutorial(1);
        PlayerPrefs.SetInt("PasoTutorial", 40);
        PlayerPrefs.SetInt("PasoDialogoTutorial", 29);
        Escena.Abrir(carpeta, "SplashScreen");
        string salida = Escena.Jugar("wait 3", "show VistaAutentificacion/PanelHacerTutorial", "VistaAutentificacion.CargarTutorial",
            "wait 3", "show VistaTutorial/GuiaTutorial", "click", "wait 5", "show VistaTutorial", "click", "wait 5", "click",
            "wait 2", "click", "wait 2", "click", "wait 2");
        Assert.Contains("Do you want to play the tutorial?", salida);
        Assert.Contains("TextoTutorial: \"¡Sala terminada! Ahí tienes tus cajas de recompensa.\"", salida);
        Assert.Contains("BotonNoticias: button", salida);
        Assert.Contains("[scene] Refugio loaded", salida);
        Assert.Equal("Refugio", SceneManager.GetActiveScene().name);
        Assert.Equal(0, JugadorManager.GetInstancia().GetEsTutorial());

        Escena.Abrir(carpeta, "SplashScreen");
        salida = Escena.Jugar("wait 3", "show VistaTutorial");
        Assert.Contains("[scene] Refugio loaded", salida);
        // Once the tutorial is finished, a further restart goes straight to Refugio and shows no
        // tutorial view.
        Assert.Contains("(nothing on screen)", salida);
    }
}
