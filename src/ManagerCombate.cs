/*
 * Runs a turn-based fight scene as a state machine keyed by the string estado and driven from
 * Update. Awake fills the hero and rival LuchadorCombate lists, either for the tutorial or for the
 * mode that ModosManager reports (1 fast fight, 2 club, 3 survival, 4 multiplayer). Each round
 * gathers one Jugada per living fighter, from the move and target buttons or from ElegirJugada,
 * sorts them fastest first and resolves them one at a time: walk forward, attack animation,
 * damage, walk back. Coroutines handle the timed parts and write the next estado when they finish,
 * so states Update ignores act as waits. When one side is empty, Victoria or Derrota applies that
 * mode's outcome through the singleton managers and shows result panels whose buttons leave the
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Core;
using System;
using GameSparks.Api.Requests;
using UnityEngine.SceneManagement;
using Anima2D;

/// <summary>
/// Public fields are inspector references to scene objects. Private fields carry the fight state
/// between Update frames and coroutines. The avatar, health bar and damage text lists are indexed
/// by each fighter's PosicionEscenario, not by its place in heroes or rivales.
/// </summary>
public class ManagerCombate : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Current step of the fight; Update dispatches on it every frame. Values with no case there,
    /// such as "transicion", "esperarSalida" or the empty string, leave Update doing nothing until
    /// a coroutine or a button writes a new value.
    /// </summary>
    private string estado;
    /// <summary>
    /// Fighters still standing on each side. Batalla removes one when its Hp reaches 0 or below, so
    /// Count is the living total. Because list indexes shift, every UI slot lookup goes through
    /// PosicionEscenario instead.
    /// </summary>
    private List<LuchadorCombate> heroes;
    private List<LuchadorCombate> rivales;
    /// <summary>
    /// Plays queued for the current round. Element 0 is always the one being animated and resolved,
    /// and it is removed once its attacker has walked back.
    /// </summary>
    private List<Jugada> jugadas;

    /// <summary>
    /// Index into heroes of the hero whose move the player is choosing in manual mode. It wraps
    /// back to 0 once every living hero has a play.
    /// </summary>
    private int luchadorActual;
    /// <summary>
    /// Move picked by InputMovimiento and held until InputObjetivo receives the target for it.
    /// </summary>
    private Movimiento movimientoTemporal;

    /// <summary>
    /// True after the Auto button. ModoAutomatico then fills each round's plays itself, and
    /// Victoria and Derrota proceed without waiting for a tap.
    /// </summary>
    private bool modoAutomatico;
    /// <summary>
    /// Set only after a won survival round. The next walk back then clears the queue and starts a
    /// new round instead of playing the next queued move.
    /// </summary>
    private bool trasVictoria;
    /// <summary>
    /// Instantiated fighter prefabs in spawn order. InicioBatalla puts the i-th one at the i-th
    /// home transform, so index i must match a PosicionEscenario of i.
    /// </summary>
    private List<GameObject> avataresHeroes;
    private List<GameObject> avataresEnemigos;
    //cosas para modos
    private int experiencia;
    /// <summary>
    /// experiencia is the sum of RivalExp over this fight's rivals; dinero holds the fast-fight
    /// money once RecompensaFastFight computes it.
    /// </summary>
    private int dinero;
    //Flash
    [Header("Flash")]
    public GameObject flash;
    //Info Jugador
    [Header("Info Jugador")]
    public Text nombreJugador;
    /// <summary>
    /// Player header on the fight HUD, filled by InicioBatalla from JugadorManager in every mode.
    /// </summary>
    public Image avatarJugador;
    public Text nivelJugador;
    //Info Rival
    [Header("Info Rival")]
    public GameObject barraRival;
    /// <summary>
    /// Opponent header, filled and shown only in multiplayer; barraRival is hidden in every other
    /// mode.
    /// </summary>
    public Text nombreRival;
    public Image avatarRival;
    public Text nivelRival;
    //Posiciones Combate
    [Header("Posiciones Heroes")]
    public List<Transform> heroesTransforms;
    /// <summary>
    /// Home spots of the rivals, used in InicioBatalla to place avatars and in Retroceder to walk a
    /// rival attacker back.
    /// </summary>
    [Header("Posiciones Rivales")]
    public List<Transform> rivalesTransforms;
    /// <summary>
    /// Spots in front of each hero slot where a rival attacker stops; Avanzar picks one by the
    /// defender's PosicionEscenario.
    /// </summary>
    [Header("Posiciones Ataque Heroes")]
    public List<Transform> ataqueHeroesTransforms;
    /// <summary>
    /// Spots in front of each rival slot where a hero attacker stops, chosen the same way.
    /// </summary>
    [Header("Posiciones Ataque Rivales")]
    public List<Transform> ataqueRivalesTransforms;
    //Botones
    [Header("Botones Movimientos")]
    public GameObject boton1;
    public GameObject boton2;
    public GameObject boton3;
    /// <summary>
    /// Container of the three move buttons. MostrarBotones shows it after filling them;
    /// EsconderBotones hides it while a target is picked.
    /// </summary>
    public GameObject hudBotones;
    public Text textoBoton1;
    public Text textoBoton2;
    public Text textoBoton3;
    public Text poderBoton1;
    public Text poderBoton2;
    public Text poderBoton3;
    /// <summary>
    /// Two dots per move button, in order: indexes 0 and 1 belong to the first button, 2 and 3 to
    /// the second, 4 and 5 to the third. Red dots show the move's cooldown length and green dots
    /// the fighter's current count for that move.
    /// </summary>
    public List<GameObject> listaPuntosVerdes;
    public List<GameObject> listaPuntosRojos;
    /// <summary>
    /// Button backgrounds indexed by nature 0 to 4. The centre list is used only by the second
    /// button; the first and third use the side list.
    /// </summary>
    public List<Sprite> botonesCentro;
    public List<Sprite> botonesLaterales;
    //Nombre Ataques
    public GameObject nombreAtaques;
    /// <summary>
    /// Move name shown by Avanzar for the length of an attack and hidden again at the start of
    /// Batalla.
    /// </summary>
    public Text textoNombreAtaques;
    //Botones Rivales
    [Header("Objetivos")]
    public List<GameObject> botonesRival;
    public GameObject botonCancelar;
    /// <summary>
    /// Dimming overlay shown while a target is chosen; rival bars and avatars are lifted above it
    /// to the "Seleccionable" layer.
    /// </summary>
    public GameObject opacidad;
    /// <summary>
    /// Canvas of the rival health bars. Its sorting layer switches between "Seleccionable" and
    /// "Vidas" so the bars stay visible over the overlay during target picking.
    /// </summary>
    public Canvas canvasVidasMalas;
    //efecto
    public GameObject efecto;
    //Barras de vida
    [Header("Barras de vida")]
    public List<Slider> barrasVidaHeroes;
    /// <summary>
    /// Rival health sliders, indexed by PosicionEscenario. Their maxValue is set to the starting
    /// Hp, so a full bar means undamaged.
    /// </summary>
    public List<Slider> barrasVidaEnemigos;
    /// <summary>
    /// Nature icon beside each health bar; MostrarNaturaleza picks the sprite.
    /// </summary>
    public List<Image> naturalezaHeroes;
    public List<Image> naturalezaEnemigos;
    /// <summary>
    /// Nature icons indexed 0 to 4. The left set is for heroes and the right set for rivals; the
    /// reward panels index the left set directly with GetNaturalezaInt.
    /// </summary>
    public List<Sprite> iconosIzquierda;
    public List<Sprite> iconosDerecha;
    //Textos Damage
    [Header("Textos Damage")]
    public List<Text> textoHeroes;
    /// <summary>
    /// Floating damage number per rival slot, filled and shown by Batalla.
    /// </summary>
    public List<Text> textoEnemigos;
    //Flechas
    [Header("Flechas")]
    public List<GameObject> flechas;
    //Panel recompensa
    [Header("Paneles recompensa")]
    public GameObject panelRecompensa;
    /// <summary>
    /// Shown on defeat in fast fight and club mode, and in a multiplayer league fight.
    /// </summary>
    public GameObject panelFracaso;
    /// <summary>
    /// Rows for the second and third fighters on the reward panel. Only the club and survival
    /// rewards switch them on, since fast fight has a single fighter.
    /// </summary>
    public GameObject panel2;
    public GameObject panel3;
    public Text textoCabecera;
    public Text textoLuchadorUno;
    public Text textoLuchadorDos;
    public Text textoLuchadorTres;
    public Text textoDinero;
    /// <summary>
    /// Empty when the operations rooms bonus is 0, otherwise a plus sign followed by the bonus.
    /// </summary>
    public Text BonusDinero;
    public Text textoExpTodos;
    public Text experienciaUno;
    public Text experienciaDos;
    public Text experienciaTres;
    public Text nivelUno;
    public Text nivelDos;
    public Text nivelTres;
    /// <summary>
    /// Level-up badges, switched on when SumarExp reports a new level for that fighter.
    /// </summary>
    public GameObject subeNivelUno;
    public GameObject subeNivelDos;
    public GameObject subeNivelTres;
    /// <summary>
    /// Reward experience bars. The maximum is the fighter's experience cap for its level and the
    /// value is its experience after SumarExp.
    /// </summary>
    public Slider slider1;
    public Slider slider2;
    public Slider slider3;
    public Text expTotalUno;
    public Text expTotalDos;
    public Text expTotalTres;
    public Text BonusExpUno;
    public Text BonusExpDos;
    public Text BonusExpTres;
    public Image tipo1;
    public Image tipo2;
    public Image tipo3;
    /// <summary>
    /// Star widgets fed with each fighter's GetCalidad once the reward panel is open.
    /// </summary>
    public EstrellasRecompensa estrellas1;
    public EstrellasRecompensa estrellas2;
    public EstrellasRecompensa estrellas3;
    public Image avatarFinal1;
    public Image avatarFinal2;
    public Image avatarFinal3;
    //Panel recompensa Club Mode
    [Header("RecompensasClubMode")]
    public GameObject panelRecompensasClubMode;
    //tarjeta
    public GameObject tarjetaObjeto;
    public Text textoNombreObjeto;
    public Text textoNivelObjeto;
    public Image spriteObjeto;
    public GameObject tarjetaMovimiento;
    public Text textoNombreMovimiento;
    public Text textoTipoMovimiento;
    public Text textoPoderMovimiento;
    public Text textoNivelMovimiento;
    public Image imagenNaturalezaMovimiento;
    public GameObject tarjetaDinero;
    /// <summary>
    /// Money figure on the club reward card, set by SalirVictoria from GetRecompensaNivel.
    /// </summary>
    public Text textoCantidadDinero;

    [Header("Recomensa Caja Survival")]
    public GameObject PanelRecompensaCajaSurvival;
    /// <summary>
    /// Label of the survival box, set to the name that matches the quality RecompensaSurvival
    /// picked.
    /// </summary>
    public Text NombreCajaSurvival;
    [Header("RecompensasMultiplayer")]
    public GameObject panelVictoriaMultiplayer;
    public Text textoVictoriaMultiplayer;
    /// <summary>
    /// Points bar of the multiplayer victory panel. It runs from 0 to the league's ascension
    /// threshold and is filled from the post-win points.
    /// </summary>
    public Slider sliderVictoriaMultiplayer;
    public Image LigaVictoriaMultiplayer;
    /// <summary>
    /// One slot per game in the current multiplayer series. Each slot has children named after
    /// result values, one of which is shown from GetPartidas, and a "Flecha" child marking the game
    /// just played.
    /// </summary>
    public GameObject[] PartidasVictoriaMultiplayer;
    /// <summary>
    /// League change layouts on the victory side; SalirVictoria switches on one of keep, ascent or
    /// descent according to cambio.
    /// </summary>
    public GameObject CambioLigaMultiplayerVictoria;
    public GameObject MantenerseMultiplayerVictoria;
    public GameObject AscensoMultiplayerVictoria;
    public GameObject DescensoMultiplayerVictoria;
    public GameObject PanelDerrotaMultiplayer;
    public Slider sliderDerrotaMultiplayer;
    public Image LigaDerrotaMultiplayer;
    public GameObject[] PartidasDerrotaMultiplayer;
    public GameObject CambioLigaMultiplayerDerrota;
    public GameObject MantenerseMultiplayerDerrota;
    public GameObject DescensoMultiplayerDerrota;
    /// <summary>
    /// Panel holding the "FondoVictoria" and "FondoDerrota" backgrounds and the "Ambos",
    /// "SoloDinero" and "SoloCaja" layouts that the multiplayer reward coroutines switch on.
    /// </summary>
    public GameObject PanelRecompensaCajaMultiplayer;

    //Panel recompensa Liga
    [Header("Recompensa Liga")]
    public GameObject panelVictoriaLiga;
    //Fondos
    [Header("Fondos")]
    public GameObject fondoFastFight;
    /// <summary>
    /// One background per mode, turned on in Awake; the tutorial uses the competitive one.
    /// </summary>
    public GameObject fondoSurvival;
    public GameObject fondoClubMode;
    public GameObject fondoCompetitive;
    //ManualAuto
    [Header("ManualAuto")]
    public GameObject panelManualAuto;
    /// <summary>
    /// Shows "Round" plus the survival round number, and is empty in every other mode.
    /// </summary>
    public Text textoRonda;
    //Efectos
    [Header("ManagerEfectos")]
    public ManagerEfectos managerEfectos;
    /// <summary>
    /// Music object. It is on only when the player's sound setting is 1, and every reward or defeat
    /// flow turns it off.
    /// </summary>
    [Header("ManagerMusica")]
    public GameObject ManagerMusica;
    /// <summary>
    /// Camera that zooms onto the defender during an attack; Batalla puts it back at (0, 1) with
    /// field of view 60 and no rotation.
    /// </summary>
    [Header("Camara")]
    public Camera cam;
    /// <summary>
    /// Prompt shown in manual mode when the fight ends; Victoria and Derrota wait for a mouse press
    /// and then hide it.
    /// </summary>
    [Header("Tap to continue")]
    public GameObject tapToContinue;
    /// <summary>
    /// Singletons cached in Awake. The reward and defeat coroutines pass this component to their
    /// calls, and the GameSparks observers get Loading and Loaded around each series of server
    /// calls.
    /// </summary>
    private GameSparksManager modeloGameSparks;
    private MonedaManager modeloMoneda;
    private LuchadoresManager modeloLuchadores;
    private Objeto objetoRecompensa;
    private Movimiento movimientoRecompensa;
    /// <summary>
    /// Tells SubirRecompensaGameSparks whether to store objetoRecompensa or movimientoRecompensa;
    /// SalirVictoria sets it along with the reward it picks.
    /// </summary>
    private bool esObjetoRecompensa;
    /// <summary>
    /// Set when a box or a series-end payout was granted. The exit buttons then open the box panel
    /// instead of leaving at once.
    /// </summary>
    private bool darCajaRecompensa;
    /// <summary>
    /// Victoria and Derrota run every frame while in their state. This flag makes sure their reward
    /// or defeat flow starts only once.
    /// </summary>
    private bool partidaTerminada;
    /// <summary>
    /// cambioDeLiga marks a finished multiplayer series. cambio then holds the outcome: 0 keep, 1
    /// ascent, 2 descent. DarCajaTrasAscenderMantenerDescender and the league change panels read
    /// both.
    /// </summary>
    private bool cambioDeLiga;
    private int cambio;
    /// <summary>
    /// Resources folder of league badge sprites; the player's league number is appended to it.
    /// </summary>
    private static string PathLiga = "Liga/";
    #endregion

    #region Metodos
    /// <summary>
    /// Resets the fight state and fills heroes and rivales before the first Update. The tutorial
    /// flag takes priority over the selected mode, and a mode outside 1 to 4 leaves both lists
    /// empty.
    /// </summary>
    void Awake()
    {
        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloMoneda = MonedaManager.GetInstancia();
        modeloLuchadores = LuchadoresManager.GetInstancia();

        // The music object is enabled only when the player's sound setting is exactly 1.
        if (JugadorManager.GetInstancia().GetSonido() == 1)
        {
            ManagerMusica.SetActive(true);
        }
        else
        {
            ManagerMusica.SetActive(false);
        }

        experiencia = 0;
        dinero = 0;
        luchadorActual = 0;
        movimientoTemporal = null;
        trasVictoria = false;
        partidaTerminada = false;

        heroes = new List<LuchadorCombate>();
        avataresHeroes = new List<GameObject>();
        rivales = new List<LuchadorCombate>();
        avataresEnemigos = new List<GameObject>();

        //Tutorial
        if (JugadorManager.GetInstancia().GetEsTutorial() == 1)
        {
            // j becomes each tutorial hero's PosicionEscenario in GetEquipoTrono order, which also
            // makes it match the spawn index used in InicioBatalla.
            int j = 0;
            fondoCompetitive.SetActive(true);
            List<Luchador> EquipoTutorial = new List<Luchador>();
            foreach (int i in JugadorManager.GetInstancia().GetEquipoTrono())
            {
                EquipoTutorial.Add(LuchadoresManager.GetInstancia().GetLuchadorID(i));
            }
            foreach (Luchador l in EquipoTutorial)
            {
                // Builds a combat fighter from the current values with item bonuses, life, level,
                // both natures and slot j.
                LuchadorCombate nuevo = new LuchadorCombate(l.GetIdJson(), l.GetValorActualFuerzaBonoObjeto(), l.GetValorActualTecnicaBonoObjeto(), l.GetValorActualAgilidadBonoObjeto(), l.GetValorActualDefensaBonoObjeto(), l.GetValorActualVida(), l.GetNivelActual(), l.GetNaturalezaInt(), (int)l.GetNaturalezaOriginal(), j);


                // Only the first three moves are copied, one for each move button.
                nuevo.AddMovimiento(l.GetMovimiento(0));
                nuevo.AddMovimiento(l.GetMovimiento(1));
                nuevo.AddMovimiento(l.GetMovimiento(2));
                heroes.Add(nuevo);
                j++;
            }

            // The three tutorial rivals share the same stats, 50 Hp and level 1, and differ only
            // in nature and in slots 0, 1 and 2. They follow the constructor argument order of the
            // hero call above.
            LuchadorCombate rivalTutorial = new LuchadorCombate(0,1,1,1,1,50,1,1,1,0);
            rivalTutorial.AddMovimiento(new Movimiento(1,1));
            rivalTutorial.AddMovimiento(new Movimiento(1,9));
            rivalTutorial.AddMovimiento(new Movimiento(1,17));
            rivales.Add(rivalTutorial);

            LuchadorCombate rivalTutorial1 = new LuchadorCombate(0, 1, 1, 1, 1, 50, 1, 2, 2, 1);
            rivalTutorial1.AddMovimiento(new Movimiento(2, 1));
            rivalTutorial1.AddMovimiento(new Movimiento(2, 9));
            rivalTutorial1.AddMovimiento(new Movimiento(2, 17));
            rivales.Add(rivalTutorial1);

            LuchadorCombate rivalTutorial2 = new LuchadorCombate(0, 1, 1, 1, 1, 50, 1, 3, 3, 2);
            rivalTutorial2.AddMovimiento(new Movimiento(3, 1));
            rivalTutorial2.AddMovimiento(new Movimiento(3, 9));
            rivalTutorial2.AddMovimiento(new Movimiento(3, 17));
            rivales.Add(rivalTutorial2);
        }
        else
        //Flujo normal
        {
            // Each mode turns on its background and fills both teams. Modes 1 to 3 add RivalExp
            // for each rival right away, so the experience reward is fixed by the rival levels at
            // the start of the fight.
            switch (ModosManager.GetInstancia().GetModo())
            {
                case 1:
                    fondoFastFight.SetActive(true);
                    heroes.Add(ModosManager.GetInstancia().GetLuchadorIndividual());
                    rivales.Add(ModosManager.GetInstancia().GetFastFight().GetRival());
                    // Fast fight has one rival, so experience comes from its level alone; for
                    // example, a level 3 rival gives 60 to 79.
                    experiencia += RivalExp(rivales[0].Nivel);
                    break;
                case 2:
                    fondoClubMode.SetActive(true);
                    // Club heroes are wrapped in new LuchadorCombate objects built from the team
                    // entries.
                    List<LuchadorCombate> lcCopy = ModosManager.GetInstancia().GetEquipoLuchadores();
                    foreach (LuchadorCombate l in lcCopy)
                    {
                        LuchadorCombate nuevo = new LuchadorCombate(l);
                        heroes.Add(nuevo);
                    }
                    // Rivals are added to this scene's own list, so removals during the fight do
                    // not change the list object returned by GetRivales.
                    List<LuchadorCombate> rivalesCopy = ModosManager.GetInstancia().GetClubMode().GetRivales();
                    foreach (LuchadorCombate l in rivalesCopy)
                    {
                        rivales.Add(l);
                    }
                    foreach (LuchadorCombate l in rivales)
                    {
                        experiencia += RivalExp(l.Nivel);
                    }
                    break;
                case 3:
                    fondoSurvival.SetActive(true);
                    // Survival assigns the team list returned by GetEquipoLuchadores directly
                    // instead of building a new list.
                    heroes = ModosManager.GetInstancia().GetEquipoLuchadores();
                    List<LuchadorCombate> rivalesList = ModosManager.GetInstancia().GetSurvival().GetRivales();
                    foreach (LuchadorCombate l in rivalesList)
                    {
                        rivales.Add(l);
                    }
                    foreach (LuchadorCombate l in rivales)
                    {
                        experiencia += RivalExp(l.Nivel);
                    }
                    break;
                case 4:
                    // Multiplayer clears the league outcome fields and adds no experience; rivals
                    // again go into the local list.
                    cambioDeLiga = false;
                    cambio = 0;
                    fondoCompetitive.SetActive(true);
                    heroes = ModosManager.GetInstancia().GetMultiplayer().GetHeroes();
                    List<LuchadorCombate> rivalesMultiplayerCombat = ModosManager.GetInstancia().GetMultiplayer().GetRivales(); ;
                    foreach (LuchadorCombate l in rivalesMultiplayerCombat)
                    {
                        rivales.Add(l);
                    }
                    break;
            }
        }

        jugadas = new List<Jugada>();
        // "inicio" makes the first Update spawn the scene and its HUD.
        estado = "inicio";
    }

    /// <summary>
    /// Runs one step per frame according to estado. Each step either finishes in one frame and sets
    /// the next state, or clears estado and starts a coroutine that sets it later.
    /// </summary>
    void Update()
    { 
        switch (estado)
        {
            case "inicio":
                AnimacionInicial();
                break;
            // Waiting for the Manual or Auto button.
            case "manualAuto":
                break;
            // In manual mode ModoAutomatico does nothing, so this state idles until InputObjetivo
            // moves on after the last hero.
            case "elegirMovimiento":
                ModoAutomatico();
                break;
            case "calcularMovimientosRivales":
                CalcularMovimientosRivales();
                break;
            case "avanzar":
                Avanzar();
                break;
            case "atacar":
                AnimarBatalla();
                break;
            case "retroceder":
                Retroceder();
                break;
            case "batalla":
                Batalla();
                break;
            case "victoria":
                Victoria();
                break;
            case "derrota":
                Derrota();
                break;
        }
    }
    
    /// <summary>
    /// Runs once. It spawns avatars and bars, fills the survival round label, then waits in
    /// "manualAuto" for the player's choice.
    /// </summary>
    void AnimacionInicial()
    {
        InicioBatalla();
        MostrarBarrasVida();
        MostrarBotonesManualAuto();
        if(ModosManager.GetInstancia().GetModo() == 3)
        {
            textoRonda.text = "Round\n" + ModosManager.GetInstancia().GetSurvival().GetRonda();
        } else
        {
            textoRonda.text = string.Empty;
        }
        
        estado = "manualAuto";
    }

    void MostrarBotonesManualAuto()
    {
        panelManualAuto.SetActive(true);
    }

    /// <summary>
    /// Button handler for manual mode. It shows the first hero's moves; luchadorActual is already 0
    /// here, set by Awake.
    /// </summary>
    public void Manual()
    {
        panelManualAuto.SetActive(false);
        modoAutomatico = false;
        MostrarBotones();
        estado = "elegirMovimiento";
    }

    /// <summary>
    /// Button handler for auto mode. The move buttons stay hidden and ModoAutomatico fills the
    /// round on the next frame.
    /// </summary>
    public void Auto()
    {
        panelManualAuto.SetActive(false);
        modoAutomatico = true;
        estado = "elegirMovimiento";
    }
    
    /// <summary>
    /// Move button handler. boton is 0, 1 or 2 and indexes the current hero's Movimientos, then the
    /// target overlay replaces the move HUD.
    /// </summary>
    public void InputMovimiento(int boton)
    {
        movimientoTemporal = heroes[luchadorActual].Movimientos[boton];
        EsconderBotones();
        MostrarRivales();
    }

    /// <summary>
    /// Goes back from target picking to the same hero's move buttons; the next move pick overwrites
    /// movimientoTemporal.
    /// </summary>
    public void CancelarRivales()
    {
        EsconderRivales();
        MostrarBotones();
    }

    /// <summary>
    /// Target button handler. objetivo is a rival slot and is matched against PosicionEscenario
    /// because rivales loses entries as fighters fall; MostrarRivales only shows buttons for living
    /// rivals. The play stores the hero's Agilidad for ordering, and the move is marked used by its
    /// index in Movimientos.
    /// </summary>
    public void InputObjetivo(int objetivo)
    {
        EsconderRivales();
        foreach (LuchadorCombate l in rivales)
        {
            if(l.PosicionEscenario == objetivo)
            {
                jugadas.Add(new Jugada(heroes[luchadorActual], l, movimientoTemporal, heroes[luchadorActual].Agilidad));
                Debug.Log(heroes[luchadorActual].Movimientos.IndexOf(movimientoTemporal));
                heroes[luchadorActual].UsarMovimiento(heroes[luchadorActual].Movimientos.IndexOf(movimientoTemporal));
                break;
            }
        }

        // Hides the turn arrow over the hero who just chose.
        flechas[heroes[luchadorActual].PosicionEscenario].SetActive(false);

        luchadorActual++;

        // After the last living hero the rivals choose; otherwise the next hero's buttons appear.
        // With three heroes, the third pick raises luchadorActual to 3, which wraps to 0.
        if(luchadorActual == heroes.Count)
        {
            luchadorActual = 0;
            estado = "calcularMovimientosRivales";
        }
        else
        {
            MostrarBotones();
            estado = "elegirMovimiento";
        }
    }
    
    /// <summary>
    /// Runs every frame in "elegirMovimiento". Only in auto mode does it let each living hero pick
    /// a play against the rivals through ElegirJugada and then move on.
    /// </summary>
    void ModoAutomatico()
    {
        if (modoAutomatico)
        {
            foreach (LuchadorCombate l in heroes)
            {
                jugadas.Add(l.ElegirJugada(rivales));
            }
            estado = "calcularMovimientosRivales";
        }
    }

    /// <summary>
    /// Adds each living rival's play against the heroes, then orders the whole queue by agility,
    /// highest first. Sort runs ascending through OrdenarPorAgilidad and Reverse flips it, so
    /// agilities 12, 30 and 7 run as 30, 12, 7. List.Sort is not stable, so equal agilities have no
    /// fixed order.
    /// </summary>
    void CalcularMovimientosRivales()
    {
        foreach (LuchadorCombate l in rivales)
        {
            jugadas.Add(l.ElegirJugada(heroes));
        }
        jugadas.Sort(OrdenarPorAgilidad);
        jugadas.Reverse();
        estado = "avanzar";
    }

    /// <summary>
    /// Comparison for List.Sort: ascending by the Agilidad stored on each Jugada.
    /// </summary>
    static int OrdenarPorAgilidad(Jugada j1, Jugada j2)
    {
        return j1.Agilidad.CompareTo(j2.Agilidad);
    }

    /// <summary>
    /// Starts the first queued play. Clearing estado first stops Update from calling this again
    /// while the walk coroutine runs; the coroutine sets "atacar" on arrival. A hero walks to
    /// ataqueRivalesTransforms at its defender's slot and a rival to ataqueHeroesTransforms, and
    /// the attacker moves to the "Ataca" layer so it draws over everyone.
    /// </summary>
    void Avanzar()
    {
        estado = string.Empty;
        textoNombreAtaques.text = jugadas[0].Movimiento.GetNombre();
        nombreAtaques.SetActive(true);
        // Membership in heroes decides the side. Attackers are alive, since a fallen fighter's
        // play is dropped, so this check always finds them on their own side.
        if (heroes.Contains(jugadas[0].Atacante))
        {
            MandarAvatarDelante(avataresHeroes[jugadas[0].Atacante.PosicionEscenario].gameObject);
            avataresHeroes[jugadas[0].Atacante.PosicionEscenario].GetComponent<Animator>().Play("GoIn");
            StartCoroutine(AnimacionAvanzar(avataresHeroes[jugadas[0].Atacante.PosicionEscenario].transform, ataqueRivalesTransforms[jugadas[0].Defensor.PosicionEscenario], true));
        }
        else
        {
            MandarAvatarDelante(avataresEnemigos[jugadas[0].Atacante.PosicionEscenario].gameObject);
            avataresEnemigos[jugadas[0].Atacante.PosicionEscenario].GetComponent<Animator>().Play("GoIn");
            StartCoroutine(AnimacionAvanzar(avataresEnemigos[jugadas[0].Atacante.PosicionEscenario].transform, ataqueHeroesTransforms[jugadas[0].Defensor.PosicionEscenario], true));
        }
    }

    /// <summary>
    /// Walks the attacker of play 0 back to its own home transform. The coroutine then drops the
    /// play and chooses the next state.
    /// </summary>
    void Retroceder()
    {
        estado = string.Empty;
        if (heroes.Contains(jugadas[0].Atacante))
        {
            avataresHeroes[jugadas[0].Atacante.PosicionEscenario].GetComponent<Animator>().Play("GoOut");
            StartCoroutine(AnimacionAvanzar(avataresHeroes[jugadas[0].Atacante.PosicionEscenario].transform, heroesTransforms[jugadas[0].Atacante.PosicionEscenario], false));
        }
        else
        {
            avataresEnemigos[jugadas[0].Atacante.PosicionEscenario].GetComponent<Animator>().Play("GoOut");
            StartCoroutine(AnimacionAvanzar(avataresEnemigos[jugadas[0].Atacante.PosicionEscenario].transform, rivalesTransforms[jugadas[0].Atacante.PosicionEscenario], false));
        }
    }

    /// <summary>
    /// Runs for one frame, because EsperarCambiar sets "transicion" at once and "batalla" one
    /// second later, which gives the attack animation time to play. The camera narrows to field of
    /// view 40, centres on the defender and tilts 2 degrees, in opposite directions for hero and
    /// rival attacks; Batalla restores it.
    /// </summary>
    void AnimarBatalla()
    {
        if (heroes.Contains(jugadas[0].Atacante))
        {
            cam.fieldOfView = 40;
            cam.gameObject.transform.position = new Vector3(avataresEnemigos[jugadas[0].Defensor.PosicionEscenario].transform.position.x, avataresEnemigos[jugadas[0].Defensor.PosicionEscenario].transform.position.y, cam.gameObject.transform.position.z);
            cam.gameObject.transform.eulerAngles = cam.gameObject.transform.eulerAngles - new Vector3(0, 0, 2);
            RealizarAnimacionAtaque(false, jugadas[0].Atacante.PosicionEscenario, jugadas[0].Defensor.PosicionEscenario, jugadas[0].Movimiento.GetAnimacion());
        }
        else
        {
            cam.fieldOfView = 40;
            cam.gameObject.transform.position = new Vector3(avataresHeroes[jugadas[0].Defensor.PosicionEscenario].transform.position.x, avataresHeroes[jugadas[0].Defensor.PosicionEscenario].transform.position.y, cam.gameObject.transform.position.z);
            cam.gameObject.transform.eulerAngles = cam.gameObject.transform.eulerAngles - new Vector3(0, 0, -2);
            RealizarAnimacionAtaque(true, jugadas[0].Atacante.PosicionEscenario, jugadas[0].Defensor.PosicionEscenario, jugadas[0].Movimiento.GetAnimacion());
        }

        StartCoroutine(EsperarCambiar("batalla", 1.0f));
    }
    
    /// <summary>
    /// Resolves play 0 once. Damage is truncated to an int before it is taken from Hp, so 89.7
    /// removes 89, and the defender's slider and floating number show the result.
    /// </summary>
    void Batalla()
    {
        nombreAtaques.SetActive(false);
        float daño = CalcularDaño(jugadas[0]);
        jugadas[0].Defensor.Hp -= (int) daño;
        if (heroes.Contains(jugadas[0].Defensor))
        {
            barrasVidaHeroes[jugadas[0].Defensor.PosicionEscenario].value = jugadas[0].Defensor.Hp;
            textoHeroes[jugadas[0].Defensor.PosicionEscenario].text = "" + (int)daño;
            textoHeroes[jugadas[0].Defensor.PosicionEscenario].gameObject.SetActive(true);
        }
        else
        {
            barrasVidaEnemigos[jugadas[0].Defensor.PosicionEscenario].value = jugadas[0].Defensor.Hp;
            textoEnemigos[jugadas[0].Defensor.PosicionEscenario].text = "" + (int)daño;
            textoEnemigos[jugadas[0].Defensor.PosicionEscenario].gameObject.SetActive(true);
        }
        Debug.Log("Daño: " + daño + " vida restante: " + jugadas[0].Defensor.Hp);
        
        //Si muere
        if (jugadas[0].Defensor.Hp <= 0)
        {
            Debug.Log("muere");
            // A fallen fighter moves to the "Muerto" layer, plays "KO" and leaves its side's list.
            // Its avatar is kept, so slot lookups by PosicionEscenario stay valid.
            if (heroes.Contains(jugadas[0].Defensor))
            {
                MandarAvatarFondo(avataresHeroes[jugadas[0].Defensor.PosicionEscenario].gameObject);
                avataresHeroes[jugadas[0].Defensor.PosicionEscenario].GetComponent<Animator>().Play("KO");
                heroes.Remove(jugadas[0].Defensor);
                // The last hero has fallen: this returns before the camera reset and the walk
                // back, and Derrota takes over; in manual mode the tap prompt appears.
                if (heroes.Count == 0)
                {
                    estado = "derrota";
                    Debug.Log("Pierdes la partida");
                    if (!modoAutomatico)
                    {
                        tapToContinue.SetActive(true);
                    }
                    return;
                }
                else
                {
                    // Later plays that targeted the fallen hero are sent to a random living hero.
                    // The loop starts at 1 because play 0 is the one just resolved. Random.Range
                    // with ints excludes its upper bound, so any index of heroes can come out.
                    for (int i = 1; i < jugadas.Count; i++)
                    {
                        if (jugadas[i].Defensor == jugadas[0].Defensor)
                        {
                            jugadas[i].Defensor = heroes[UnityEngine.Random.Range(0, heroes.Count)];
                        }
                    }
                }

            }
            else
            {
                MandarAvatarFondo(avataresEnemigos[jugadas[0].Defensor.PosicionEscenario].gameObject);
                avataresEnemigos[jugadas[0].Defensor.PosicionEscenario].GetComponent<Animator>().Play("KO");
                rivales.Remove(jugadas[0].Defensor);
                if (rivales.Count == 0)
                {
                    estado = "victoria";
                    Debug.Log("Ganas la partida");
                    if (!modoAutomatico)
                    {
                        tapToContinue.SetActive(true);
                    }
                    return ;
                }
                else
                {
                    // Same retargeting for a fallen rival, choosing among the rivals still in the
                    // list.
                    for (int i = 1; i < jugadas.Count; i++)
                    {

                        if (jugadas[i].Defensor == jugadas[0].Defensor)
                        {
                            jugadas[i].Defensor = rivales[UnityEngine.Random.Range(0, rivales.Count)];
                        }
                    }
                }
            }
            // Drops the fallen fighter's own queued play. Each fighter has at most one play per
            // round, so the loop breaks after the first match, which also stops enumeration right
            // after the list changes.
            foreach (Jugada j in jugadas)
            {
                if (j.Atacante == jugadas[0].Defensor)
                {
                    jugadas.Remove(j);
                    break;
                }
            }

        }
        // Camera back to its default frame before the attacker walks home.
        cam.gameObject.transform.position = new Vector3(0, 1, cam.gameObject.transform.position.z);
        cam.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
        cam.fieldOfView = 60f;
        estado = "retroceder";
    }
    
    /// <summary>
    /// Runs every frame in "victoria". Manual mode waits for a mouse press and auto mode goes on at
    /// once; both branches then do the same thing. The tutorial saves its step and loads
    /// "RefugioTutorial". Other modes start their reward flow, and partidaTerminada or a state
    /// change stops it from repeating.
    /// </summary>
    void Victoria()
    {
        if (!modoAutomatico)
        {
            if (Input.GetMouseButtonDown(0))
            {
              
                tapToContinue.SetActive(false);
                if (!partidaTerminada)
                {
                    if (JugadorManager.GetInstancia().GetEsTutorial() == 1)
                    {
                        JugadorManager.GetInstancia().GuardarPasoTutorial();
                        JugadorManager.GetInstancia().GuardarPasoDialogoTutorial();
                        modeloGameSparks.LimpiarObservadores();
                        ModosManager.GetInstancia().EndFight();
                        SceneManager.LoadScene("RefugioTutorial");
                    }
                    else
                    {
                        switch (ModosManager.GetInstancia().GetModo())
                        {
                            // Fast fight: music off, rewards start, then the scene idles in
                            // "esperarSalida" until a panel button calls SalirVictoria.
                            case 1:
                                //DESACTIVAR MUSICA
                                ManagerMusica.SetActive(false);
                                partidaTerminada = true;
                                StartCoroutine(RecompensaFastFight());
                                estado = "esperarSalida";
                                break;
                            case 2:
                                // Club mode: every win raises the reward and adds this fight's
                                // experience. The last fight shows the reward panel; any other
                                // fight generates the next rivals and loads the versus scene.
                                if (ModosManager.GetInstancia().GetClubMode().EsUltimaBatalla())
                                {
                                    //DESACTIVAR MUSICA
                                    ManagerMusica.SetActive(false);
                                    partidaTerminada = true;
                                    ModosManager.GetInstancia().GetClubMode().AumentarRecompensa();
                                    ModosManager.GetInstancia().GetClubMode().SumarExp(experiencia);
                                    StartCoroutine(RecompensaClubMode());
                                    estado = "esperarSalida";

                                }
                                else
                                {
                                    // Setting partidaTerminada keeps this branch from running
                                    // again while estado stays "victoria" during the scene load.
                                    partidaTerminada = true;
                                    ModosManager.GetInstancia().GetClubMode().AumentarRecompensa();
                                    ModosManager.GetInstancia().GetClubMode().SumarExp(experiencia);
                                    ModosManager.GetInstancia().GetClubMode().SiguienteBatalla();
                                    ModosManager.GetInstancia().GetClubMode().GenerarRivales();
                                    modeloGameSparks.LimpiarObservadores();
                                    StartCoroutine(IrAPantallaVSClubMode());
                                }
                                break;
                            case 3:
                                // Survival: adds the reward and experience, moves to the next
                                // round and generates new rivals, then rebuilds the enemy side
                                // inside this same scene.
                                ModosManager.GetInstancia().GetSurvival().AumentarRecompensa();
                                ModosManager.GetInstancia().GetSurvival().SumarExp(experiencia);
                                ModosManager.GetInstancia().GetSurvival().SubirRonda();
                                ModosManager.GetInstancia().GetSurvival().GenerarRivales();
                                //Destruimos todo
                                for (int i = 2; i >= 0; i--)
                                {
                                    // Destroys the three enemy avatars, counting down from slot 2.
                                    // rivales is empty at this point because every rival was
                                    // removed as it fell.
                                    Destroy(avataresEnemigos[i]);
                                }
                                avataresEnemigos.Clear();
                                //ciclo
                                string directorioSurvival;
                                // The new rivals fill the empty list and are spawned and mirrored
                                // as in InicioBatalla, each at the home transform of its index.
                                List<LuchadorCombate> rivalesSurvival = ModosManager.GetInstancia().GetSurvival().GetRivales();
                                foreach (LuchadorCombate l in rivalesSurvival)
                                {
                                    rivales.Add(l);
                                }
                                for (int i = 0; i < rivales.Count; i++)
                                {
                                    directorioSurvival = "Fighters/" + rivales[i].NaturalezaReal + "/" + rivales[i].Id;
                                    GameObject luchadorCreado = Instantiate(Resources.Load<GameObject>(directorioSurvival));
                                    luchadorCreado.transform.position = rivalesTransforms[i].position;
                                    luchadorCreado.transform.localScale = new Vector3(-luchadorCreado.transform.localScale.x, luchadorCreado.transform.localScale.y, luchadorCreado.transform.localScale.z);
                                    avataresEnemigos.Add(luchadorCreado);
                                }
                                if (ModosManager.GetInstancia().GetModo() == 3)
                                {
                                    textoRonda.text = "Round\n" + ModosManager.GetInstancia().GetSurvival().GetRonda();
                                }
                                // Experience restarts from the new rivals' levels, because
                                // SumarExp has already added the previous amount to the run.
                                experiencia = 0;
                                foreach (LuchadorCombate l in rivales)
                                {
                                    experiencia += RivalExp(l.Nivel);
                                }
                                MostrarBarrasVidaRivales();
                                // trasVictoria makes the pending walk back of the last attacker
                                // clear the queue and start a new round; the flash object is
                                // switched on at the same time.
                                trasVictoria = true;
                                cam.gameObject.transform.position = new Vector3(0, 1, cam.gameObject.transform.position.z);
                                cam.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
                                cam.fieldOfView = 60f;
                                estado = "retroceder";
                                flash.SetActive(true);
                                break;
                            case 4:
                                //DESACTIVAR MUSICA
                                ManagerMusica.SetActive(false);
                                // Multiplayer: rewards start and partidaTerminada is set in the
                                // same frame.
                                StartCoroutine(RecompensaMultiplayer());
                                partidaTerminada = true;
                                estado = "esperarSalida";
                                break;
                        }
                    }
                }
                
            }
        }
        else
        {
            // Auto mode runs the same flow as the manual branch above, without waiting for a
            // press.
            if (!partidaTerminada)
            {
                if (JugadorManager.GetInstancia().GetEsTutorial() == 1)
                {
                    JugadorManager.GetInstancia().GuardarPasoTutorial();
                    JugadorManager.GetInstancia().GuardarPasoDialogoTutorial();
                    modeloGameSparks.LimpiarObservadores();
                    ModosManager.GetInstancia().EndFight();
                    SceneManager.LoadScene("RefugioTutorial");
                }
                else
                {
                    switch (ModosManager.GetInstancia().GetModo())
                    {
                        case 1:
                            //DESACTIVAR MUSICA
                            ManagerMusica.SetActive(false);
                            partidaTerminada = true;
                            StartCoroutine(RecompensaFastFight());
                            estado = "esperarSalida";
                            break;
                        case 2:
                            if (ModosManager.GetInstancia().GetClubMode().EsUltimaBatalla())
                            {
                                //DESACTIVAR MUSICA
                                ManagerMusica.SetActive(false);
                                partidaTerminada = true;
                                ModosManager.GetInstancia().GetClubMode().AumentarRecompensa();
                                ModosManager.GetInstancia().GetClubMode().SumarExp(experiencia);
                                StartCoroutine(RecompensaClubMode());
                                estado = "esperarSalida";

                            }
                            else
                            {
                                partidaTerminada = true;
                                ModosManager.GetInstancia().GetClubMode().AumentarRecompensa();
                                ModosManager.GetInstancia().GetClubMode().SumarExp(experiencia);
                                ModosManager.GetInstancia().GetClubMode().SiguienteBatalla();
                                ModosManager.GetInstancia().GetClubMode().GenerarRivales();
                                modeloGameSparks.LimpiarObservadores();
                                StartCoroutine(IrAPantallaVSClubMode());
                            }
                            break;
                        case 3:
                            ModosManager.GetInstancia().GetSurvival().AumentarRecompensa();
                            ModosManager.GetInstancia().GetSurvival().SumarExp(experiencia);
                            ModosManager.GetInstancia().GetSurvival().SubirRonda();
                            ModosManager.GetInstancia().GetSurvival().GenerarRivales();
                            //Destruimos todo
                            for (int i = 2; i >= 0; i--)
                            {
                                Destroy(avataresEnemigos[i]);
                            }
                            avataresEnemigos.Clear();
                            //ciclo
                            string directorioSurvival;
                            List<LuchadorCombate> rivalesSurvival = ModosManager.GetInstancia().GetSurvival().GetRivales();
                            foreach (LuchadorCombate l in rivalesSurvival)
                            {
                                rivales.Add(l);
                            }
                            for (int i = 0; i < rivales.Count; i++)
                            {
                                directorioSurvival = "Fighters/" + rivales[i].NaturalezaReal + "/" + rivales[i].Id;
                                GameObject luchadorCreado = Instantiate(Resources.Load<GameObject>(directorioSurvival));
                                luchadorCreado.transform.position = rivalesTransforms[i].position;
                                luchadorCreado.transform.localScale = new Vector3(-luchadorCreado.transform.localScale.x, luchadorCreado.transform.localScale.y, luchadorCreado.transform.localScale.z);
                                avataresEnemigos.Add(luchadorCreado);
                            }
                            if (ModosManager.GetInstancia().GetModo() == 3)
                            {
                                textoRonda.text = "Round\n" + ModosManager.GetInstancia().GetSurvival().GetRonda();
                            }
                            experiencia = 0;
                            foreach (LuchadorCombate l in rivales)
                            {
                                experiencia += RivalExp(l.Nivel);
                            }
                            MostrarBarrasVidaRivales();
                            trasVictoria = true;
                            cam.gameObject.transform.position = new Vector3(0, 1, cam.gameObject.transform.position.z);
                            cam.gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
                            cam.fieldOfView = 60f;
                            estado = "retroceder";
                            flash.SetActive(true);
                            break;
                        case 4:
                            //DESACTIVAR MUSICA
                            ManagerMusica.SetActive(false);
                            StartCoroutine(RecompensaMultiplayer());
                            partidaTerminada = true;
                            estado = "esperarSalida";
                            break;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Loads "PantallaVS" additively in the background with activation held back. Unity reports
    /// progress 0.9 when loading is done but activation is pending, so the loop waits for that
    /// value before letting the scene activate.
    /// </summary>
    IEnumerator IrAPantallaVSClubMode()
    {
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        AsyncOperation AO = SceneManager.LoadSceneAsync("PantallaVS", LoadSceneMode.Additive);
        AO.allowSceneActivation = false;
        while(AO.progress < 0.9f)
        {
            yield return null;
        }
        AO.allowSceneActivation = true;
    }
    
    /// <summary>
    /// Counterpart of Victoria for a lost fight. After a tap in manual mode, or at once in auto
    /// mode, the tutorial saves and returns to "RefugioTutorial". Other modes turn the music off
    /// and start that mode's defeat coroutine. Survival has no separate defeat screen: losing ends
    /// the run and pays out through RecompensaSurvival.
    /// </summary>
    void Derrota()
    {
        if (!modoAutomatico)
        {
            if (Input.GetMouseButtonDown(0))
            {
                tapToContinue.SetActive(false);
                if (!partidaTerminada)
                {
                    if (JugadorManager.GetInstancia().GetEsTutorial() == 1)
                    {
                        JugadorManager.GetInstancia().GuardarPasoTutorial();
                        JugadorManager.GetInstancia().GuardarPasoDialogoTutorial();
                        modeloGameSparks.LimpiarObservadores();
                        ModosManager.GetInstancia().EndFight();
                        SceneManager.LoadScene("RefugioTutorial");
                    }
                    else
                    {
                        // partidaTerminada is set before any coroutine starts, so later frames in
                        // "derrota" skip this whole block.
                        int modoGenerico = ModosManager.GetInstancia().GetModo();
                        partidaTerminada = true;

                        //DESACTIVAR MUSICA
                        ManagerMusica.SetActive(false);
                        switch (modoGenerico)
                        {
                            case 1:
                                StartCoroutine(DerrotaFastFight());
                                break;
                            case 2:
                                StartCoroutine(DerrotaClubMode());
                                break;
                            case 3:
                                StartCoroutine(RecompensaSurvival());
                                break;
                            case 4:
                                StartCoroutine(DerrotaMultiplayer());
                                break;
                        }

                    }
                }

            }
        } else
        {
            // Auto mode: same flow as above, without the tap.
            if (!partidaTerminada)
            {
                if (JugadorManager.GetInstancia().GetEsTutorial() == 1)
                {
                    JugadorManager.GetInstancia().GuardarPasoTutorial();
                    JugadorManager.GetInstancia().GuardarPasoDialogoTutorial();
                    modeloGameSparks.LimpiarObservadores();
                    ModosManager.GetInstancia().EndFight();
                    SceneManager.LoadScene("RefugioTutorial");
                }
                else
                {
                    int modoGenerico = ModosManager.GetInstancia().GetModo();
                    partidaTerminada = true;

                    //DESACTIVAR MUSICA
                    ManagerMusica.SetActive(false);
                    switch (modoGenerico)
                    {
                        case 1:
                            StartCoroutine(DerrotaFastFight());
                            break;
                        case 2:
                            StartCoroutine(DerrotaClubMode());
                            break;
                        case 3:
                            StartCoroutine(RecompensaSurvival());
                            break;
                        case 4:
                            StartCoroutine(DerrotaMultiplayer());
                            break;
                    }
                }
            }
        }
    }

    //Derrotas
    IEnumerator DerrotaFastFight()
    {
        // Sends the fast-fight fighter to the infirmary through RefugioManager while the observers
        // show loading, then opens the failure panel and idles in "esperarSalida".
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return StartCoroutine(RefugioManager.GetInstancia().PonerLuchadorEnfermeria(3, ModosManager.GetInstancia().GetIdLuchador(0), this));
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        panelFracaso.SetActive(true);
        estado = "esperarSalida";
    }

    /// <summary>
    /// Same as the fast-fight defeat, but for the three club members, one server call after another
    /// in ModosManager order 0, 1, 2.
    /// </summary>
    IEnumerator DerrotaClubMode()
    {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return StartCoroutine(RefugioManager.GetInstancia().PonerLuchadorEnfermeria(3, ModosManager.GetInstancia().GetIdLuchador(0), this));
        yield return StartCoroutine(RefugioManager.GetInstancia().PonerLuchadorEnfermeria(3, ModosManager.GetInstancia().GetIdLuchador(1), this));
        yield return StartCoroutine(RefugioManager.GetInstancia().PonerLuchadorEnfermeria(3, ModosManager.GetInstancia().GetIdLuchador(2), this));
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        panelFracaso.SetActive(true);
        estado = "esperarSalida";
    }

    /// <summary>
    /// Non-league multiplayer defeat. It shows the league badge, a points bar from 0 to the
    /// ascension threshold, and the series games. Once no game is left unplayed, the series ends in
    /// a descent or a stay, with the payout panel from DarCajaTrasAscenderMantenerDescender and a
    /// reset of the games. A league fight only shows the failure panel.
    /// </summary>
    IEnumerator DerrotaMultiplayer()
    {
        if (!ModosManager.GetInstancia().GetMultiplayer().GetEsMultiplayerLiga())
        {
            int puntosJugador = JugadorManager.GetInstancia().GetPuntos();
            //asignar datos
            LigaDerrotaMultiplayer.sprite = Resources.Load<Sprite>(PathLiga + JugadorManager.GetInstancia().GetLiga().ToString());
            //primer slider
            sliderDerrotaMultiplayer.minValue = 0;
            sliderDerrotaMultiplayer.maxValue = JugadorManager.GetInstancia().GetPuntosAscensoLiga();
            sliderDerrotaMultiplayer.value = puntosJugador;
            modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
            //marcamos las partidas hechas
            int[] partidas = JugadorManager.GetInstancia().GetPartidas();
            for (int i = 0; i < PartidasDerrotaMultiplayer.Length; i++)
            {
                // Each game slot shows the child named after that game's stored result value; this
                // expects GetPartidas to hold at least as many entries as there are slots.
                PartidasDerrotaMultiplayer[i].transform.Find(partidas[i].ToString()).gameObject.SetActive(true);
            }
            //Flecha
            PartidasDerrotaMultiplayer[ModosManager.GetInstancia().GetMultiplayer().PartidaActualMultiplayer].transform.Find("Flecha").gameObject.SetActive(true);

            // The series counts as finished when no game is still marked SinJugar.
            bool todasPartidasHechas = true;
            for (int i = 0; i < partidas.Length; i++)
            {
                if (partidas[i] == (int)TipoMensajeSpectator.SinJugar)
                {
                    todasPartidasHechas = false;
                    break;
                }
            }
            if (todasPartidasHechas)
            {
                if (ModosManager.GetInstancia().GetMultiplayer().ComprobarDescenso(puntosJugador))
                {
                    //SE DESCIENDE
                    //cambiamos bool
                    cambioDeLiga = true;
                    // cambio must be set before DarCajaTrasAscenderMantenerDescender runs, because
                    // it picks the payout from it. The league is lowered last, so the payout uses
                    // the league the series was played in.
                    cambio = 2;
                    PanelRecompensaCajaMultiplayer.transform.Find("FondoDerrota").gameObject.SetActive(true);
                    yield return StartCoroutine(DarCajaTrasAscenderMantenerDescender());
                    yield return StartCoroutine(JugadorManager.GetInstancia().ReiniciarPartidas(this));
                    yield return StartCoroutine(JugadorManager.GetInstancia().DescenderLiga(this));
                }
                else
                {
                    //SE MANTIENE
                    //cambiamos bool
                    cambioDeLiga = true;
                    cambio = 0;
                    PanelRecompensaCajaMultiplayer.transform.Find("FondoDerrota").gameObject.SetActive(true);
                    yield return StartCoroutine(DarCajaTrasAscenderMantenerDescender());
                    yield return StartCoroutine(JugadorManager.GetInstancia().ReiniciarPartidas(this));
                }
            }
            else
            {
                // Series still open: MostrarCambioLigaDerrotaMultiplayer will leave the scene
                // directly.
                cambioDeLiga = false;
            }
            modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
            PanelDerrotaMultiplayer.SetActive(true);
        }
        else
        {
            panelFracaso.SetActive(true);
        }
        estado = "esperarSalida";
        yield return null;
    }

    /// <summary>
    /// Button on the multiplayer defeat panel. After a finished series it switches to the league
    /// change panel showing the stay (cambio 0) or the descent (cambio 2); otherwise it leaves for
    /// "Refugio".
    /// </summary>
    public void MostrarCambioLigaDerrotaMultiplayer()
    {
        if (cambioDeLiga)
        {
            PanelDerrotaMultiplayer.SetActive(false);
            CambioLigaMultiplayerDerrota.SetActive(true);
            switch (cambio)
            {
                case 0:
                    MantenerseMultiplayerDerrota.SetActive(true);
                    break;
                case 2:
                    DescensoMultiplayerDerrota.SetActive(true);
                    break;
            }
        }
        else
        {
            modeloGameSparks.LimpiarObservadores();
            ModosManager.GetInstancia().EndFight();
            SceneManager.LoadScene("Refugio");
        }
    }

    /// <summary>
    /// Exit from the failure panel. Observers are cleared and the fight closed in ModosManager
    /// before "Refugio" loads, the same order every exit in this class uses.
    /// </summary>
    public void SalidaFracaso()
    {
        modeloGameSparks.LimpiarObservadores();
        ModosManager.GetInstancia().EndFight();
        SceneManager.LoadScene("Refugio");
    }

    //Victorias
    public void SalirVictoria()
    {
        // Victory panel button, by mode. Fast fight leaves. Club mode opens a reward card.
        // Survival opens the box panel if a box was given. Non-league multiplayer shows the league
        // change panel first, then the box panel, and otherwise leaves.
        switch (ModosManager.GetInstancia().GetModo())
        {
            case 1:
                modeloGameSparks.LimpiarObservadores();
                ModosManager.GetInstancia().EndFight();
                SceneManager.LoadScene("Refugio");
                break;
            case 2:
                textoCantidadDinero.text = "" + ModosManager.GetInstancia().GetClubMode().GetRecompensaNivel();
                // ObjetoMovimiento picks the card type. 0 loads the item whose id ObjetoRecompensa
                // returns; 1 builds a move whose first argument is random from 1 to 4, since
                // Random.Range with ints excludes its upper bound. SalirClubMode later stores
                // whichever one was chosen.
                switch (ModosManager.GetInstancia().GetClubMode().ObjetoMovimiento())
                {
                    case 0:
                        objetoRecompensa = LuchadoresManager.GetInstancia().GetObjeto(ModosManager.GetInstancia().GetClubMode().ObjetoRecompensa());
                        esObjetoRecompensa = true;
                        textoNombreObjeto.text = objetoRecompensa.GetNombre();
                        textoNivelObjeto.text = "" + objetoRecompensa.GetNivel();
                        spriteObjeto.sprite = Resources.Load<Sprite>("Equipamiento/" + objetoRecompensa.GetIdJson());
                        tarjetaObjeto.SetActive(true);
                        break;
                    case 1:
                        movimientoRecompensa = new Movimiento(UnityEngine.Random.Range(1, 5), ModosManager.GetInstancia().GetClubMode().MovimientoRecompensa());
                        esObjetoRecompensa = false;
                        textoNombreMovimiento.text = movimientoRecompensa.GetNombre();
                        textoNivelMovimiento.text = "" + movimientoRecompensa.GetNivel();
                        // Only the three known move types get a label; any other type leaves the
                        // text unchanged.
                        switch (movimientoRecompensa.GetTipo())
                        {
                            case (int)TipoMovimiento.Fisico:
                                textoTipoMovimiento.text = "Physical";
                                break;
                            case (int)TipoMovimiento.Tecnica:
                                textoTipoMovimiento.text = "Technique";
                                break;
                            case (int)TipoMovimiento.Mixto:
                                textoTipoMovimiento.text = "Mixed";
                                break;
                        }
                        textoPoderMovimiento.text = "Power " + movimientoRecompensa.GetPoder();
                        // The card's nature icon uses the right-hand icon set.
                        imagenNaturalezaMovimiento.sprite = MostrarNaturaleza(movimientoRecompensa.GetNaturaleza(), false);
                        tarjetaMovimiento.SetActive(true);
                        break;
                }
                panelRecompensasClubMode.SetActive(true);
                break;
            case 3:
                if (darCajaRecompensa)
                {
                    PanelRecompensaCajaSurvival.SetActive(true);
                } else
                {
                    modeloGameSparks.LimpiarObservadores();
                    ModosManager.GetInstancia().EndFight();
                    SceneManager.LoadScene("Refugio");
                }
                break;
            // cambioDeLiga is checked before darCajaRecompensa because
            // DarCajaTrasAscenderMantenerDescender always sets the latter. Without it, every
            // finished series would skip the change panel.
            case 4:
                if (!ModosManager.GetInstancia().GetMultiplayer().GetEsMultiplayerLiga())
                {
                    if (cambioDeLiga)
                    {
                        panelVictoriaMultiplayer.SetActive(false);
                        CambioLigaMultiplayerVictoria.SetActive(true);
                        switch (cambio)
                        {
                            case 0:
                                MantenerseMultiplayerVictoria.SetActive(true);
                                break;
                            case 1:
                                AscensoMultiplayerVictoria.SetActive(true);
                                break;
                            case 2:
                                DescensoMultiplayerVictoria.SetActive(true);
                                break;
                        }
                    }
                    else if (darCajaRecompensa)
                    {
                        PanelRecompensaCajaMultiplayer.SetActive(true);
                    }
                    else
                    {
                        modeloGameSparks.LimpiarObservadores();
                        ModosManager.GetInstancia().EndFight();
                        SceneManager.LoadScene("Refugio");
                    }
                } else
                {
                    modeloGameSparks.LimpiarObservadores();
                    ModosManager.GetInstancia().EndFight();
                    SceneManager.LoadScene("Refugio");
                }
                break;
        }
    }

    /// <summary>
    /// Multiplayer exit: opens the box panel when a reward was prepared, otherwise leaves for
    /// "Refugio".
    /// </summary>
    public void SalirMultiplayer()
    {
        if (darCajaRecompensa)
        {
            PanelRecompensaCajaMultiplayer.SetActive(true);
        }
        else
        {
            modeloGameSparks.LimpiarObservadores();
            ModosManager.GetInstancia().EndFight();
            SceneManager.LoadScene("Refugio");
        }
    }

    /// <summary>
    /// Plain exit to "Refugio" for panels that have nothing left to show.
    /// </summary>
    public void SalirCombate()
    {
        modeloGameSparks.LimpiarObservadores();
        ModosManager.GetInstancia().EndFight();
        SceneManager.LoadScene("Refugio");
    }

    #endregion

    #region Metodos Premios
    /// <summary>
    /// Fills the three move buttons for heroes[luchadorActual]: name, power, a background by the
    /// move's nature, and clickable only when MovimientoListo says the move is ready. Red dots show
    /// the move's cooldown length (0, 1 or 2) and green dots how many of those the fighter
    /// currently has from GetEnfriamiento. For example, a cooldown of 2 with a count of 1 lights
    /// both red dots and the first green one; other values leave the dots as they were.
    /// </summary>
    void MostrarBotones()
    {
        // Turn arrow over the hero's slot; InputObjetivo hides it again.
        flechas[heroes[luchadorActual].PosicionEscenario].SetActive(true);
        textoBoton1.text = heroes[luchadorActual].Movimientos[0].GetNombre();
        poderBoton1.text = "" + heroes[luchadorActual].Movimientos[0].GetPoder();
        boton1.GetComponent<Image>().sprite = ColorBotonNaturaleza(heroes[luchadorActual].Movimientos[0].GetNaturaleza(), false);
        if (heroes[luchadorActual].MovimientoListo(0))
        {
            boton1.GetComponent<Button>().interactable = true;
        }
        else
        {
            boton1.GetComponent<Button>().interactable = false;
        }
        switch (heroes[luchadorActual].Movimientos[0].GetEnfriamiento())
        { 
            case 0:
                listaPuntosRojos[0].SetActive(false);
                listaPuntosVerdes[0].SetActive(false);
                listaPuntosVerdes[1].SetActive(false);
                listaPuntosRojos[1].SetActive(false);
                break;
            case 1:
                listaPuntosRojos[0].SetActive(true);
                listaPuntosRojos[1].SetActive(false);
                switch (heroes[luchadorActual].GetEnfriamiento(0))
                {
                    case 0:
                        listaPuntosVerdes[0].SetActive(false);
                        listaPuntosVerdes[1].SetActive(false);
                        break;
                    case 1:
                        listaPuntosVerdes[0].SetActive(true);
                        listaPuntosVerdes[1].SetActive(false);
                        break;
                }
                break;
            case 2:
                listaPuntosRojos[0].SetActive(true);
                listaPuntosRojos[1].SetActive(true);
                switch (heroes[luchadorActual].GetEnfriamiento(0))
                {
                    case 0:
                        listaPuntosVerdes[0].SetActive(false);
                        listaPuntosVerdes[1].SetActive(false);
                        break;
                    case 1:
                        listaPuntosVerdes[0].SetActive(true);
                        listaPuntosVerdes[1].SetActive(false);
                        break;
                    case 2:
                        listaPuntosVerdes[0].SetActive(true);
                        listaPuntosVerdes[1].SetActive(true);
                        break;
                }
                break;
        }
        textoBoton2.text = heroes[luchadorActual].Movimientos[1].GetNombre();
        poderBoton2.text = "" + heroes[luchadorActual].Movimientos[1].GetPoder();
        // The middle button uses the centre sprite set.
        boton2.GetComponent<Image>().sprite = ColorBotonNaturaleza(heroes[luchadorActual].Movimientos[1].GetNaturaleza(), true);
        if (heroes[luchadorActual].MovimientoListo(1))
        {
            boton2.GetComponent<Button>().interactable = true;
        }
        else
        {
            boton2.GetComponent<Button>().interactable = false;
        }
        switch (heroes[luchadorActual].Movimientos[1].GetEnfriamiento())
        {
            case 0:
                listaPuntosRojos[2].SetActive(false);
                listaPuntosVerdes[2].SetActive(false);
                listaPuntosVerdes[3].SetActive(false);
                listaPuntosRojos[3].SetActive(false);
                break;
            case 1:
                listaPuntosRojos[2].SetActive(true);
                listaPuntosRojos[3].SetActive(false);
                switch (heroes[luchadorActual].GetEnfriamiento(1))
                {
                    case 0:
                        listaPuntosVerdes[2].SetActive(false);
                        listaPuntosVerdes[3].SetActive(false);
                        break;
                    case 1:
                        listaPuntosVerdes[2].SetActive(true);
                        listaPuntosVerdes[3].SetActive(false);
                        break;
                }
                break;
            case 2:
                listaPuntosRojos[2].SetActive(true);
                listaPuntosRojos[3].SetActive(true);
                switch (heroes[luchadorActual].GetEnfriamiento(1))
                {
                    case 0:
                        listaPuntosVerdes[2].SetActive(false);
                        listaPuntosVerdes[3].SetActive(false);
                        break;
                    case 1:
                        listaPuntosVerdes[2].SetActive(true);
                        listaPuntosVerdes[3].SetActive(false);
                        break;
                    case 2:
                        listaPuntosVerdes[2].SetActive(true);
                        listaPuntosVerdes[3].SetActive(true);
                        break;
                }
                break;
        }
        textoBoton3.text = heroes[luchadorActual].Movimientos[2].GetNombre();
        poderBoton3.text = "" + heroes[luchadorActual].Movimientos[2].GetPoder();
        boton3.GetComponent<Image>().sprite = ColorBotonNaturaleza(heroes[luchadorActual].Movimientos[2].GetNaturaleza(), false);
        if (heroes[luchadorActual].MovimientoListo(2))
        {
            boton3.GetComponent<Button>().interactable = true;
        }
        else
        {
            boton3.GetComponent<Button>().interactable = false;
        }
        switch (heroes[luchadorActual].Movimientos[2].GetEnfriamiento())
        {
            case 0:
                listaPuntosRojos[4].SetActive(false);
                listaPuntosVerdes[4].SetActive(false);
                listaPuntosVerdes[5].SetActive(false);
                listaPuntosRojos[5].SetActive(false);
                break;
            case 1:
                listaPuntosRojos[4].SetActive(true);
                listaPuntosRojos[5].SetActive(false);
                switch (heroes[luchadorActual].GetEnfriamiento(2))
                {
                    case 0:
                        listaPuntosVerdes[4].SetActive(false);
                        listaPuntosVerdes[5].SetActive(false);
                        break;
                    case 1:
                        listaPuntosVerdes[4].SetActive(true);
                        listaPuntosVerdes[5].SetActive(false);
                        break;
                }
                break;
            case 2:
                listaPuntosRojos[4].SetActive(true);
                listaPuntosRojos[5].SetActive(true);
                switch (heroes[luchadorActual].GetEnfriamiento(2))
                {
                    case 0:
                        listaPuntosVerdes[4].SetActive(false);
                        listaPuntosVerdes[5].SetActive(false);
                        break;
                    case 1:
                        listaPuntosVerdes[4].SetActive(true);
                        listaPuntosVerdes[5].SetActive(false);
                        break;
                    case 2:
                        listaPuntosVerdes[4].SetActive(true);
                        listaPuntosVerdes[5].SetActive(true);
                        break;
                }
                break;
        }
        // The HUD is shown last, after all three buttons are filled.
        hudBotones.SetActive(true);
    }
    
    /// <summary>
    /// Sets each living fighter's slider maximum and value to its current Hp, so bars start full,
    /// and places its nature icon next to it. Slots with no fighter stay hidden.
    /// </summary>
    void MostrarBarrasVida()
    {
        foreach (LuchadorCombate l in heroes)
        {
            barrasVidaHeroes[l.PosicionEscenario].maxValue = l.Hp;
            barrasVidaHeroes[l.PosicionEscenario].value = l.Hp;
            naturalezaHeroes[l.PosicionEscenario].sprite = MostrarNaturaleza(l.Naturaleza, true);
            barrasVidaHeroes[l.PosicionEscenario].gameObject.SetActive(true);
        }
        foreach (LuchadorCombate l in rivales)
        {
            barrasVidaEnemigos[l.PosicionEscenario].maxValue = l.Hp;
            barrasVidaEnemigos[l.PosicionEscenario].value = l.Hp;
            naturalezaEnemigos[l.PosicionEscenario].sprite = MostrarNaturaleza(l.Naturaleza, false);
            barrasVidaEnemigos[l.PosicionEscenario].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Survival version for freshly spawned rivals; it also tells the bar's TextoVida component
    /// about the new maximum.
    /// </summary>
    void MostrarBarrasVidaRivales()
    {
        foreach (LuchadorCombate l in rivales)
        {
            barrasVidaEnemigos[l.PosicionEscenario].maxValue = l.Hp;
            barrasVidaEnemigos[l.PosicionEscenario].value = l.Hp;
            naturalezaEnemigos[l.PosicionEscenario].sprite = MostrarNaturaleza(l.Naturaleza, false);
            barrasVidaEnemigos[l.PosicionEscenario].gameObject.SetActive(true);
            barrasVidaEnemigos[l.PosicionEscenario].gameObject.GetComponent<TextoVida>().ActualizarVidaMax();
        }
    }

    void EsconderBotones()
    {
        hudBotones.SetActive(false);
    }

    /// <summary>
    /// Target picking: the overlay dims the scene while the rival health canvas and the rival
    /// avatars move to the "Seleccionable" layer above it. Only the slots of living rivals get a
    /// button.
    /// </summary>
    void MostrarRivales()
    {   
        botonCancelar.SetActive(true);
        opacidad.SetActive(true);
        canvasVidasMalas.sortingLayerName = "Seleccionable";
        foreach (LuchadorCombate l in rivales)
        {
            botonesRival[l.PosicionEscenario].SetActive(true);
            MandarAvatarSeleccionable(avataresEnemigos[l.PosicionEscenario]);
        }
    }

    /// <summary>
    /// Undoes MostrarRivales, returning the rival bars to "Vidas" and the avatars to "Fighter".
    /// </summary>
    void EsconderRivales()
    {
        botonCancelar.SetActive(false);
        opacidad.SetActive(false);
        canvasVidasMalas.sortingLayerName = "Vidas";
        foreach (LuchadorCombate l in rivales)
        {
            botonesRival[l.PosicionEscenario].SetActive(false);
            MandarAvatarMedio(avataresEnemigos[l.PosicionEscenario]);
        }
    }
    
    /// <summary>
    /// Hace todos los calculos para obtener el daño de 
    /// un movimiento
    /// </summary>
    /// <param name="jugada"></param>
    /// <returns></returns>
    float CalcularDaño(Jugada jugada)
    {
        // The attack stat depends on the move type: physical uses Ataque, technique uses Tecnica,
        // mixed uses half of each added together, and any other type uses Ataque. Each is turned
        // into an int through its string form.
        int ataqueBuscado;
        switch (jugada.Movimiento.GetTipo())
        {
            case (int)TipoMovimiento.Fisico:
                ataqueBuscado = Int32.Parse(jugada.Atacante.Ataque.ToString());
                break;
            case (int)TipoMovimiento.Tecnica:
                ataqueBuscado = Int32.Parse(jugada.Atacante.Tecnica.ToString());
                break;
            case (int)TipoMovimiento.Mixto:
                ataqueBuscado = Int32.Parse((jugada.Atacante.Ataque / 2 + jugada.Atacante.Tecnica / 2).ToString());
                break;
            default:
                ataqueBuscado = Int32.Parse(jugada.Atacante.Ataque.ToString());
                break;
        }
        // Damage is (0.2 × level + 1) × power × attack ÷ (2 × defence) × type bonus × a random
        // factor from 0.9 to 1.1. For example, level 5, power 40, attack 30, defence 20 with
        // advantage: 2 × 40 × 30 ÷ 40 = 60, times 1.5 = 90, then 81 to 99 after the random factor.
        // The leading float term makes the whole product a float.
        return ((0.2f * jugada.Atacante.Nivel + 1.0f) * jugada.Movimiento.GetPoder() 
            * ataqueBuscado / (jugada.Defensor.Defensa * 2) * BonificadorVentaja(jugada.Defensor.Naturaleza, jugada.Movimiento.GetNaturaleza()) * //opcional
            UnityEngine.Random.Range(0.9f, 1.1f));//random
    }

    /// <summary>
    /// Calcula el bonificador que aplica sobre el daño
    /// si se tiene ventaja elemental.
    /// </summary>
    /// <param name="tipoRival">Naturaleza del que va a recibir el ataque</param>
    /// <param name="miNaturaleza">Naturaleza utilizada por el que ataca</param>
    /// <returns></returns>
    float BonificadorVentaja(int tipoRival, int miNaturaleza)
    {
        // Elemental cycle by defender nature: Azul takes 1.5 from Amarillo moves, Rojo from Azul,
        // Verde from Rojo and Amarillo from Verde. Gris and any unlisted nature always take 1.0.
        // No value is below 1, so a disadvantage just means no bonus.
        switch (tipoRival)
        {
            case (int)Naturaleza.Gris:
                return 1.0f;
            case (int)Naturaleza.Azul:
                if (miNaturaleza == (int)Naturaleza.Amarillo)
                {
                    return 1.5f;
                }
                return 1.0f;
            case (int)Naturaleza.Rojo:
                if (miNaturaleza == (int)Naturaleza.Azul)
                {
                    return 1.5f;
                }
                return 1.0f;
            case (int)Naturaleza.Verde:
                if (miNaturaleza == (int)Naturaleza.Rojo)
                {
                    return 1.5f;
                }
                return 1.0f;
            case (int)Naturaleza.Amarillo:
                if (miNaturaleza == (int)Naturaleza.Verde)
                {
                    return 1.5f;
                }
                return 1.0f;
            default:
                return 1.0f;
        }
    }
    
    /// <summary>
    /// Experience for one defeated rival by level. Random.Range with ints excludes its upper bound,
    /// so level 1 gives 7 to 15 and level 10 gives 850 to 874. Levels outside 1 to 10 give 0.
    /// </summary>
    int RivalExp(int level)
    {
        switch (level)
        {
            case 1:
                return UnityEngine.Random.Range(7, 16);
            case 2:
                return UnityEngine.Random.Range(25, 34);
            case 3:
                return UnityEngine.Random.Range(60, 80);
            case 4:
                return UnityEngine.Random.Range(125, 150);
            case 5:
                return UnityEngine.Random.Range(180, 210);
            case 6:
                return UnityEngine.Random.Range(280, 300);
            case 7:
                return UnityEngine.Random.Range(390, 410);
            case 8:
                return UnityEngine.Random.Range(525, 535);
            case 9:
                return UnityEngine.Random.Range(680, 700);
            case 10:
                return UnityEngine.Random.Range(850, 875);
            default:
                return 0;
        }
    }
    
    /// <summary>
    /// Nature icon for a health bar: natures 0 to 4 map to the same index of the left (hero) or
    /// right (rival) set, and anything else falls back to index 0.
    /// </summary>
    Sprite MostrarNaturaleza(int naturaleza, bool izquierda)
    {
        if (izquierda)
        {
            switch (naturaleza)
            {
                case 0:
                    return iconosIzquierda[0];
                case 1:
                    return iconosIzquierda[1];
                case 2:
                    return iconosIzquierda[2];
                case 3:
                    return iconosIzquierda[3];
                case 4:
                    return iconosIzquierda[4];
                default:
                    return iconosIzquierda[0];
            }
        }
        else
        {
            switch (naturaleza)
            {
                case 0:
                    return iconosDerecha[0];
                case 1:
                    return iconosDerecha[1];
                case 2:
                    return iconosDerecha[2];
                case 3:
                    return iconosDerecha[3];
                case 4:
                    return iconosDerecha[4];
                default:
                    return iconosDerecha[0];
            }
        }
    }

    /// <summary>
    /// Move button background by nature, with the same 0 to 4 mapping and the same fallback to
    /// index 0.
    /// </summary>
    Sprite ColorBotonNaturaleza(int naturaleza, bool centro)
    {
        if (centro)
        {
            switch (naturaleza)
            {
                case 0:
                    return botonesCentro[0];
                case 1:
                    return botonesCentro[1];
                case 2:
                    return botonesCentro[2];
                case 3:
                    return botonesCentro[3];
                case 4:
                    return botonesCentro[4];
                default:
                    return botonesCentro[0];
            }

        }
        else
        {
            switch (naturaleza)
            {
                case 0:
                    return botonesLaterales[0];
                case 1:
                    return botonesLaterales[1];
                case 2:
                    return botonesLaterales[2];
                case 3:
                    return botonesLaterales[3];
                case 4:
                    return botonesLaterales[4];
                default:
                    return botonesLaterales[0];
            }
        }
    }
    
    /// <summary>
    /// Spawns each fighter prefab from the Resources path "Fighters/", then NaturalezaReal, then
    /// Id, at the home transform of its list index. Rivals are mirrored by negating scale x so they
    /// face the heroes. Index i must equal that fighter's PosicionEscenario, because every later
    /// lookup goes by slot. The header shows the player's avatar, name and level.
    /// </summary>
    void InicioBatalla()
    {
        Debug.Log("heroes " + heroes.Count);
        Debug.Log("rivales " + rivales.Count);
        string directorio;
        for (int i = 0; i<heroes.Count; i++)
        {
            directorio = "Fighters/" + heroes[i].NaturalezaReal + "/" + heroes[i].Id;
            avataresHeroes.Add(Instantiate(Resources.Load<GameObject>(directorio)));
            avataresHeroes[i].transform.position = heroesTransforms[i].position;
        }
        for (int i = 0; i < rivales.Count; i++)
        {
            directorio = "Fighters/" + rivales[i].NaturalezaReal + "/" + rivales[i].Id;
            avataresEnemigos.Add(Instantiate(Resources.Load<GameObject>(directorio)));
            avataresEnemigos[i].transform.position = rivalesTransforms[i].position;
            avataresEnemigos[i].transform.localScale = new Vector3(-avataresEnemigos[i].transform.localScale.x, avataresEnemigos[i].transform.localScale.y, avataresEnemigos[i].transform.localScale.z);
        }

        // Multiplayer also fills the rival header from the opponent's avatar, name and level and
        // shows it; other modes hide that bar.
        if(ModosManager.GetInstancia().GetModo() == 4)
        {
            string avatarDirectorio;
            //parte jugador
            avatarDirectorio = "Avatars/" + JugadorManager.GetInstancia().GetAvatar();
            avatarJugador.sprite = Resources.Load<Sprite>(avatarDirectorio);
            nombreJugador.text = JugadorManager.GetInstancia().GetNombre();
            nivelJugador.text = ""+JugadorManager.GetInstancia().GetNivelRefugio();
            //parte rival
            avatarDirectorio = "Avatars/" + ModosManager.GetInstancia().GetMultiplayer().Avatar;
            avatarRival.sprite = Resources.Load<Sprite>(avatarDirectorio);
            nombreRival.text = ModosManager.GetInstancia().GetMultiplayer().Nombre;
            nivelRival.text = ""+ModosManager.GetInstancia().GetMultiplayer().Nivel;
            
            barraRival.SetActive(true);
        } else
        {
            barraRival.SetActive(false);
            string avatarDirectorio;
            //parte jugador
            avatarDirectorio = "Avatars/" + JugadorManager.GetInstancia().GetAvatar();
            avatarJugador.sprite = Resources.Load<Sprite>(avatarDirectorio);
            nombreJugador.text = JugadorManager.GetInstancia().GetNombre();
            nivelJugador.text = "" + JugadorManager.GetInstancia().GetNivelRefugio();
        }
    }

    //Co-Rutinas
    IEnumerator EsperarCambiar(string siguienteEstado, float tiempo)
    {
        // Parks the state machine in "transicion", which Update ignores, then resumes at
        // siguienteEstado after tiempo seconds.
        estado = "transicion";
        yield return new WaitForSeconds(tiempo);
        estado = siguienteEstado;
    }

    /// <summary>
    /// Moves an avatar at 20 units per second until its x equals the target's x. MoveTowards lands
    /// exactly on the target, so the loop ends. Going through Vector2 drops z, so the avatar ends
    /// at z 0. Arriving forward hands over to "atacar". Arriving home idles the avatar and then
    /// plays the next move, ends the round, or after a survival win starts a new one.
    /// </summary>
    IEnumerator AnimacionAvanzar(Transform avatar, Transform posicion, bool avanza)
    {   //Mover
        while (avatar.position.x != posicion.position.x)
        {
            //CORRUTINA MOVIENDO HASTA LA POSICION
            avatar.position = Vector2.MoveTowards(avatar.position, posicion.position, 20 * Time.deltaTime);
            yield return null;
        }
        if (avanza)
        {
            estado = "atacar";
        } else
        {
            if (!trasVictoria)
            {
                MandarAvatarMedio(avatar.gameObject);
                avatar.gameObject.GetComponent<Animator>().Play("Idle");
                // Play 0 is done. With none left the round ends: every living fighter's cooldowns
                // advance, the first hero's buttons come back in manual mode (luchadorActual is
                // already 0), and choosing starts again.
                jugadas.Remove(jugadas[0]);
                if (jugadas.Count == 0)
                {
                    foreach (LuchadorCombate l in heroes)
                    {
                        l.SubirEnfriamientos();
                    }
                    foreach (LuchadorCombate l in rivales)
                    {
                        l.SubirEnfriamientos();
                    }
                    if (!modoAutomatico)
                    {
                        MostrarBotones();
                    }
                    estado = "elegirMovimiento";
                }
                else
                {
                    estado = "avanzar";
                }
            } else
            {
                // After a survival win the queue is cleared, since its remaining plays belong to
                // the old rivals. Only heroes advance cooldowns, because the rivals are new.
                trasVictoria = false;
                MandarAvatarMedio(avatar.gameObject);
                avatar.gameObject.GetComponent<Animator>().Play("Idle");
                jugadas.Clear();
                foreach (LuchadorCombate l in heroes)
                {
                    l.SubirEnfriamientos();
                }
                if (!modoAutomatico)
                {
                    MostrarBotones();
                }
                estado = "elegirMovimiento";
            }
        }

    }

    /// <summary>
    /// Plays the move's animation on the attacker and its effect and sound at the defender, looked
    /// up in ManagerEfectos by the move's animation id. The effect's x scale is -1 when a rival
    /// attacks, so it faces the heroes. The defender plays "Damage" at the same moment.
    /// </summary>
    void RealizarAnimacionAtaque(bool enemigo, int posAtaque, int posDefensa, int anim)
    {
        if (enemigo)
        {
            avataresEnemigos[posAtaque].GetComponent<Animator>().Play(managerEfectos.ConseguirAnimacion(anim));
            efecto.transform.position = avataresHeroes[posDefensa].transform.position;
            efecto.transform.localScale = new Vector2(-1, efecto.transform.localScale.y);
            efecto.GetComponent<Animator>().Play(managerEfectos.ConseguirEfecto(anim));
            efecto.GetComponent<AudioSource>().PlayOneShot(managerEfectos.ConseguirSonido(anim));
            avataresHeroes[posDefensa].GetComponent<Animator>().Play("Damage");
        } else
        {
            avataresHeroes[posAtaque].GetComponent<Animator>().Play(managerEfectos.ConseguirAnimacion(anim));
            efecto.transform.position = avataresEnemigos[posDefensa].transform.position;
            efecto.transform.localScale = new Vector2(1, efecto.transform.localScale.y);
            efecto.GetComponent<Animator>().Play(managerEfectos.ConseguirEfecto(anim));
            efecto.GetComponent<AudioSource>().PlayOneShot(managerEfectos.ConseguirSonido(anim));
            avataresEnemigos[posDefensa].GetComponent<Animator>().Play("Damage");
        }
    }

    /// <summary>
    /// Sorting-layer helpers move every Anima2D SpriteMeshInstance of an avatar to one layer; this
    /// one uses "Muerto" for fallen fighters.
    /// </summary>
    void MandarAvatarFondo(GameObject avatar)
    {
        SpriteMeshInstance[] spriteMesh = avatar.GetComponentsInChildren<SpriteMeshInstance>();
        foreach(SpriteMeshInstance sMesh in spriteMesh)
        {
            sMesh.sortingLayerName = "Muerto";
        }
    }

    /// <summary>
    /// Puts the attacker on "Ataca" while it moves and strikes.
    /// </summary>
    void MandarAvatarDelante(GameObject avatar)
    {
        SpriteMeshInstance[] spriteMesh = avatar.GetComponentsInChildren<SpriteMeshInstance>();
        foreach (SpriteMeshInstance sMesh in spriteMesh)
        {
            sMesh.sortingLayerName = "Ataca";
        }
    }

    /// <summary>
    /// Normal layer "Fighter", restored after an attack and after target picking.
    /// </summary>
    void MandarAvatarMedio(GameObject avatar)
    {
        SpriteMeshInstance[] spriteMesh = avatar.GetComponentsInChildren<SpriteMeshInstance>();
        foreach (SpriteMeshInstance sMesh in spriteMesh)
        {
            sMesh.sortingLayerName = "Fighter";
        }
    }

    /// <summary>
    /// Layer above the target-picking overlay, so rivals stay bright while the scene is dimmed.
    /// </summary>
    void MandarAvatarSeleccionable(GameObject avatar)
    {
        SpriteMeshInstance[] spriteMesh = avatar.GetComponentsInChildren<SpriteMeshInstance>();
        foreach (SpriteMeshInstance sMesh in spriteMesh)
        {
            sMesh.sortingLayerName = "Seleccionable";
        }
    }
    #endregion

    #region RecompensaModos
    //FAST FIGHT
    IEnumerator RecompensaFastFight()
    {
        //IDs
        Luchador fighteOne = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(0));
        // Fast-fight victory: the money reward plus the operations rooms bonus is added through
        // MonedaManager, while the panel shows the base amount and the bonus separately.
        textoCabecera.text = "VICTORY";
        dinero = ModosManager.GetInstancia().GetFastFight().Recompensa();
        int bonusDinero = RefugioManager.GetInstancia().GetDineroBonificacionSalasOperaciones(dinero);
        if (bonusDinero == 0)
        {
            BonusDinero.text = string.Empty;
        } else
        {
            BonusDinero.text = "+" + bonusDinero;
        }
        textoDinero.text = "" + dinero;
        textoExpTodos.text = "" + experiencia;
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return StartCoroutine(modeloMoneda.AñadirCantidadDinero(dinero+bonusDinero, this));

        textoLuchadorUno.text = ModosManager.GetInstancia().GetNombreLuchador(0);
        experienciaUno.text = "+" + experiencia + " exp";
        tipo1.sprite = iconosIzquierda[fighteOne.GetNaturalezaInt()];
        // If the fighter still has a fight bonus, the bonus experience from RefugioManager is
        // added and one use is spent with EliminarBonificacionesPeleas(1).
        int bonusExpUno = 0;
        if (fighteOne.PuedeEliminarBonificacionPeleas())
        {
            bonusExpUno = RefugioManager.GetInstancia().GetBonusExp(experiencia);
            BonusExpUno.text = "+" + bonusExpUno;
            fighteOne.EliminarBonificacionesPeleas(1);
        } else
        {
            BonusExpUno.text = string.Empty;
        }
        // SumarExp returns true on a level-up, which shows the badge. The fighter is saved before
        // the panel reads its new level and experience.
        bool subirNivel = fighteOne.SumarExp(experiencia+bonusExpUno);
        if (subirNivel)
        {
            subeNivelUno.SetActive(true);
        }
        yield return fighteOne.ActualizarLuchadorGameSparks(this);
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        nivelUno.text = "" + fighteOne.GetNivelActual();
        slider1.maxValue = fighteOne.GetExperienciaMaxima();
        slider1.value = fighteOne.GetExperienciaActual();
        expTotalUno.text = "" + fighteOne.GetExperienciaActual() + "/" + fighteOne.GetExperienciaMaxima();
        // heroes[0] is the single fast-fight hero and is still in the list, because the fight was
        // won.
        string directorio = "FightersSprites/"+ heroes[0].NaturalezaReal + "/" + heroes[0].Id;
        avatarFinal1.sprite = Resources.Load<Sprite>(directorio);
        panelRecompensa.SetActive(true);
        estrellas1.MostrarEstrellas(fighteOne.GetCalidad());
    }

    //CLUB MODE
    IEnumerator RecompensaClubMode()
    {
        // Club victory: money, an even experience split and infirmary stays for the three team
        // members, taken by ModosManager index.
        Luchador fighteOne = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(0));
        Luchador fighteTwo = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(1));
        Luchador fighteThree = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(2));

        // Slots of the heroes still standing, compared with the team indexes 0, 1 and 2 below,
        // which assumes team index equals PosicionEscenario.
        List<int> lista = new List<int>();
        foreach(LuchadorCombate l in heroes)
        {
            lista.Add(l.PosicionEscenario);
        }

        textoCabecera.text = "VICTORY";
        textoDinero.text = "" + ModosManager.GetInstancia().GetClubMode().GetDineroRecompensa();
        // The bonus is computed on the fight money plus the level money, and all three amounts are
        // paid together, while textoDinero shows only the fight money.
        int bonusDinero = RefugioManager.GetInstancia().GetDineroBonificacionSalasOperaciones(ModosManager.GetInstancia().GetClubMode().GetDineroRecompensa() + ModosManager.GetInstancia().GetClubMode().GetRecompensaNivel());
        if (bonusDinero == 0)
        {
            BonusDinero.text = string.Empty;
        } else
        {
            BonusDinero.text = "+" + bonusDinero;
        }
        textoExpTodos.text = "" + ModosManager.GetInstancia().GetClubMode().GetExp();
        experiencia = ModosManager.GetInstancia().GetClubMode().GetExp();
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return StartCoroutine(modeloMoneda.AñadirCantidadDinero(ModosManager.GetInstancia().GetClubMode().GetDineroRecompensa() + ModosManager.GetInstancia().GetClubMode().GetRecompensaNivel() + bonusDinero, this));

        textoLuchadorUno.text = ModosManager.GetInstancia().GetNombreLuchador(0);
        // Club experience is split with integer division; for example, 100 gives 33 to each
        // fighter and drops the remainder.
        int expUno = experiencia / 3;
        experienciaUno.text = "+" + expUno + " exp";
        tipo1.sprite = iconosIzquierda[fighteOne.GetNaturalezaInt()];
        int bonusExpUno = 0;
        if (fighteOne.PuedeEliminarBonificacionPeleas())
        {
            bonusExpUno = RefugioManager.GetInstancia().GetBonusExp(expUno);
            BonusExpUno.text = "+" + bonusExpUno;
            fighteOne.EliminarBonificacionesPeleas(1);
        }
        else
        {
            BonusExpUno.text = string.Empty;
        }
        bool subirNivel = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(0)).SumarExp(expUno + bonusExpUno);
        if (subirNivel)
        {
            subeNivelUno.SetActive(true);
        }
        yield return fighteOne.ActualizarLuchadorGameSparks(this);
        // A member whose slot is missing from the survivors was knocked out, and goes to the
        // infirmary after its experience is saved.
        if (!lista.Contains(0))
        {
            yield return StartCoroutine(RefugioManager.GetInstancia().PonerLuchadorEnfermeria(3, ModosManager.GetInstancia().GetIdLuchador(0), this));
        }
        nivelUno.text = "" + fighteOne.GetNivelActual();
        slider1.maxValue = fighteOne.GetExperienciaMaxima();
        slider1.value = fighteOne.GetExperienciaActual();
        expTotalUno.text = "" + fighteOne.GetExperienciaActual() + "/" + fighteOne.GetExperienciaMaxima();
        string directorio = "FightersSprites/" + ((int)fighteOne.GetNaturalezaOriginal()) + "/" + fighteOne.GetIdJson();
        avatarFinal1.sprite = Resources.Load<Sprite>(directorio);
        textoLuchadorDos.text = ModosManager.GetInstancia().GetNombreLuchador(1);
        int expDos = experiencia / 3;
        experienciaDos.text = "+" + expDos + " exp";
        tipo2.sprite = iconosIzquierda[fighteTwo.GetNaturalezaInt()];
        int bonusExpDos = 0;
        if (fighteTwo.PuedeEliminarBonificacionPeleas())
        {
            bonusExpDos = RefugioManager.GetInstancia().GetBonusExp(expDos);
            BonusExpDos.text = "+" + bonusExpDos;
            fighteTwo.EliminarBonificacionesPeleas(1);
        }
        else
        {
            BonusExpDos.text = string.Empty;
        }
        subirNivel = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(1)).SumarExp(expDos + bonusExpDos);
        if (subirNivel)
        {
            subeNivelDos.SetActive(true);
        }
        yield return fighteTwo.ActualizarLuchadorGameSparks(this);
        if (!lista.Contains(1))
        {
            yield return StartCoroutine(RefugioManager.GetInstancia().PonerLuchadorEnfermeria(3, ModosManager.GetInstancia().GetIdLuchador(1), this));
        }
        nivelDos.text = "" + fighteTwo.GetNivelActual();
        slider2.maxValue = fighteTwo.GetExperienciaMaxima();
        slider2.value = fighteTwo.GetExperienciaActual();
        expTotalDos.text = "" + fighteTwo.GetExperienciaActual() + "/" + fighteTwo.GetExperienciaMaxima();
        directorio = "FightersSprites/" + ((int)fighteTwo.GetNaturalezaOriginal()) + "/" + fighteTwo.GetIdJson();
        avatarFinal2.sprite = Resources.Load<Sprite>(directorio);
        panel2.SetActive(true);
        textoLuchadorTres.text = ModosManager.GetInstancia().GetNombreLuchador(2);
        int expTres = experiencia / 3;
        experienciaTres.text = "+" + expTres + " exp";
        tipo3.sprite = iconosIzquierda[fighteThree.GetNaturalezaInt()];
        int bonusExpTres = 0;
        if (fighteThree.PuedeEliminarBonificacionPeleas())
        {
            bonusExpTres = RefugioManager.GetInstancia().GetBonusExp(expTres);
            BonusExpTres.text = "+" + bonusExpTres;
            fighteThree.EliminarBonificacionesPeleas(1);
        }
        else
        {
            BonusExpTres.text = string.Empty;
        }
        subirNivel = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(2)).SumarExp(expTres + bonusExpTres);
        if (subirNivel)
        {
            subeNivelTres.SetActive(true);
        }
        yield return fighteThree.ActualizarLuchadorGameSparks(this);
        if (!lista.Contains(2))
        {
            yield return StartCoroutine(RefugioManager.GetInstancia().PonerLuchadorEnfermeria(3, ModosManager.GetInstancia().GetIdLuchador(2), this));
        }
        // Loading ends only after all three fighters have been saved and, where needed, sent to
        // the infirmary.
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        nivelTres.text = "" + fighteThree.GetNivelActual();
        slider3.maxValue = fighteThree.GetExperienciaMaxima();
        slider3.value = fighteThree.GetExperienciaActual();
        expTotalTres.text = "" + fighteThree.GetExperienciaActual() + "/" + fighteThree.GetExperienciaMaxima();
        directorio = "FightersSprites/" + ((int)fighteThree.GetNaturalezaOriginal()) + "/" + fighteThree.GetIdJson();
        avatarFinal3.sprite = Resources.Load<Sprite>(directorio);
        panel3.SetActive(true);

        panelRecompensa.SetActive(true);
        estrellas1.MostrarEstrellas(fighteOne.GetCalidad());
        estrellas2.MostrarEstrellas(fighteTwo.GetCalidad());
        estrellas3.MostrarEstrellas(fighteThree.GetCalidad());

    }

    //SURVIVAL
    IEnumerator RecompensaSurvival()
    {
        // Best survival run, kept in PlayerPrefs. GetRonda is the round being fought when the team
        // fell, so completed rounds are one fewer: losing in round 8 records 7 if that beats the
        // stored value.
        int record = PlayerPrefs.GetInt("RecordSurvival", 0);
        if (ModosManager.GetInstancia().GetSurvival().GetRonda() - 1 > record)
        {
            PlayerPrefs.SetInt("RecordSurvival", ModosManager.GetInstancia().GetSurvival().GetRonda() - 1);
        }

        // All three members go to the infirmary after being paid, whether or not they were
        // standing.
        Luchador fighteOne = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(0));
        Luchador fighteTwo = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(1));
        Luchador fighteThree = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(2));
        textoCabecera.text = "RESULTS: " + (ModosManager.GetInstancia().GetSurvival().GetRonda() - 1) + " ROUNDS";
        textoDinero.text = "" + ModosManager.GetInstancia().GetSurvival().GetRecompensaMonetaria();
        int bonusDinero = RefugioManager.GetInstancia().GetDineroBonificacionSalasOperaciones(ModosManager.GetInstancia().GetSurvival().GetRecompensaMonetaria());
        if (bonusDinero == 0)
        {
            BonusDinero.text = string.Empty;
        }
        else
        {
            BonusDinero.text = "+" + bonusDinero;
        }
        textoExpTodos.text = "" + ModosManager.GetInstancia().GetSurvival().GetExp();
        // experiencia is replaced by the run total that SumarExp built up over the won rounds,
        // then split three ways.
        experiencia = ModosManager.GetInstancia().GetSurvival().GetExp();
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        yield return StartCoroutine(modeloMoneda.AñadirCantidadDinero(ModosManager.GetInstancia().GetSurvival().GetRecompensaMonetaria() + bonusDinero, this));
        textoLuchadorUno.text = ModosManager.GetInstancia().GetNombreLuchador(0);
        int expUno = experiencia / 3;
        experienciaUno.text = "+" + expUno + " exp";
        tipo1.sprite = iconosIzquierda[fighteOne.GetNaturalezaInt()];
        int bonusExpUno = 0;
        if (fighteOne.PuedeEliminarBonificacionPeleas())
        {
            bonusExpUno = RefugioManager.GetInstancia().GetBonusExp(expUno);
            BonusExpUno.text = "+" + bonusExpUno;
            fighteOne.EliminarBonificacionesPeleas(1);
        }
        else
        {
            BonusExpUno.text = string.Empty;
        }
        bool subirNivel = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(0)).SumarExp(expUno + bonusExpUno);
        if (subirNivel)
        {
            subeNivelUno.SetActive(true);
        }
        yield return fighteOne.ActualizarLuchadorGameSparks(this);
        yield return StartCoroutine(RefugioManager.GetInstancia().PonerLuchadorEnfermeria(3, ModosManager.GetInstancia().GetIdLuchador(0), this));
        nivelUno.text = "" + fighteOne.GetNivelActual();
        slider1.maxValue = fighteOne.GetExperienciaMaxima();
        slider1.value = fighteOne.GetExperienciaActual();
        expTotalUno.text = "" + fighteOne.GetExperienciaActual() + "/" + fighteOne.GetExperienciaMaxima();
        string directorio = "FightersSprites/" + ((int)fighteOne.GetNaturalezaOriginal()) + "/" + fighteOne.GetIdJson();
        avatarFinal1.sprite = Resources.Load<Sprite>(directorio);
        textoLuchadorDos.text = ModosManager.GetInstancia().GetNombreLuchador(1);
        int expDos = experiencia / 3;
        experienciaDos.text = "+" + expDos + " exp";
        tipo2.sprite = iconosIzquierda[fighteTwo.GetNaturalezaInt()];
        int bonusExpDos = 0;
        if (fighteTwo.PuedeEliminarBonificacionPeleas())
        {
            bonusExpDos = RefugioManager.GetInstancia().GetBonusExp(expDos);
            BonusExpDos.text = "+" + bonusExpDos;
            fighteTwo.EliminarBonificacionesPeleas(1);
        }
        else
        {
            BonusExpDos.text = string.Empty;
        }
        subirNivel = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(1)).SumarExp(expDos + bonusExpDos);
        if (subirNivel)
        {
            subeNivelDos.SetActive(true);
        }
        yield return fighteTwo.ActualizarLuchadorGameSparks(this);
        yield return StartCoroutine(RefugioManager.GetInstancia().PonerLuchadorEnfermeria(3, ModosManager.GetInstancia().GetIdLuchador(1), this));
        nivelDos.text = "" + fighteTwo.GetNivelActual();
        slider2.maxValue = fighteTwo.GetExperienciaMaxima();
        slider2.value = fighteTwo.GetExperienciaActual();
        expTotalDos.text = "" + fighteTwo.GetExperienciaActual() + "/" + fighteTwo.GetExperienciaMaxima();
        directorio = "FightersSprites/" + ((int)fighteTwo.GetNaturalezaOriginal()) + "/" + fighteTwo.GetIdJson();
        avatarFinal2.sprite = Resources.Load<Sprite>(directorio);
        panel2.SetActive(true);
        textoLuchadorTres.text = ModosManager.GetInstancia().GetNombreLuchador(2);
        int expTres = experiencia / 3;
        experienciaTres.text = "+" + expTres + " exp";
        tipo3.sprite = iconosIzquierda[fighteThree.GetNaturalezaInt()];
        int bonusExpTres = 0;
        if (fighteThree.PuedeEliminarBonificacionPeleas())
        {
            bonusExpTres = RefugioManager.GetInstancia().GetBonusExp(expTres);
            BonusExpTres.text = "+" + bonusExpTres;
            fighteThree.EliminarBonificacionesPeleas(1);
        }
        else
        {
            BonusExpTres.text = string.Empty;
        }
        subirNivel = LuchadoresManager.GetInstancia().GetLuchadorID(ModosManager.GetInstancia().GetIdLuchador(2)).SumarExp(expTres + bonusExpTres);
        if (subirNivel)
        {
            subeNivelTres.SetActive(true);
        }
        yield return fighteThree.ActualizarLuchadorGameSparks(this);
        yield return StartCoroutine(RefugioManager.GetInstancia().PonerLuchadorEnfermeria(3, ModosManager.GetInstancia().GetIdLuchador(2), this));
        
        //dar caja segun las rondas ganadas
        int[] cajas = JugadorManager.GetInstancia().GetCajasActuales();
        // A box needs a free slot, which is the first entry of GetCajasActuales equal to -1; with
        // no free slot, no box is given.
        bool huecoCajaDisponible = false;
        int cajaDisponible = 0;
        for (int i = 0; i < cajas.Length; i++)
        {
            if (cajas[i] == -1)
            {
                huecoCajaDisponible = true;
                cajaDisponible = i;
                break;
            }
        }
        if (huecoCajaDisponible)
        {
            int rondasGanadas = ModosManager.GetInstancia().GetSurvival().GetRonda() - 1;
            
            // Box quality by completed rounds: 5 to 9 bronze, 10 to 14 silver, 15 or more gold.
            // Fewer than 5 rounds gives no box.
            if(rondasGanadas >= 5) {
                int calidadCaja = (int)TiposPacks.BronzePack;
                if (rondasGanadas >= 5 && rondasGanadas <= 9)
                {
                    calidadCaja = (int)TiposPacks.BronzePack;
                } else if (rondasGanadas >= 10 && rondasGanadas <= 14)
                {
                    calidadCaja = (int)TiposPacks.PlataPack;
                } else if (rondasGanadas >= 15)
                {
                    calidadCaja = (int)TiposPacks.OroPack;
                }
                
                // ComprarCaja places the box in the free slot; the panel then shows the child
                // named after the quality's int value.
                yield return StartCoroutine(RefugioManager.GetInstancia().ComprarCaja(cajaDisponible, calidadCaja, this));
                switch (calidadCaja)
                {
                    case (int)TiposPacks.BronzePack:
                        NombreCajaSurvival.text = "Simple Box";
                        break;
                    case (int)TiposPacks.PlataPack:
                        NombreCajaSurvival.text = "Strong box";
                        break;
                    case (int)TiposPacks.OroPack:
                        NombreCajaSurvival.text = "Golden Box";
                        break;
                }
                PanelRecompensaCajaSurvival.transform.Find("" + calidadCaja).gameObject.SetActive(true);
                // Makes SalirVictoria open the box panel before leaving.
                darCajaRecompensa = true;
            }
        }
        
         
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        nivelTres.text = "" + fighteThree.GetNivelActual();
        slider3.maxValue = fighteThree.GetExperienciaMaxima();
        slider3.value = fighteThree.GetExperienciaActual();
        expTotalTres.text = "" + fighteThree.GetExperienciaActual() + "/" + fighteThree.GetExperienciaMaxima();
        directorio = "FightersSprites/" + ((int)fighteThree.GetNaturalezaOriginal()) + "/" + fighteThree.GetIdJson();
        avatarFinal3.sprite = Resources.Load<Sprite>(directorio);
        panel3.SetActive(true);

        panelRecompensa.SetActive(true);
        estrellas1.MostrarEstrellas(fighteOne.GetCalidad());
        estrellas2.MostrarEstrellas(fighteTwo.GetCalidad());
        estrellas3.MostrarEstrellas(fighteThree.GetCalidad());
        // Ends the stay in "derrota"; until this point only partidaTerminada kept Derrota from
        // restarting the flow.
        estado = "esperarSalida";
    }

    //MULTIPLAYER
    IEnumerator RecompensaMultiplayer()
    {
        // Non-league victory. The current game is recorded as won before the games are read, so
        // this win counts toward a finished series; the checks use the stored points plus
        // GetPuntosMultiplayer.
        if (!ModosManager.GetInstancia().GetMultiplayer().GetEsMultiplayerLiga())
        {
            int puntosASumar = ModosManager.GetInstancia().GetMultiplayer().GetPuntosMultiplayer();
            int puntosJugador = JugadorManager.GetInstancia().GetPuntos();
            textoVictoriaMultiplayer.text = "+" + puntosASumar;
            //asignamos datos
            LigaVictoriaMultiplayer.sprite = Resources.Load<Sprite>(PathLiga + JugadorManager.GetInstancia().GetLiga().ToString());
            //primer slider
            sliderVictoriaMultiplayer.minValue = 0;
            sliderVictoriaMultiplayer.maxValue = JugadorManager.GetInstancia().GetPuntosAscensoLiga();
            modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
            //marcamos la partida actual como ganado
            yield return StartCoroutine(JugadorManager.GetInstancia().SetPartida(ModosManager.GetInstancia().GetMultiplayer().PartidaActualMultiplayer, (int)TipoMensajeSpectator.Ganada, this));
            
            //marcamos las partidas hechas
            int[] partidas = JugadorManager.GetInstancia().GetPartidas();
            for(int i = 0; i < PartidasVictoriaMultiplayer.Length; i++){
                PartidasVictoriaMultiplayer[i].transform.Find(partidas[i].ToString()).gameObject.SetActive(true);
            }
            //Flecha
            PartidasVictoriaMultiplayer[ModosManager.GetInstancia().GetMultiplayer().PartidaActualMultiplayer].transform.Find("Flecha").gameObject.SetActive(true);
            // Ascent is checked first, on the points including this win. The ascent branch sets
            // cambio to 1, fills the bar, pays out, resets the series and raises the league, in
            // that order so the payout uses the old league.
            if (ModosManager.GetInstancia().GetMultiplayer().ComprobarAscenso(puntosJugador + puntosASumar))
            {
                //SE ASCIENDE
                //cambiamos bool
                cambioDeLiga = true;
                cambio = 1;
                sliderVictoriaMultiplayer.value = JugadorManager.GetInstancia().GetPuntosAscensoLiga();
                PanelRecompensaCajaMultiplayer.transform.Find("FondoVictoria").gameObject.SetActive(true);
                yield return StartCoroutine(DarCajaTrasAscenderMantenerDescender());
                yield return StartCoroutine(JugadorManager.GetInstancia().ReiniciarPartidas(this));
                yield return StartCoroutine(JugadorManager.GetInstancia().AscenderLiga(this));
            }
            else
            {
                //NO SE ASCIENDE
                bool todasPartidasHechas = true;
                // Without an ascent, the series ends once no game is SinJugar. Descent or stay
                // then sets cambio, as in the defeat flow.
                for(int i = 0; i < partidas.Length; i++)
                {
                    if(partidas[i] == (int)TipoMensajeSpectator.SinJugar)
                    {
                        todasPartidasHechas = false;
                        break;
                    }
                }
                if (todasPartidasHechas)
                {
                    sliderVictoriaMultiplayer.value = puntosJugador + puntosASumar;
                    //ha jugado todas, mira si mantener o descender
                    if (ModosManager.GetInstancia().GetMultiplayer().ComprobarDescenso(puntosJugador + puntosASumar))
                    {
                        //SE DESCIENDE
                        //cambiamos bool
                        cambioDeLiga = true;
                        cambio = 2;
                        PanelRecompensaCajaMultiplayer.transform.Find("FondoVictoria").gameObject.SetActive(true);
                        yield return StartCoroutine(DarCajaTrasAscenderMantenerDescender());
                        yield return StartCoroutine(JugadorManager.GetInstancia().ReiniciarPartidas(this));
                        yield return StartCoroutine(JugadorManager.GetInstancia().DescenderLiga(this));
                    }
                    else
                    {
                        //SE MANTIENE
                        //cambiamos bool
                        cambioDeLiga = true;
                        cambio = 0;
                        PanelRecompensaCajaMultiplayer.transform.Find("FondoVictoria").gameObject.SetActive(true);
                        yield return StartCoroutine(DarCajaTrasAscenderMantenerDescender());
                        yield return StartCoroutine(JugadorManager.GetInstancia().ReiniciarPartidas(this));
                    }
                }
                else
                {
                    //no ha jugado todas, posible recompensa de caja
                    cambioDeLiga = false;
                    // Only this branch, with games still to play, stores the new point total; the
                    // bar then reads it back.
                    yield return StartCoroutine(JugadorManager.GetInstancia().SetPuntos(puntosASumar + puntosJugador, this));
                    sliderVictoriaMultiplayer.value = JugadorManager.GetInstancia().GetPuntos();
                    //tirar el numero y posible caja
                    int randomCaja = UnityEngine.Random.Range(1, 101);
                    if(randomCaja <= 30)
                    {
                        //hay posibilidad de caja
                        int[] cajas = JugadorManager.GetInstancia().GetCajasActuales();
                        bool huecoCajaDisponible = false;
                        int cajaDisponible = 0;
                        for (int i = 0; i < cajas.Length; i++)
                        {
                            if (cajas[i] == -1)
                            {
                                huecoCajaDisponible = true;
                                cajaDisponible = i;
                                break;
                            }
                        }
                        if (huecoCajaDisponible)
                        {
                            // Box quality by league number: 7 to 10 bronze, 4 to 6 silver, 3 or
                            // less gold. Any other number keeps bronze.
                            int ligaUsuario = JugadorManager.GetInstancia().GetLiga();
                            int calidadCaja = (int)TiposPacks.BronzePack;
                            if (ligaUsuario >= 7 && ligaUsuario <= 10)
                            {
                                calidadCaja = (int)TiposPacks.BronzePack;
                            }
                            else if (ligaUsuario >= 4 && ligaUsuario <= 6)
                            {
                                calidadCaja = (int)TiposPacks.PlataPack;
                            }
                            else if (ligaUsuario <= 3)
                            {
                                calidadCaja = (int)TiposPacks.OroPack;
                            }

                            yield return StartCoroutine(RefugioManager.GetInstancia().ComprarCaja(cajaDisponible, calidadCaja, this));
                            PanelRecompensaCajaMultiplayer.transform.Find("FondoVictoria").gameObject.SetActive(true);
                            GameObject soloCaja = PanelRecompensaCajaMultiplayer.transform.Find("SoloCaja").gameObject;
                            soloCaja.SetActive(true);
                            soloCaja.transform.Find("" + calidadCaja).gameObject.SetActive(true);
                            switch (calidadCaja)
                            {
                                case (int)TiposPacks.BronzePack:
                                    soloCaja.GetComponentInChildren<Text>().text = "Simple Box";
                                    break;
                                case (int)TiposPacks.PlataPack:
                                    soloCaja.GetComponentInChildren<Text>().text = "Strong box";
                                    break;
                                case (int)TiposPacks.OroPack:
                                    soloCaja.GetComponentInChildren<Text>().text = "Golden Box";
                                    break;
                            }
                            darCajaRecompensa = true;
                        }
                    }
                }
            }
            modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
            panelVictoriaMultiplayer.SetActive(true);
        }
        else
        {
            // League fight: the win is reported with the rival's league id, then the league
            // victory panel opens.
            modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
            yield return StartCoroutine(GameSparksManager.GetInstancia().VictoriaPeleaLiga(ModosManager.GetInstancia().GetMultiplayer().GetIdRivalLiga(), this));
            modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
            panelVictoriaLiga.SetActive(true);
        }
        // Victoria already set "esperarSalida" before starting this coroutine, so this line only
        // repeats it.
        estado = "esperarSalida";
        yield return null;
    }

    /// <summary>
    /// Series-end payout chosen by cambio, using the league before any change. Staying pays 1000 ×
    /// (11 − league), ascending 2000 × (11 − league), and descending a flat 500; for league 7 that
    /// is 4000 or 8000. It always sets darCajaRecompensa, so the exit buttons show the payout
    /// panel.
    /// </summary>
    IEnumerator DarCajaTrasAscenderMantenerDescender()
    {

        int ligaUsuario = JugadorManager.GetInstancia().GetLiga();

        int dineroDar = 0;

        switch (cambio)
        {
            case 0:
                dineroDar = 1000 * (11 - ligaUsuario);
                break;
            case 1:
                dineroDar = 2000 * (11 - ligaUsuario);
                break;
            case 2:
                dineroDar = 500;
                break;
        }


        int[] cajas = JugadorManager.GetInstancia().GetCajasActuales();
        bool huecoCajaDisponible = false;
        int cajaDisponible = 0;
        for (int i = 0; i < cajas.Length; i++)
        {
            if (cajas[i] == -1)
            {
                huecoCajaDisponible = true;
                cajaDisponible = i;
                break;
            }
        }
        // A box comes only with an ascent and a free slot, shown with the money in the "Ambos"
        // layout; every other case pays money alone in "SoloDinero".
        if (huecoCajaDisponible && cambio == 1)
        {
            int calidadCaja = (int)TiposPacks.BronzePack;
            if (ligaUsuario >= 7 && ligaUsuario <= 10)
            {
                calidadCaja = (int)TiposPacks.BronzePack;
            }
            else if (ligaUsuario >= 4 && ligaUsuario <= 6)
            {
                calidadCaja = (int)TiposPacks.PlataPack;
            }
            else if (ligaUsuario <= 3)
            {
                calidadCaja = (int)TiposPacks.OroPack;
            }

            yield return StartCoroutine(RefugioManager.GetInstancia().ComprarCaja(cajaDisponible, calidadCaja, this));
            yield return StartCoroutine(modeloMoneda.AñadirCantidadDinero(dineroDar, this));
            PanelRecompensaCajaMultiplayer.transform.Find("Ambos").gameObject.SetActive(true);
            GameObject caja = PanelRecompensaCajaMultiplayer.transform.Find("Ambos").Find("Caja").gameObject;
            caja.transform.Find("" + calidadCaja).gameObject.SetActive(true);
            switch (calidadCaja)
            {
                case (int)TiposPacks.BronzePack:
                    caja.GetComponentInChildren<Text>().text = "Simple Box";
                    break;
                case (int)TiposPacks.PlataPack:
                    caja.GetComponentInChildren<Text>().text = "Strong box";
                    break;
                case (int)TiposPacks.OroPack:
                    caja.GetComponentInChildren<Text>().text = "Golden Box";
                    break;
            }
            PanelRecompensaCajaMultiplayer.transform.Find("Ambos").Find("Dinero").GetComponentInChildren<Text>().text = "" + dineroDar;
        }
        else
        {
            yield return StartCoroutine(modeloMoneda.AñadirCantidadDinero(dineroDar, this));
            PanelRecompensaCajaMultiplayer.transform.Find("SoloDinero").gameObject.SetActive(true);
            PanelRecompensaCajaMultiplayer.transform.Find("SoloDinero").GetComponentInChildren<Text>().text = "" + dineroDar;
        }
        darCajaRecompensa = true;
    }
    #endregion

    #region Gamesparks
    /// <summary>
    /// Club reward card button: stores the reward, then leaves the scene.
    /// </summary>
    public void SalirClubMode()
    {
        StartCoroutine(SubirRecompensaGameSparks());
    }

    /// <summary>
    /// Saves the item with AñadirObjetoNuevoDisponible or the move with AddMovimientoInventario,
    /// depending on esObjetoRecompensa. Then it clears the observers, closes the fight and loads
    /// "Refugio".
    /// </summary>
    IEnumerator SubirRecompensaGameSparks()
    {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        if (esObjetoRecompensa)
        {
            yield return modeloLuchadores.AñadirObjetoNuevoDisponible(objetoRecompensa, this);
        } else
        {
            yield return modeloLuchadores.AddMovimientoInventario(movimientoRecompensa, this);
        }
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        modeloGameSparks.LimpiarObservadores();
        ModosManager.GetInstancia().EndFight();
        SceneManager.LoadScene("Refugio");
    }
    #endregion
}
