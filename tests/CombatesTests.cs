/*
 * Plays the shelter's fight windows through typed commands and checks both the printed screen and
 * the managers' saved state. Each test creates players with Nuevo, all in the instance's one
 * folder, so several devices share it, and the tests read GetInstancia right after each Nuevo or
 * Volver, expecting the data of the player opened last. Volver reopens the app on a device, which
 * is how the tests prove that only saved changes survive. A word "Type.Method" calls that public
 * method; in paths, [i] takes a collection element and #n the n-th child of that name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The shelter's fight windows: bar, throne, competitive and leagues.</summary>
public class CombatesTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test gets its own folder from the Guid.
    /// </summary>
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "combates-" + Guid.NewGuid());

    /// <summary>A new player on its own device (PlayerPrefs file named after the nick), at Refugio.</summary>
    private void Nuevo(string nick)
    {
        Escena.Abrir(carpeta, "SplashScreen", nick);
        // write takes everything after the path as the text, so the nick reaches the Nick field
        // whole even with spaces; the final wait gives Refugio a second before the caller's
        // commands.
        Escena.Jugar("VistaAutentificacion.NoUsarGameCenter", "write VistaAutentificacion/Nick " + nick,
            "tap VistaAutentificacion/ContinuarCreacionUsuario", "wait 3",
            "VistaAutentificacion.MostrarLuchadoresIniciales", "VistaAutentificacion.CargarRefugio", "wait 1");
    }

    /// <summary>The player of that device starts the app again and reaches Refugio.</summary>
    private static void Volver(string carpeta, string nick)
    {
        Escena.Abrir(carpeta, "SplashScreen", nick);
        Escena.Jugar("wait 3");
    }

    /// <summary>Picks for the bar's place the first fighter of the list, through the fighter's sheet.</summary>
    private static string[] Elegir(int posicion) => new[] { "tap VistaSalaBar/Luchadores[" + posicion + "]/Seleccionar",
        "tap VistaScrollView/HUDScrollView/Content/FilaLuchador(Clone)/Luchador0", "tap VistaInfoPersonaje/Seleccionar" };

    [Fact]
    public void BarClubRetosSegunNivelDelRefugioYPeleaCargaPantallaVS()
    {
        Nuevo("Ana");
        // Sala0.SalaPulsada calls SalaPulsada on the object named Sala0, or on a component of it,
        // opening the bar; the last tap aims at challenge 1, which a base at level 1 keeps locked.
        string salida = Escena.Jugar("Sala0.SalaPulsada", "tap VistaSalaBar/HUDBar/Modos/ClubMode",
            "show VistaSalaBar/HUDBar/DesplegableModoClub", "tap VistaSalaBar/RetosModoClub[1]/Seleccionar");
        // show prints an object only when it or something under it shows a widget, two spaces
        // deeper per level: Reto0 has no widget of its own, so its line is the bare name and its
        // button sits one level below it.
        Assert.Contains("Reto0\n    Seleccionar: button\n", salida);
        Assert.Contains("Reto1\n    DesbloqueableNivel: \"Unlocks at base level 2\"\n    Seleccionar: button disabled", salida);
        // A failing command prints error: and its message and the run goes on with the next line,
        // so the locked tap shows up in the output instead of failing the test.
        Assert.Contains("error: Seleccionar is not interactable", salida);

        // Challenge 0 is chosen and slots 0 and 1 are filled; with the third slot still empty the
        // fight button must stay disabled, and Elegir(2) below is what enables it.
        Escena.Jugar(new[] { "tap VistaSalaBar/RetosModoClub[0]/Seleccionar" }.Concat(Elegir(0)).Concat(Elegir(1)).ToArray());
        Assert.Contains("Pelear: button disabled", Escena.Jugar("show VistaSalaBar/Pelear"));
        salida = Escena.Jugar(Elegir(2).Concat(new[] { "show VistaSalaBar/HUDBar", "tap VistaSalaBar/Pelear", "wait 1" }).ToArray());
        Assert.Contains("Pelear: button\n", salida);
        // A tap on a disabled button only prints an error, so the VS scene loading shows that the
        // enabled button's tap went through.
        Assert.Contains("[scene] PantallaVS loaded", salida);
    }

    [Fact]
    public void TronoGuardaElEquipoEditadoYSoloAlGuardar()
    {
        Nuevo("Ana");
        // Clone copies the array, so the expected values stay as they were before the edits even
        // if the returned array is the one that changes.
        int[] equipo = (int[])JugadorManager.GetInstancia().GetEquipoTrono().Clone();
        // Two edits: the first is kept with Guardar; the second, Flecha0, is closed with
        // CerrarHUDTrono and never saved, so after the restart only the first must show. A team
        // {a, b, c} is expected back as {c, b, a}.
        Escena.Jugar("Sala1.SalaPulsada", "tap VistaSalaTrono/HUDTrono/Flecha1", "tap VistaSalaTrono/HUDTrono/Guardar", "wait 1",
            "Sala1.SalaPulsada", "tap VistaSalaTrono/HUDTrono/Flecha0", "VistaSalaTrono.CerrarHUDTrono");

        Volver(carpeta, "Ana");
        Assert.Equal(new[] { equipo[2], equipo[1], equipo[0] }, JugadorManager.GetInstancia().GetEquipoTrono());
        string salida = Escena.Jugar("Sala1.SalaPulsada", "show VistaSalaTrono/HUDTrono/Luchador0");
        // The throne window's first slot must show the name of the fighter that was third before
        // the edit.
        Assert.Contains("Nombre: \"" + LuchadoresManager.GetInstancia().GetLuchadorID(equipo[2]).GetNombre() + "\"", salida);
    }

    [Fact]
    public void TronoMejoraLaBase()
    {
        Nuevo("Ana");
        int dinero = MonedaManager.GetInstancia().GetCantidadActualDinero();
        string salida = Escena.Jugar("Sala1.SalaPulsada", "show VistaSalaTrono/HUDTrono/EmpezarMejora", "tap VistaSalaTrono/EmpezarMejora",
            "tap VistaMejorarDestruirSala/PopUpAvisoPagar/Aceptar", "wait 1", "show VistaSalaTrono/HUDTrono/MejorandoSala");
        Assert.Contains("DineroMejorarSala: \"2000\"", salida);
        // The upgrade lasts two hours, so after about a second of play the countdown reads 1h 59m
        // plus some seconds, which is why the match is left open after the minutes.
        Assert.Contains("Tiempo: \"1h 59m", salida);
        Assert.Equal(dinero - 2000, MonedaManager.GetInstancia().GetCantidadActualDinero());

        // 7200 seconds is the full two hours, enough to end the upgrade from the countdown shown
        // above.
        salida = Escena.Jugar("wait 7200", "show VistaSalaTrono/HUDTrono/Nivel");
        Assert.Contains("Nivel: \"Lv 2\"", salida);
        Assert.Equal(2, RefugioManager.GetInstancia().GetNivelRefugio());
    }

    [Fact]
    public void CompetitivoMuestraLigaRivalYPartidasYEmpiezaPartida()
    {
        Nuevo("Ana");
        string salida = Escena.Jugar("Sala1.SalaPulsada", "tap VistaSalaTrono/HUDTrono/Competitivo", "wait 1", "show VistaCompetitivo");
        // A new player shows the sprite Liga/10 and no division points.
        Assert.Contains("LigaUsuario: image Liga/10", salida);
        Assert.Contains("PuntosDivision: \"Division points: 0\"", salida);
        Assert.Contains("NombreRival: \"" + ModosManager.GetInstancia().GetMultiplayer().Nombre + "\"", salida);
        Assert.Contains("Partida0\n      -1: \"Not played\"\n      Flecha: \"Next\"", salida);
        // Counting by Split: n occurrences give n + 1 pieces, so 11 pieces mean ten unplayed
        // matches.
        Assert.Equal(10, salida.Split("\"Not played\"").Length - 1);

        salida = Escena.Jugar("tap VistaCompetitivo/HUDCompetitivo/Pelear", "wait 1");
        Assert.Contains("[scene] PantallaVS loaded", salida);
        Volver(carpeta, "Ana");
        // After the fight starts and the app is reopened, match 0 holds 0 while match 1 keeps -1,
        // the value the window shows as Not played.
        Assert.Equal(0, JugadorManager.GetInstancia().GetPartidas()[0]);
        Assert.Equal(-1, JugadorManager.GetInstancia().GetPartidas()[1]);
    }

    [Fact]
    public void CompetitivoTrasDiezPartidasConPocosPuntosDesciendeYReinicia()
    {
        Nuevo("Ana");
        JugadorManager jugador = JugadorManager.GetInstancia();
        // The coroutines run straight through RunCoroutine on StandInPlayer.Host, without any
        // window: one league up, then all ten matches set to 0.
        StandInPlayer.RunCoroutine(jugador.AscenderLiga(StandInPlayer.Host));
        for (int i = 0; i < 10; i++)
        {
            StandInPlayer.RunCoroutine(jugador.SetPartida(i, 0, StandInPlayer.Host));
        }
        // Opening the competitive window after ten low results must show league 10 again and ten
        // unplayed matches.
        string salida = Escena.Jugar("Sala1.SalaPulsada", "tap VistaSalaTrono/HUDTrono/Competitivo", "wait 1", "show VistaCompetitivo");
        Assert.Contains("LigaUsuario: image Liga/10", salida);
        Assert.Equal(10, salida.Split("\"Not played\"").Length - 1);

        Volver(carpeta, "Ana");
        // The reopened player keeps league 10 with every match back at -1, so the drop and the
        // reset were both saved.
        Assert.Equal(10, JugadorManager.GetInstancia().GetLiga());
        Assert.All(JugadorManager.GetInstancia().GetPartidas(), p => Assert.Equal(-1, p));
    }

    [Fact]
    public void LigaCreadaPorUnoYUnidaPorOtroConElCodigo()
    {
        Nuevo("Ana");
        // The league is named Los Tigres with its space, since write keeps the rest of the line;
        // Compartir prints the share text that holds the league's code.
        string salida = Escena.Jugar("VistaSalaLigas.ConsultarLigaUsuario", "wait 1", "tap VistaSalaLigas/PanelUnirseCrearLiga/Crear",
            "write VistaSalaLigas/CampoCrearLiga Los Tigres", "tap VistaSalaLigas/BotonCrearLiga", "wait 1",
            "tap VistaSalaLigas/PanelLiga/Compartir", "show VistaSalaLigas/PanelLiga");
        string codigo = JugadorManager.GetInstancia().GetLigaUsuario().Get_Id();
        Assert.Contains("this code: " + codigo, salida);
        Assert.Contains("TituloLiga: \"Los Tigres\"", salida);
        Assert.Contains("TiempoLiga: \"1d 23h\"", salida);

        Nuevo("Beto");
        // The second device first types XXXXXX, which must be refused with Invalid code, then
        // opens the window again and joins with the real code; BotonRevancha on the first row then
        // starts a fight.
        salida = Escena.Jugar("VistaSalaLigas.ConsultarLigaUsuario", "wait 1", "tap VistaSalaLigas/PanelUnirseCrearLiga/Unirse",
            "write VistaSalaLigas/CampoUnirseLiga XXXXXX", "tap VistaSalaLigas/BotonUnirseLiga", "wait 1", "show VistaSalaLigas/PopUpInfo",
            "VistaSalaLigas.ConsultarLigaUsuario", "wait 1", "tap VistaSalaLigas/PanelUnirseCrearLiga/Unirse",
            "write VistaSalaLigas/CampoUnirseLiga " + codigo, "tap VistaSalaLigas/BotonUnirseLiga", "wait 1",
            "show VistaSalaLigas/Content", "tap VistaSalaLigas/Content/FilaLiga(Clone)/BotonRevancha", "wait 1");
        Assert.Contains("Invalid code", salida);
        // The ranking puts the league's creator first with no wins and a rematch button.
        Assert.Contains("Posicion: \"1\"\n    Nombre: \"Ana\"\n    Victorias: \"0\"\n    BotonRevancha: button", salida);
        Assert.Contains("Nombre: \"Beto\"", salida);
        Assert.Contains("[scene] PantallaVS loaded", salida);

        Volver(carpeta, "Ana");
        // Width 300 and height 0 are set before the refresh, so any change seen afterwards comes
        // from rebuilding the rows.
        RectTransform filas = UnityEngine.Object.FindObjectOfType<VistaSalaLigas>().Content;
        filas.sizeDelta = new Vector2(300, 0);
        salida = Escena.Jugar("VistaSalaLigas.ConsultarLigaUsuario", "wait 1", "show VistaSalaLigas/Content");
        Assert.Contains("Nombre: \"Ana\"", salida);
        Assert.Contains("Nombre: \"Beto\"", salida);
        // Two rows make the ranking taller, not wider.
        Assert.Equal(300, filas.sizeDelta.x);
    }

    [Fact]
    public void LigaAcabadaPagaAlPrimeroDeTresYElQueSeVaDejaElRanking()
    {
        Nuevo("Ana");
        Escena.Jugar("VistaSalaLigas.ConsultarLigaUsuario", "wait 1", "tap VistaSalaLigas/PanelUnirseCrearLiga/Crear",
            "write VistaSalaLigas/CampoCrearLiga Liga", "tap VistaSalaLigas/BotonCrearLiga", "wait 1");
        string codigo = JugadorManager.GetInstancia().GetLigaUsuario().Get_Id();
        // The same join commands are replayed on each new device, always with this code.
        string[] unirse = { "VistaSalaLigas.ConsultarLigaUsuario", "wait 1", "tap VistaSalaLigas/PanelUnirseCrearLiga/Unirse",
            "write VistaSalaLigas/CampoUnirseLiga " + codigo, "tap VistaSalaLigas/BotonUnirseLiga", "wait 1" };
        Nuevo("Caro");
        Escena.Jugar(unirse);
        Nuevo("Dani");
        // This device joins and then leaves through Salir and the warning popup, so the league
        // ends with three members and this player with no league.
        Escena.Jugar(unirse.Concat(new[] { "tap VistaSalaLigas/PanelLiga/Salir", "tap VistaSalaLigas/PopUpAviso/Aceptar", "wait 1" }).ToArray());
        Assert.Null(JugadorManager.GetInstancia().GetLigaUsuario());
        Nuevo("Beto");
        Escena.Jugar(unirse);
        // Beto wins his league fight against Ana (what the fight's result sends).
        StandInPlayer.RunCoroutine(GameSparksManager.GetInstancia().VictoriaPeleaLiga(
            JugadorManager.GetInstancia().GetLigaUsuario().GetParticipantes()[0], StandInPlayer.Host));
        // Money is read after the win and before the two days pass, so the only change expected is
        // the 5000 reward.
        int dinero = MonedaManager.GetInstancia().GetCantidadActualDinero();

        // 172800 seconds is two days, spent with the league panel closed; opening the league again
        // then brings up the reward popup.
        string salida = Escena.Jugar("VistaSalaLigas.ConsultarLigaUsuario", "wait 1", "show VistaSalaLigas/Content",
            "tap VistaSalaLigas/PanelLiga/Cerrar", "wait 172800", "VistaSalaLigas.ConsultarLigaUsuario", "wait 2",
            "show VistaSalaLigas/PopUpRecompensaLiga");
        Assert.Contains("Posicion: \"1\"\n    Nombre: \"Beto\"\n    Victorias: \"1\"", salida);
        Assert.DoesNotContain("Dani", salida);
        Assert.Contains("Posicion: \"You placed 1\"", salida);
        // The box image is named after TiposPacks.OroPack as an integer.
        Assert.Contains("HayCaja\n    Dinero: \"5000\"\n    Caja: image Cajas/" + (int)TiposPacks.OroPack, salida);
        Assert.Equal(dinero + 5000, MonedaManager.GetInstancia().GetCantidadActualDinero());
        // A first box slot that is no longer -1 shows the reward box was given.
        Assert.NotEqual(-1, JugadorManager.GetInstancia().GetCajasActuales()[0]);
    }
}
