/*
 * Fight tests that start a mode from the bar, throne or leagues room, rig the fighters' stats once
 * the fight is set up, and follow the scripted combat through to its payout before reopening the
 * game to check what was saved. The helpers reach into the live managers: Lado reads
 * ManagerCombate's private heroes or rivales list by reflection, while Ganar, Debiles and
 * Inofensivos overwrite Hp and other stats so the outcome is fixed despite random damage. The last
 * tests call LuchadorCombate, Survival and FastFight directly to pin down the damage formula, the
 * AI's choice of target and move, and the rewards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Fights (scenes PantallaVS and Combate): each mode from its window to its payout and back to Refugio.</summary>
public class PeleasTests
{
    private readonly string carpeta = Path.Combine(Path.GetTempPath(), "peleas-" + Guid.NewGuid());
    private static ModosManager Modos => ModosManager.GetInstancia();
    private static JugadorManager Jugador => JugadorManager.GetInstancia();
    private static int Dinero => MonedaManager.GetInstancia().GetCantidadActualDinero();
    /// <summary>
    /// Index i picks a slot of the throne team, and the fighter with that id is then fetched, so
    /// the tests read the saved fighter rather than its combat copy.
    /// </summary>
    private static Luchador Luchador(int i) => LuchadoresManager.GetInstancia().GetLuchadorID(Jugador.GetEquipoTrono()[i]);

    /// <summary>One side of the fight on screen ("heroes" or "rivales"), as ManagerCombate holds it.</summary>
    private static List<LuchadorCombate> Lado(string lado) => (List<LuchadorCombate>)typeof(ManagerCombate)
        .GetField(lado, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UnityEngine.Object.FindObjectOfType<ManagerCombate>());

    /// <summary>
    /// Setting Hp to 1 makes each of these fighters fall to a single hit.
    /// </summary>
    private static void Debiles(IEnumerable<LuchadorCombate> luchadores) => luchadores.ToList().ForEach(l => l.Hp = 1);

    /// <summary>The fight on screen is won in its first round: the heroes strike first, each rival falls to one hit.</summary>
    private static void Ganar()
    {
        Debiles(Lado("rivales"));
        // An agility of 999 is what lets the heroes act first, and an Hp of 999 keeps them
        // standing if a rival still gets to strike.
        Lado("heroes").ForEach(l => { l.Hp = 999; l.Agilidad = 999; });
    }

    /// <summary>
    /// Zero attack, technique and agility together with an Hp of 1 leave these fighters unable to
    /// hurt anyone and certain to fall; the tests use this to force a defeat.
    /// </summary>
    private static void Inofensivos(IEnumerable<LuchadorCombate> luchadores) =>
        luchadores.ToList().ForEach(l => { l.Hp = 1; l.Ataque = 0; l.Tecnica = 0; l.Agilidad = 0; });

    /// <summary>
    /// The test fails whenever RunCoroutine returns false for the routine.
    /// </summary>
    private static void Run(System.Collections.IEnumerator rutina) => Assert.True(StandInPlayer.RunCoroutine(rutina));

    /// <summary>The bar's window: a mode, the fighters in its places, Fight.</summary>
    private static string Bar(int luchadores, params string[] modo) => Escena.Jugar(new[] { "VistaSalaBar.SalaBarPulsada 0" }
        .Concat(modo.Select(m => "VistaSalaBar." + m))
        .Concat(Enumerable.Range(0, luchadores).Select(i => "VistaSalaBar.LuchadorBarSeleccionado " + Jugador.GetEquipoTrono()[i] + " " + i))
        .Concat(new[] { "tap VistaSalaBar/Pelear" }).ToArray());

    /// <summary>
    /// Opens the throne room, loads the competitive view and starts a match, then waits the same
    /// seven seconds the other tests leave before they act in a fight.
    /// </summary>
    private static string Competitivo() => Escena.Jugar("VistaSalaTrono.SalaTronoPulsada 1", "VistaSalaTrono.CargarCompetitivo", "wait 2",
        "VistaCompetitivo.EmpezarPartidaCompetitiva", "wait 7");

    [Fact]
    public void FastFightManualPagaConElBonusDeOperacionesYDaExperiencia()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        // An operations room is built in slot 4 first; the +20 BonusDinero on the 400 prize comes
        // from it, so the saved money rises by 420.
        Run(RefugioManager.GetInstancia().EmpezarConstruccionSala(4, TipoSala.Operaciones, StandInPlayer.Host));
        int dinero = Dinero;
        string salida = Bar(1, "QuickFightPulsado");
        // The stats are set after Bar returns, when FastFight already holds its generated rival
        // and the chosen fighter.
        Modos.GetFastFight().GetRival().Hp = 1;
        Modos.GetLuchadorIndividual().Hp = 999;
        // The script taps move 1, cancels back to the move buttons, then uses move 2 on rival 0,
        // checking the target button and the move's name along the way.
        salida += Escena.Jugar("wait 7", "show ManagerCombate/panelManualAuto", "ManagerCombate.Manual", "tap ManagerCombate/boton1",
            "show ManagerCombate/botonesRival[0]", "tap ManagerCombate/botonCancelar", "show ManagerCombate/hudBotones",
            "tap ManagerCombate/boton2", "tap ManagerCombate/botonesRival[0]", "wait 5", "show ManagerCombate/tapToContinue", "click", "wait 2",
            "show ManagerCombate/panelRecompensa");
        Assert.Contains("[scene] PantallaVS loaded", salida);
        Assert.Contains("Manual: \"Manual\"", salida);
        Assert.Contains("Objetivo0: button", salida);
        Assert.Contains("Nombre: \"" + Luchador(0).GetMovimiento(1).GetNombre() + "\"", salida);
        Assert.Contains("Tap to continue", salida);
        Assert.Contains("textoDinero: \"400\"", salida);
        Assert.Contains("BonusDinero: \"+20\"", salida);
        // The experience shown is random, so it is parsed and only its range is checked here;
        // after the restart it is compared with the saved value.
        int exp = int.Parse(Regex.Match(salida, "experienciaUno: \"\\+(\\d+) exp\"").Groups[1].Value);
        Assert.InRange(exp, 7, 15);
        Assert.Contains("[scene] Refugio loaded", Escena.Jugar("ManagerCombate.SalirVictoria"));

        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        Assert.Equal(dinero + 420, Dinero);
        Assert.Equal(exp, Luchador(0).GetExperienciaActual());
        // A won fight leaves the fighter free, unlike the fast-fight loss below, which sends the
        // fighter to the infirmary.
        Assert.Equal(Estado.Libre, Luchador(0).GetEstado());
    }

    [Fact]
    public void FastFightPerdidoMandaAlLuchadorALaEnfermeria()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        int dinero = Dinero;
        Bar(1, "QuickFightPulsado");
        // Only the player's single fighter is made harmless; the rival keeps its generated stats
        // and wins under Auto.
        Inofensivos(new[] { Modos.GetLuchadorIndividual() });
        string salida = Escena.Jugar("wait 7", "ManagerCombate.Auto", "wait 10", "show ManagerCombate/panelFracaso", "ManagerCombate.SalidaFracaso");
        Assert.Contains("DEFEAT", salida);
        Assert.Contains("[scene] Refugio loaded", salida);

        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        Assert.Equal(Estado.Enfermeria, Luchador(0).GetEstado());
        Assert.Equal(Estado.Libre, Luchador(1).GetEstado());
        // A lost fast fight pays nothing, and only the fighter who fought, in slot 0, goes to the
        // infirmary.
        Assert.Equal(dinero, Dinero);
    }

    [Fact]
    public void ClubGanaSusTresBatallasYGuardaLaRecompensaFinal()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        int dinero = Dinero;
        // Objects and moves are counted together because the final club reward is one card of
        // either kind.
        int inventario = LuchadoresManager.GetInstancia().GetObjetosDisponibles().Count + LuchadoresManager.GetInstancia().GetInventarioMovimientos().Count;
        Bar(3, "ClubModePulsado", "RetoModoClubPulsado 0");
        // The team's combat copies are boosted once, before the first battle.
        Modos.GetEquipoLuchadores().ForEach(l => { l.Hp = 999; l.Agilidad = 999; });
        string salida = "";
        for (int batalla = 1; batalla <= 3; batalla++)
        {
            salida += Escena.Jugar("show ManagerVS/textoCombate");
            // The rivals are weakened inside the loop, once per battle, before the combat scene is
            // waited for.
            Debiles(Modos.GetClubMode().GetRivales());
            // Waits for the combat scene before starting Auto, and fails the test if it has not
            // appeared within the limit of 10.
            Assert.True(StandInPlayer.RunUntil(() => UnityEngine.Object.FindObjectOfType<ManagerCombate>() != null, 10));
            salida += Escena.Jugar("ManagerCombate.Auto");
            // After battles 1 and 2 the game returns to the versus screen; after the third it
            // stays in combat and shows the reward panel.
            Assert.True(StandInPlayer.RunUntil(() => batalla < 3 ? UnityEngine.Object.FindObjectOfType<ManagerVS>() != null
                : UnityEngine.Object.FindObjectOfType<ManagerCombate>().panelRecompensa.activeSelf, 30));
        }
        Assert.Contains("textoCombate: \"1/3\"", salida);
        Assert.Contains("textoCombate: \"3/3\"", salida);
        salida = Escena.Jugar("show ManagerCombate/panelRecompensa", "ManagerCombate.SalirVictoria", "show ManagerCombate/panelRecompensasClubMode");
        // The 300 from the victory screen plus the 500 from the final club reward make the 800
        // checked after the restart.
        Assert.Contains("textoDinero: \"300\"", salida);
        Assert.Contains("textoLuchadorTres: \"" + Luchador(2).GetNombre() + "\"", salida);
        Assert.Contains("textoCantidadDinero: \"500\"", salida);
        Assert.Matches("tarjeta(Objeto|Movimiento)\\s+textoNombre(Objeto|Movimiento): \"\\S", salida);
        Assert.Contains("[scene] Refugio loaded", Escena.Jugar("ManagerCombate.SalirClubMode", "wait 1"));

        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        Assert.Equal(dinero + 800, Dinero);
        Assert.Equal(inventario + 1, LuchadoresManager.GetInstancia().GetObjetosDisponibles().Count + LuchadoresManager.GetInstancia().GetInventarioMovimientos().Count);
    }

    [Fact]
    public void SurvivalCuentaRondasGuardaElRecordYDaUnaCajaTrasCinco()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        int dinero = Dinero;
        Bar(3, "KingOfStreetsPulsado");
        // With these stats the team clears rounds on Auto until round 6 is reached; Inofensivos
        // then makes that round a loss, so the record stands at 5.
        Modos.GetEquipoLuchadores().ForEach(l => { l.Hp = 9999; l.Ataque = 999; l.Tecnica = 999; l.Agilidad = 999; });
        string salida = Escena.Jugar("show ManagerVS/rivalesSurvival", "wait 7", "show ManagerCombate/textoRonda", "ManagerCombate.Auto");
        // The survival rivals are shown hidden as question marks on the versus screen.
        Assert.Contains("? ? ?", salida);
        Assert.Contains("Round\n1", salida);
        Assert.True(StandInPlayer.RunUntil(() => Modos.GetSurvival().GetRonda() == 6, 300));
        Inofensivos(Lado("heroes"));
        salida = Escena.Jugar("wait 10", "show ManagerCombate/panelRecompensa", "ManagerCombate.SalirVictoria", "show ManagerCombate/PanelRecompensaCajaSurvival");
        Assert.Contains("RESULTS: 5 ROUNDS", salida);
        Assert.Contains("subeNivelUno", salida);
        Assert.Contains("NombreCajaSurvival: \"Simple Box\"", salida);
        // The prize is read before leaving combat, and the 2000 for five rounds is later checked
        // against the saved money.
        int premio = Modos.GetSurvival().GetRecompensaMonetaria();
        Assert.Contains("[scene] Refugio loaded", Escena.Jugar("ManagerCombate.SalirCombate"));

        Escena.Abrir(carpeta, "SplashScreen");
        salida = Escena.Jugar("wait 3", "VistaSalaBar.SalaBarPulsada 0", "show VistaSalaBar/RecordSurvival");
        Assert.Contains("RecordSurvival: \"5\"", salida);
        Assert.Equal(2000, premio);
        Assert.Equal(dinero + premio, Dinero);
        Assert.NotEqual(-1, Jugador.GetCajasActuales()[0]);
        // Every fighter of the survival team ends in the infirmary, and the fighter in slot 0 has
        // reached level 2 from the experience gained.
        Assert.All(Enumerable.Range(0, 3), i => Assert.Equal(Estado.Enfermeria, Luchador(i).GetEstado()));
        Assert.Equal(2, Luchador(0).GetNivelActual());
    }

    [Fact]
    public void CompetitivoGanaPuntosYAlLlegarAlAscensoSubeDeLigaConCaja()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        // With 90 points the player is one win short of promotion, so the single win below moves
        // the league from 10 to 9.
        Run(Jugador.SetPuntos(90, StandInPlayer.Host));
        int dinero = Dinero;
        Competitivo();
        Ganar();
        string salida = Escena.Jugar("ManagerCombate.Auto", "wait 10", "show ManagerCombate/panelVictoriaMultiplayer", "ManagerCombate.SalirVictoria",
            "show ManagerCombate/CambioLigaMultiplayerVictoria", "ManagerCombate.SalirMultiplayer", "show ManagerCombate/PanelRecompensaCajaMultiplayer");
        int puntos = Modos.GetMultiplayer().GetPuntosMultiplayer();
        Assert.Contains("textoVictoriaMultiplayer: \"+" + puntos + "\"", salida);
        Assert.Matches("Partida0\\s+1: \"won\"\\s+Flecha", salida);
        Assert.Contains("Promoted!", salida);
        Assert.Contains("Texto: \"Simple Box\"", salida);
        Assert.Contains("Texto: \"2000\"", salida);
        Assert.Contains("[scene] Refugio loaded", Escena.Jugar("ManagerCombate.SalirCombate"));

        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        Assert.Equal(9, Jugador.GetLiga());
        Assert.Equal(0, Jugador.GetPuntos());
        // Promotion resets the points to 0 and every match slot to -1.
        Assert.All(Jugador.GetPartidas(), p => Assert.Equal(-1, p));
        Assert.Equal(dinero + 2000, Dinero);
        Assert.NotEqual(-1, Jugador.GetCajasActuales()[0]);
    }

    [Fact]
    public void CompetitivoAlCerrarLasDiezPartidasSeMantieneODesciende()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        // One promotion takes the league to 9, and nine recorded results of 0 leave the coming
        // match as the tenth, which closes the series.
        Run(Jugador.AscenderLiga(StandInPlayer.Host));
        for (int i = 0; i < 9; i++) Run(Jugador.SetPartida(i, 0, StandInPlayer.Host));
        Run(Jugador.SetPuntos(50, StandInPlayer.Host));
        int dinero = Dinero;
        Competitivo();
        Ganar();
        string salida = Escena.Jugar("ManagerCombate.Auto", "wait 10", "ManagerCombate.SalirVictoria", "show ManagerCombate/CambioLigaMultiplayerVictoria",
            "ManagerCombate.SalirMultiplayer", "show ManagerCombate/PanelRecompensaCajaMultiplayer", "ManagerCombate.SalirCombate");
        Assert.Contains("You stay in your league", salida);
        Assert.Contains("SoloDinero", salida);
        Assert.Equal(9, Jugador.GetLiga());
        Assert.Equal(dinero + 2000, Dinero);

        // The nine results are set again so the lost match is once more the tenth; losing it
        // relegates the player back to league 10 and pays 500.
        for (int i = 0; i < 9; i++) Run(Jugador.SetPartida(i, 0, StandInPlayer.Host));
        Competitivo();
        Inofensivos(Lado("heroes"));
        salida = Escena.Jugar("ManagerCombate.Auto", "wait 10", "show ManagerCombate/PanelDerrotaMultiplayer", "ManagerCombate.MostrarCambioLigaDerrotaMultiplayer",
            "show ManagerCombate/CambioLigaMultiplayerDerrota", "ManagerCombate.SalirMultiplayer", "show ManagerCombate/PanelRecompensaCajaMultiplayer",
            "ManagerCombate.SalirCombate");
        Assert.Contains("DEFEAT", salida);
        Assert.Matches("Partida9\\s+0: \"lost\"\\s+Flecha", salida);
        Assert.Contains("Relegated", salida);
        Assert.Contains("Texto: \"500\"", salida);

        Escena.Abrir(carpeta, "SplashScreen");
        Escena.Jugar("wait 3");
        Assert.Equal(10, Jugador.GetLiga());
        // The money adds up as 2000 from closing the series in the same league plus 500 from
        // closing it with relegation.
        Assert.Equal(dinero + 2500, Dinero);
        // A competitive loss leaves the fighter in slot 0 free, unlike the fast-fight loss.
        Assert.Equal(Estado.Libre, Luchador(0).GetEstado());
    }

    [Fact]
    public void RevanchaDeLigaGanadaCuentaLaVictoria()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        // Ana creates a league, and its id becomes the code that Bea joins with once a second
        // account has been made in the same folder through Abrir's extra argument.
        Run(Jugador.CrearLigaGameSparks("Barrio", StandInPlayer.Host));
        string codigo = Jugador.GetLigaUsuario().Get_Id();
        Escena.Abrir(carpeta, "SplashScreen", "Bea");
        Escena.Jugar("VistaAutentificacion.NoUsarGameCenter", "write VistaAutentificacion/Nick Bea", "tap VistaAutentificacion/ContinuarCreacionUsuario",
            "wait 3", "VistaAutentificacion.MostrarLuchadoresIniciales", "VistaAutentificacion.CargarRefugio", "wait 1");
        Run(Jugador.UnirseLigaGameSparks(codigo, StandInPlayer.Host));
        string salida = Escena.Jugar("VistaSalaLigas.ConsultarLigaUsuario", "wait 2", "show VistaSalaLigas/Content", "tap VistaSalaLigas/Content/FilaLiga(Clone)/BotonRevancha", "wait 7");
        Assert.Contains("Nombre: \"Ana\"", salida);
        Assert.Contains("[scene] Combate loaded", salida);
        Ganar();
        salida = Escena.Jugar("ManagerCombate.Auto", "wait 10", "show ManagerCombate/panelVictoriaLiga", "ManagerCombate.SalirVictoria");
        Assert.Contains("VICTORY", salida);
        Assert.Contains("[scene] Refugio loaded", salida);

        Run(Jugador.GetLigaUsuarioGameSparks(StandInPlayer.Host));
        // Names and victories line up by index: Bea's revenge win is counted for her, and Ana
        // stays at 0.
        Assert.Equal(new[] { "Ana", "Bea" }, Jugador.GetLigaUsuario().GetNombres());
        Assert.Equal(new[] { 0, 1 }, Jugador.GetLigaUsuario().GetVictorias());
    }

    [Fact]
    public void CombateDelTutorialVuelveAlRefugioDelTutorial()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        Jugador.SetEsTutorial(1);
        // The tutorial fight is started straight from ModosManager, without going through the bar
        // window.
        Run(Modos.StartTutorial());
        Modos.LimpiarObservadores();
        Modos.SetActivarEscena(true);
        string salida = Escena.Jugar("wait 7", "show ManagerCombate/VidaRival2", "ManagerCombate.Auto", "wait 30");
        Assert.Contains("Vida: \"50/50\"", salida);
        Assert.Contains("Ganas la partida", salida);
        Assert.Contains("[scene] RefugioTutorial loaded", salida);
        // After the tutorial fight the mode is back at 0.
        Assert.Equal(0, Modos.GetModo());
    }

    [Fact]
    public void ElMasAgilPegaPrimeroYLaVentajaDeTipoMultiplicaPorUnoYMedio()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        // A fighter of a colour (a grey one's moves beat no one).
        int id = Jugador.GetEquipoTrono().First(i => LuchadoresManager.GetInstancia().GetLuchadorID(i).GetMovimiento(0).GetNaturaleza() != 0);
        Escena.Jugar("VistaSalaBar.SalaBarPulsada 0", "VistaSalaBar.QuickFightPulsado", "VistaSalaBar.LuchadorBarSeleccionado " + id + " 0", "tap VistaSalaBar/Pelear");
        LuchadorCombate heroe = Modos.GetLuchadorIndividual(), rival = Modos.GetFastFight().GetRival();
        int poder = heroe.Movimientos[0].GetPoder(), naturaleza = heroe.Movimientos[0].GetNaturaleza();
        // Physical, technique or mixed, the move hits with 10; the rival's nature is the one this move beats (1 beats 2 ... 4 beats 1).
        (heroe.Hp, heroe.Ataque, heroe.Tecnica, heroe.Agilidad, heroe.Nivel) = (999, 10, 10, 100, 1);
        (rival.Hp, rival.Defensa, rival.Agilidad, rival.Naturaleza) = (999, 5, 1, naturaleza % 4 + 1);
        string salida = Escena.Jugar("wait 7", "ManagerCombate.Manual", "ManagerCombate.InputMovimiento 0", "ManagerCombate.InputObjetivo 0", "wait 5");
        // (0.2 nivel + 1) poder ataque / (2 defensa) = 1.2 poder, by 1.5 with advantage, by 0.9 to 1.1 at random.
        Match golpe = Regex.Match(salida, "Daño: ([\\d.]+) vida restante: (\\d+)");
        float primero = float.Parse(golpe.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        // Worked through with nivel 1, ataque 10 and defensa 5, the formula gives 1.2 × 10 / 10 =
        // 1.2 poder, and the advantage raises it to 1.8 poder; with poder 20 the hit must land
        // between 32.4 and 39.6.
        Assert.InRange(primero, 1.8f * poder * 0.9f, 1.8f * poder * 1.1f);
        // The remaining life is 999 minus the hit truncated to an int.
        Assert.Equal(999 - (int)primero, int.Parse(golpe.Groups[2].Value));

        // Nature 0 gives no advantage, so the second hit falls back to 1.2 poder.
        rival.Naturaleza = 0;
        salida = Escena.Jugar("ManagerCombate.InputMovimiento 0", "ManagerCombate.InputObjetivo 0", "wait 5");
        float segundo = float.Parse(Regex.Match(salida, "Daño: ([\\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
        Assert.InRange(segundo, 1.2f * poder * 0.9f, 1.2f * poder * 1.1f);
    }

    [Fact]
    public void AlCaerUnRivalLosGolpesQueIbanAElPasanAOtroYElCaidoNoAtaca()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        Bar(3, "ClubModePulsado", "RetoModoClubPulsado 0");
        Modos.GetEquipoLuchadores().ForEach(l => { l.Hp = 999; l.Agilidad = 999; });
        // Only the rival at position 0 gets an Hp of 1; the others get 999 so they survive.
        Modos.GetClubMode().GetRivales().ForEach(r => r.Hp = r.PosicionEscenario == 0 ? 1 : 999);
        Escena.Jugar("wait 7", "ManagerCombate.Manual");
        // Each of the three heroes uses move 0 on target 0, so all of them aim at the weak rival.
        for (int i = 0; i < 3; i++) Escena.Jugar("ManagerCombate.InputMovimiento 0", "ManagerCombate.InputObjetivo 0");
        string salida = Escena.Jugar("wait 12", "show ManagerCombate/VidaRival1", "show ManagerCombate/VidaRival2");
        Assert.Single(Regex.Matches(salida, "muere"));
        // Five hits in all: three from the heroes, the first of which kills and the next two of
        // which are redirected, plus one from each of the two rivals still standing; the fallen
        // rival adds none.
        Assert.Equal(5, Regex.Matches(salida, "Daño:").Count);
        List<LuchadorCombate> rivales = Lado("rivales");
        // The fallen rival is no longer in ManagerCombate's list, and the redirected hits leave
        // the two survivors with less than their combined 1998.
        Assert.Equal(2, rivales.Count);
        Assert.True(rivales.Sum(r => r.Hp) < 1998);
    }

    [Fact]
    public void LaIaBuscaLaVentajaYElMovimientoListoMasFuerte()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        // Nature 1 beats 2; moves: blue level 1 (20), blue level 4 (50, cooldown 1), blue level 1 technique (22).
        LuchadorCombate ia = new LuchadorCombate(0, 5, 5, 5, 5, 50, 1, 1, 1, 0);
        foreach (int id in new[] { 0, 3, 8 }) ia.AddMovimiento(new Movimiento(1, id));
        LuchadorCombate fuerte = new LuchadorCombate(0, 5, 5, 5, 5, 40, 1, 2, 2, 0);
        LuchadorCombate debil = new LuchadorCombate(0, 5, 5, 5, 5, 20, 1, 2, 2, 1);
        LuchadorCombate sinVentaja = new LuchadorCombate(0, 5, 5, 5, 5, 5, 1, 3, 3, 2);
        var rivales = new List<LuchadorCombate> { fuerte, debil, sinVentaja };

        // debil is the rival chosen here, and the 50-power move is ready on this first turn.
        Jugada jugada = ia.ElegirJugada(rivales);
        Assert.Same(debil, jugada.Defensor);
        Assert.Equal(50, jugada.Movimiento.GetPoder());
        // Using the 50-power move puts it on cooldown, so the next choice falls to the 22-power
        // technique move.
        Assert.False(ia.MovimientoListo(1));
        Assert.Equal(22, ia.ElegirJugada(rivales).Movimiento.GetPoder());
        // Two SubirEnfriamientos calls are needed before move 1 is ready again.
        ia.SubirEnfriamientos();
        Assert.False(ia.MovimientoListo(1));
        ia.SubirEnfriamientos();
        Assert.True(ia.MovimientoListo(1));
        Assert.Equal(50, ia.ElegirJugada(rivales).Movimiento.GetPoder());

        // Without advantage: the weakest rival, and the strongest ready move (the 50 one is cooling down again).
        Jugada otra = ia.ElegirJugada(new List<LuchadorCombate> { new LuchadorCombate(0, 5, 5, 5, 5, 9, 1, 0, 0, 1), sinVentaja });
        Assert.Same(sinVentaja, otra.Defensor);
        Assert.Equal(22, otra.Movimiento.GetPoder());

        // The first move cooling down and stronger than the ready ones: the strongest ready one.
        LuchadorCombate primero = new LuchadorCombate(0, 5, 5, 5, 5, 50, 1, 1, 1, 0);
        foreach (int id in new[] { 3, 0, 8 }) primero.AddMovimiento(new Movimiento(1, id));
        // UsarMovimiento(0) cools the 50-power move that sits first in this list, showing that the
        // choice skips a cooling move even at the head of the list.
        primero.UsarMovimiento(0);
        Assert.Equal(22, primero.ElegirJugada(new List<LuchadorCombate> { sinVentaja }).Movimiento.GetPoder());
    }

    [Fact]
    public void SurvivalYFastFightPaganCuatrocientosPorNivelDelRival()
    {
        Escena.NuevoJugador(carpeta, "Ana");
        Survival survival = new Survival();
        survival.GenerarRivales();
        // A fresh Survival generates round-1 rivals with attack 2, agility 1, Hp 50 and level 1.
        Assert.All(survival.GetRivales(), r => Assert.Equal((2, 1, 50, 1), (r.Ataque, r.Agilidad, r.Hp, r.Nivel)));
        for (int ronda = 1; ronda < 7; ronda++) survival.SubirRonda();
        survival.GenerarRivales();
        // After six SubirRonda calls, new rivals come out at level 2 with attack 14 and Hp 140.
        Assert.All(survival.GetRivales(), r => Assert.Equal((14, 140, 2), (r.Ataque, r.Hp, r.Nivel)));
        survival.AumentarRecompensa();
        // 800 is 400 times the level-2 rivals of this round, as the test's name describes.
        Assert.Equal(800, survival.GetRecompensaMonetaria());

        // The fighter is selected in ModosManager first, since the fast fight's rival is checked
        // against that fighter's strength.
        Modos.SeleccionarUnLuchador(Luchador(0));
        FastFight fast = new FastFight();
        fast.GenerarRival();
        Assert.Equal(400, fast.Recompensa());
        int fuerza = Luchador(0).GetValorActualFuerzaBonoObjeto();
        // The rival's attack stays within a few points of the fighter's strength including its
        // object bonus, and never drops below 2, because the lower bound is at least 1 + 1.
        Assert.InRange(fast.GetRival().Ataque, Math.Max(1, fuerza - 5) + 1, fuerza + 2);
    }
}
