/*
 * Holds one multiplayer opponent and turns it into combat data. BuscarRival or BuscarRivalLiga
 * sends a GameSparks LogEventRequest, waits frame by frame for its callback, and fills the rival's
 * profile and three Luchador objects from the response's GSData. When a competitive search returns
 * no rival, CrearRivalTrasBusquedaFallida builds a random team instead and sets esRandom, which
 * the rival getters check to choose between the downloaded luchadores list and the generated
 * enemigosCombate list. GetRivales and GetHeroes convert both sides to LuchadorCombate lists for
 * battle, the leader getters feed the versus screen from index 0, and the league methods compute
 * points and promotion or relegation. A search must finish before any getter is read, since the
 * lists are empty or null until then.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Multiplayer
{
    //Avatar, nombre, nivel y liga de el rival
    private int avatar;
    private string nombre;
    private int nivel;
    private int liga;

    //Luchadores del rival
    private List<Luchador> luchadores;

    //Contador de que partida es la que esta sucediendo, se utiliza para obtener las partidas ya ganadas para obtener la oleada de luchador en el combate
    private int partidaActualMultiplayer;

    //Atributos del modelo de GameSparks, Luchadores y Jugador
    private GameSparksManager modeloGameSparks;
    /// <summary>
    /// Singletons cached by the constructor; modeloJugador supplies the league thresholds used by
    /// ComprobarAscenso and ComprobarDescenso.
    /// </summary>
    private LuchadoresManager modeloLuchadores;
    private JugadorManager modeloJugador;

    //Atributos con la informacion del combate a realizar
    private List<LuchadorCombate> enemigosCombate;
    /// <summary>
    /// True only after CrearRivalTrasBusquedaFallida runs; the rival getters then read
    /// enemigosCombate instead of luchadores. Nothing in this class sets it back to false, so one
    /// Multiplayer object serves one search.
    /// </summary>
    private bool esRandom;

    //Atributos para el control de la liga y su información
    private bool esMultiplayerLiga;
    private string idRivalLiga;
    /// <summary>
    /// Fighter info keyed by integer JSON id, filled from one colour's file by
    /// CargarDiccionarioLuchadoresNaturaleza; null until GetNombreLider first needs it for a random
    /// rival.
    /// </summary>
    private Dictionary<int, JSONInfoLuchadores> informacionLuchadores;

    #region Rutas Json
    /// <summary>
    /// Resources paths, without file extension, of the per-colour fighter files read by
    /// CargarDiccionarioLuchadoresNaturaleza.
    /// </summary>
    private static string PathLuchadoresRojo = "JSON/LuchadoresRojo";
    private static string PathLuchadoresVerde = "JSON/LuchadoresVerde";
    private static string PathLuchadoresAzul = "JSON/LuchadoresAzul";
    private static string PathLuchadoresAmarillo = "JSON/LuchadoresAmarillo";
    #endregion

    #region Topes aleatorios
    /// <summary>
    /// Exclusive upper bound for Random.Range with ints, so a random avatar comes out from 0 to 54.
    /// </summary>
    private const int topeAvatares = 55;

    /// <summary>
    /// Exclusive bounds for a random fighter's JSON id per colour: red, for example, yields ids 0
    /// to 7.
    /// </summary>
    private const int topePersonajesAzul = 9;
    private const int topePersonajesRojo = 8;
    private const int topePersonajesVerde = 9;
    private const int topePersonajesAmarillo = 9;
    #endregion

    /// <summary>
    /// Starts with an empty rival team; enemigosCombate and informacionLuchadores stay null until a
    /// failed search or a name lookup fills them.
    /// </summary>
    public Multiplayer()
    {
        luchadores = new List<Luchador>();
        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloLuchadores = LuchadoresManager.GetInstancia();
        modeloJugador = JugadorManager.GetInstancia();

        esRandom = false;
        esMultiplayerLiga = false;
        idRivalLiga = string.Empty;
    }

    #region Get Set
    public int Avatar
    {
        set { avatar = value; }
        get { return avatar; }
    }

    public string Nombre
    {
        set { nombre = value; }
        get { return nombre; }
    }

    public int Nivel
    {
        set { nivel = value; }
        get { return nivel; }
    }

    public int Liga
    {
        set { liga = value; }
        get { return liga; }
    }

    public List<Luchador> Luchadores
    {
        get { return luchadores; }
        set { luchadores = value; }
    }

    public List<LuchadorCombate> EnemigosCombate
    {
        get { return enemigosCombate; }
        set { enemigosCombate = value; }
    }

    public int PartidaActualMultiplayer
    {
        set { partidaActualMultiplayer = value; }
        get { return partidaActualMultiplayer; }
    }
    #endregion

    #region Buscar Rival

    /// <summary>
    /// Busca un rival segun poder del jugador
    /// </summary>
    /// <param name="poder">Poder en el que se basará la busqueda</param>
    /// <param name="mono">MonoBehaviour necesario para poder lanzar la coroutina y esperar su finalizacion si ocurre un error</param>
    public IEnumerator BuscarRival(int poder, MonoBehaviour mono)
    {
        // Lets one frame pass before sending, so the request goes out on the frame after the
        // coroutine starts.
        yield return null;

        // Set by the response callback on both success and error; the loop below polls it once per
        // frame until the reply arrives.
        bool descargaCompletada = false;

        // Sends the BUSCAR_RIVAL event with the player's power as the PODER attribute; the lambda
        // runs when GameSparks answers.
        new LogEventRequest().SetEventKey("BUSCAR_RIVAL").SetEventAttribute("PODER", poder).Send(
            (response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("Received Luchadores Data From GameSparks...");

                    //Comprobar si hay rival
                    if (response.ScriptData.GetGSData("player_Rival") != null)
                    {
                        // A player_Rival object means the server found an opponent; its profile
                        // fills the fields below and luchador1 to luchador3 each become a Luchador
                        // through CargarLuchadorMultiplayer.
                        GSData rival = response.ScriptData.GetGSData("player_Rival");

                        GSData luchador1 = response.ScriptData.GetGSData("luchador1");
                        GSData luchador2 = response.ScriptData.GetGSData("luchador2");
                        GSData luchador3 = response.ScriptData.GetGSData("luchador3");

                        Debug.Log("Datos Rival: " + rival.JSON);
                        Debug.Log("Datos Luchador 1 Rival: " + luchador1.JSON);
                        Debug.Log("Datos Luchador 2 Rival: " + luchador2.JSON);
                        Debug.Log("Datos Luchador 3 Rival: " + luchador3.JSON);

                        // GetValueOrDefault turns a missing number into 0 instead of failing.
                        avatar = rival.GetInt("rivalAVATAR").GetValueOrDefault();
                        nombre = rival.GetString("rivalNOMBRE");
                        nivel = rival.GetInt("rivalNIVEL").GetValueOrDefault();
                        liga = rival.GetInt("rivalLIGA").GetValueOrDefault();

                        // Adds to whatever luchadores already holds; on a new Multiplayer the list
                        // starts empty, giving a three-fighter team in the order 1, 2, 3 with
                        // index 0 as leader.
                        luchadores.Add(CargarLuchadorMultiplayer(luchador1));
                        luchadores.Add(CargarLuchadorMultiplayer(luchador2));
                        luchadores.Add(CargarLuchadorMultiplayer(luchador3));
                    }
                    else
                    {
                        //En caso de no haber jugador se genera un rival aleatorio
                        CrearRivalTrasBusquedaFallida();
                    }
                }
                else
                {
                    // Error reply: observers are told EstadoConexion.Error, then StopAllCoroutines
                    // halts every coroutine running on mono, which includes this search when it
                    // was started through mono.StartCoroutine, so the waiting loop below is not
                    // resumed.
                    Debug.Log("Error Loading Player Data...");

                    //Error en la busqueda se activa el observador para avisar y regresar al menu principal
                    modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Error);
                    mono.StopAllCoroutines();
                }

                // Runs after either branch, so the waiting loop ends on success and on a handled
                // failure alike.
                descargaCompletada = true;
            }
         );

        while (!descargaCompletada)
        {
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Rebuilds a DatosGuardadoLuchador from one fighter's GSData, resolves its item, and wraps
    /// both in a LuchadorGenerico.
    /// </summary>
    private Luchador CargarLuchadorMultiplayer(GSData data)
    {
        DatosGuardadoLuchador luchadorJson = new DatosGuardadoLuchador();

        // Plain integer fields use GetValueOrDefault, so a missing key gives 0.
        luchadorJson.id = data.GetInt("id").GetValueOrDefault();
        luchadorJson.idJson = data.GetInt("idJson").GetValueOrDefault();
        luchadorJson.calidad = data.GetInt("calidad").GetValueOrDefault();
        luchadorJson.bonificacionesPeleas = data.GetInt("bonificacionesPeleas").GetValueOrDefault();

        // Each stat is read from a nested object holding valorActual and valorMaximo; a missing
        // inner number becomes 0.
        luchadorJson.vida = new DatosEstadistica()
        {
            valorActual = data.GetGSData("vida").GetInt("valorActual").GetValueOrDefault(),
            valorMaximo = data.GetGSData("vida").GetInt("valorMaximo").GetValueOrDefault()
        };

        luchadorJson.defensa = new DatosEstadistica()
        {
            valorActual = data.GetGSData("defensa").GetInt("valorActual").GetValueOrDefault(),
            valorMaximo = data.GetGSData("defensa").GetInt("valorMaximo").GetValueOrDefault()
        };

        luchadorJson.fuerza = new DatosEstadistica()
        {
            valorActual = data.GetGSData("fuerza").GetInt("valorActual").GetValueOrDefault(),
            valorMaximo = data.GetGSData("fuerza").GetInt("valorMaximo").GetValueOrDefault(),
        };

        luchadorJson.tecnica = new DatosEstadistica()
        {
            valorActual = data.GetGSData("tecnica").GetInt("valorActual").GetValueOrDefault(),
            valorMaximo = data.GetGSData("tecnica").GetInt("valorMaximo").GetValueOrDefault(),
        };

        luchadorJson.agilidad = new DatosEstadistica()
        {
            valorActual = data.GetGSData("agilidad").GetInt("valorActual").GetValueOrDefault(),
            valorMaximo = data.GetGSData("agilidad").GetInt("valorMaximo").GetValueOrDefault(),
        };

        luchadorJson.nivel = new DatosNivel()
        {
            nivelActual = data.GetGSData("nivel").GetInt("nivelActual").GetValueOrDefault(),
            experienciaActual = data.GetGSData("nivel").GetInt("experienciaActual").GetValueOrDefault(),
            experienciaMaxima = data.GetGSData("nivel").GetInt("experienciaMaxima").GetValueOrDefault(),
        };

        // Unlike the other fields these use Nullable.Value, which throws InvalidOperationException
        // when the key is missing, so naturaleza, naturalezaOriginal and estado are required in
        // the data.
        luchadorJson.naturaleza = (Naturaleza)data.GetInt("naturaleza").Value;
        luchadorJson.naturalezaOriginal = (Naturaleza)data.GetInt("naturalezaOriginal").Value;

        luchadorJson.estado = (Estado)data.GetInt("estado").Value;

        luchadorJson.objeto = data.GetInt("objeto").GetValueOrDefault();

        luchadorJson.movimientos = new List<DatosMovimiento>();

        // The movimientos array must hold at least three entries; indexes 0 to 2 fill the three
        // move slots in order, each with its id and nature.
        DatosMovimiento movimiento1 = new DatosMovimiento();
        movimiento1.id = data.GetGSDataList("movimientos")[0].GetInt("id").GetValueOrDefault();
        movimiento1.naturaleza = data.GetGSDataList("movimientos")[0].GetInt("naturaleza").GetValueOrDefault();

        DatosMovimiento movimiento2 = new DatosMovimiento();
        movimiento2.id = data.GetGSDataList("movimientos")[1].GetInt("id").GetValueOrDefault();
        movimiento2.naturaleza = data.GetGSDataList("movimientos")[1].GetInt("naturaleza").GetValueOrDefault();

        DatosMovimiento movimiento3 = new DatosMovimiento();
        movimiento3.id = data.GetGSDataList("movimientos")[2].GetInt("id").GetValueOrDefault();
        movimiento3.naturaleza = data.GetGSDataList("movimientos")[2].GetInt("naturaleza").GetValueOrDefault();

        luchadorJson.movimientos.Add(movimiento1);
        luchadorJson.movimientos.Add(movimiento2);
        luchadorJson.movimientos.Add(movimiento3);

        //Objeto
        List<Objeto> listaObjetos = modeloLuchadores.GetObjetos();

        Objeto objetoActual;
        // An objeto of -1 means no item: a placeholder Objeto with id -1, an empty name and all
        // bonuses 0. Any other value is used directly as an index into
        // modeloLuchadores.GetObjetos(), so it must be a valid position in that list.
        if (luchadorJson.objeto == -1)
        {
            objetoActual = new Objeto(-1, string.Empty, 0, 0, 0, 0, 0, 0);
        }
        else
        {
            objetoActual = new Objeto(luchadorJson.objeto, listaObjetos[luchadorJson.objeto].GetNombre(), listaObjetos[luchadorJson.objeto].GetNivel(), listaObjetos[luchadorJson.objeto].GetBonificacionVida(),
                                                           listaObjetos[luchadorJson.objeto].GetBonificacionDefensa(), listaObjetos[luchadorJson.objeto].GetBonificacionFuerza(),
                                                           listaObjetos[luchadorJson.objeto].GetBonificacionTecnica(), listaObjetos[luchadorJson.objeto].GetBonificacionAgilidad());
        }

        return new LuchadorGenerico(luchadorJson, objetoActual);
    }
    #endregion

    #region GetRivales
    /// <summary>
    /// Listas necesarias para el combate de multiplayer
    /// </summary>
    /// <returns>Devuelve una lista con los rivales del multiplayer</returns>
    public List<LuchadorCombate> GetRivales()
    {
        // Downloaded rivals are converted on each call into new LuchadorCombate objects with
        // positions 0, 1, 2 taken from list order; a random rival returns the stored
        // enemigosCombate list, the same instance every call.
        if (!esRandom)
        {
            List<LuchadorCombate> rivales = new List<LuchadorCombate>();

            int contPosicion = 0;

            foreach (Luchador entrenador in luchadores)
            {
                // Uses the bonus-included current strength, technique, agility and defence,
                // maximum life, level, nature and original nature, then the three moves at indexes
                // 0 to 2.
                LuchadorCombate luchador = new LuchadorCombate(entrenador.GetIdJson(),
                    entrenador.GetValorActualFuerzaBonoObjeto(), entrenador.GetValorActualTecnicaBonoObjeto(),
                    entrenador.GetValorActualAgilidadBonoObjeto(), entrenador.GetValorActualDefensaBonoObjeto(),
                    entrenador.GetValorMaximoNivelVida(), entrenador.GetNivelActual(), entrenador.GetNaturalezaInt(), (int)entrenador.GetNaturalezaOriginal(), contPosicion);

                luchador.AddMovimiento(entrenador.GetMovimiento(0));
                luchador.AddMovimiento(entrenador.GetMovimiento(1));
                luchador.AddMovimiento(entrenador.GetMovimiento(2));
                rivales.Add(luchador);

                contPosicion++;
            }

            return rivales;
        }
        else
        {
            return enemigosCombate;
        }
    }

    /// <summary>
    /// Listas necesarias para el combate de multiplayer
    /// </summary>
    /// <returns>Devuelve una lista con LuchadorCombate para el heroe</returns>
    public List<LuchadorCombate> GetHeroes()
    {
        //Heroes
        List<LuchadorCombate> heroes = new List<LuchadorCombate>();

        int contPosicion = 0;

        // Resolves the ids of JugadorManager's equipo trono to Luchador objects first, so the hero
        // team comes from that team rather than from the fighters chosen in ModosManager.
        List<Luchador> fighters = new List<Luchador>();

        //Obtener 3 luchadores desde el id
        foreach (int idLuchador in JugadorManager.GetInstancia().GetEquipoTrono())
        {
            fighters.Add(LuchadoresManager.GetInstancia().GetLuchadorID(idLuchador));
        }

        //Crear lista con luchadores
        foreach (Luchador entrenador in fighters)
        {
            // Positions follow the trono order, so the first id becomes position 0, the leader.
            LuchadorCombate luchador = new LuchadorCombate(entrenador.GetIdJson(),
                                           entrenador.GetValorActualFuerzaBonoObjeto(), entrenador.GetValorActualTecnicaBonoObjeto(),
                                           entrenador.GetValorActualAgilidadBonoObjeto(), entrenador.GetValorActualDefensaBonoObjeto(),
                                           entrenador.GetValorMaximoNivelVida(), entrenador.GetNivelActual(), entrenador.GetNaturalezaInt(), (int)entrenador.GetNaturalezaOriginal(), contPosicion);
            luchador.AddMovimiento(entrenador.GetMovimiento(0));
            luchador.AddMovimiento(entrenador.GetMovimiento(1));
            luchador.AddMovimiento(entrenador.GetMovimiento(2));
            heroes.Add(luchador);

            contPosicion++;
        }

        return heroes;
    }
    #endregion

    #region Liga

    //Decision de puntos que se entregan segun poder
    public int GetPuntosMultiplayer()
    {
        int puntos;

        // Maps the player's power, 1 to 20, to the points a match is worth: power 3 gives 22 and
        // power 20 gives 22500. Any other power, including 0 or anything above 20, gives 0.
        switch (JugadorManager.GetInstancia().GetPoderUsuario())
        {
            case 1:
                puntos = 10;
                break;

            case 2:
                puntos = 15;
                break;

            case 3:
                puntos = 22;
                break;

            case 4:
                puntos = 34;
                break;

            case 5:
                puntos = 51;
                break;

            case 6:
                puntos = 76;
                break;

            case 7:
                puntos = 114;
                break;

            case 8:
                puntos = 171;
                break;

            case 9:
                puntos = 256;
                break;

            case 10:
                puntos = 384;
                break;

            case 11:
                puntos = 576;
                break;

            case 12:
                puntos = 864;
                break;

            case 13:
                puntos = 1296;
                break;

            case 14:
                puntos = 1994;
                break;

            case 15:
                puntos = 2966;
                break;

            case 16:
                puntos = 4449;
                break;

            case 17:
                puntos = 6673;
                break;

            case 18:
                puntos = 10009;
                break;

            case 19:
                puntos = 15013;
                break;

            case 20:
                puntos = 22500;
                break;

            default:
                puntos = 0;
                break;
        }

        return puntos;
    }

    public bool ComprobarAscenso(int puntos)
    {
        // Promotion when points reach or pass the threshold: with a threshold of 100, 100 returns
        // true and 99 false.
        if (puntos >= modeloJugador.GetPuntosAscensoLiga())
        {
            return true;
        }

        return false;
    }

    public bool ComprobarDescenso(int puntos)
    {
        // Relegation only when strictly below the threshold: with a threshold of 50, 49 returns
        // true and 50 false.
        if (puntos < modeloJugador.GetPuntosDescensoLiga())
        {
            return true;
        }

        return false;
    }
    #endregion

    #region Datos UI the la pasarela versus

    /// <summary>
    /// Datos para la carga del combate multiplayer
    /// Obtiene el nivel del lider de un equipo para ser utilizado en el combate
    /// </summary>
    /// <returns>El nivel del lider de un equipo</returns>
    public int GetNivelLider()
    {
        // Index 0 is the leader in both lists; a downloaded team reads its Luchador, a random team
        // its LuchadorCombate. The chosen list must already hold a fighter, so call this only
        // after the search.
        if (!esRandom)
        {
            return luchadores[0].GetNivelActual();
        }
        else
        {
            return enemigosCombate[0].Nivel;
        }
    }
    /// <summary>
    /// Datos para la carga del combate multiplayer
    /// Obtiene la calidad del lider de un equipo para ser utilizado en el combate
    /// </summary>
    /// <returns>La calidad del lider de un equipo</returns>
    public int GetCalidadLider()
    {
        if (!esRandom)
        {
            return luchadores[0].GetCalidad();
        }
        else
        {
            // A random rival copies its stats from the player's own trono team, so its leader's
            // quality is taken from the player's first trono fighter.
            return LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[0]).GetCalidad();
        }
    }

    /// <summary>
    /// Datos para la carga del combate multiplayer
    /// Obtiene la naturaleza original del lider del equipo
    /// </summary>
    /// <returns>La naturaleza original del lider del equipo</returns>
    public int GetNaturalezaOriginal()
    {
        if (!esRandom)
        {
            return (int)luchadores[0].GetNaturalezaOriginal();
        }
        else
        {
            return enemigosCombate[0].NaturalezaReal;
        }
    }

    /// <summary>
    /// Datos para la carga del combate multiplayer
    /// Obtiene el id del lider de un equipo para ser utilizado en el combate
    /// </summary>
    /// <returns>El id del lider de un equipo</returns>
    public int GetIdJson()
    {
        if (!esRandom)
        {
            return luchadores[0].GetIdJson();
        }
        else
        {
            return enemigosCombate[0].Id;
        }
    }

    /// <summary>
    /// Datos para la carga del combate multiplayer
    /// Obtiene el nombre del lider de un equipo para ser utilizado en el combate
    /// </summary>
    /// <returns>El nombre del lider de un equipo</returns>
    public string GetNombreLider()
    {
        if (!esRandom)
        {
            return luchadores[0].GetNombre();
        }
        else
        {
            // A random rival has no Luchador carrying a name, so the name comes from the colour
            // file: the dictionary for the leader's NaturalezaReal is loaded, then indexed by its
            // Id. The file is read and parsed again on every call.
            CargarDiccionarioLuchadoresNaturaleza(enemigosCombate[0].NaturalezaReal);
            return informacionLuchadores[enemigosCombate[0].Id].Nombre;
        }
    }

    private void CargarDiccionarioLuchadoresNaturaleza(int naturalezaLuchador)
    {
        // Values other than 1 to 4 match no case and leave informacionLuchadores as it was, which
        // may still be null.
        switch (naturalezaLuchador)
        {
            case 1://Azul
                // Resources.Load fetches the TextAsset from a Resources folder; Newtonsoft.Json
                // parses its text into a dictionary keyed by integer id.
                TextAsset jsonAzul = Resources.Load<TextAsset>(PathLuchadoresAzul);
                informacionLuchadores = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoLuchadores>>(jsonAzul.ToString());
                break;

            case 2://Rojo
                TextAsset jsonRojo = Resources.Load<TextAsset>(PathLuchadoresRojo);
                informacionLuchadores = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoLuchadores>>(jsonRojo.ToString());
                break;

            case 3://Verde
                TextAsset jsonVerde = Resources.Load<TextAsset>(PathLuchadoresVerde);
                informacionLuchadores = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoLuchadores>>(jsonVerde.ToString());
                break;

            case 4://Amarillo
                TextAsset jsonAmarillo = Resources.Load<TextAsset>(PathLuchadoresAmarillo);
                informacionLuchadores = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoLuchadores>>(jsonAmarillo.ToString());
                break;
        }
    }
    #endregion

    #region Metodos Auxiliares
    /// <summary>
    /// Builds a three-fighter rival locally when the server has none: the profile takes a random
    /// multiplayer name plus the player's own refugio level and league, and each fighter mirrors
    /// the stats of the player's trono fighter at the same index with a random colour and JSON id.
    /// </summary>
    private void CrearRivalTrasBusquedaFallida()
    {
        // Set first so every rival getter switches to enemigosCombate from now on.
        esRandom = true;

        nombre = JugadorManager.GetInstancia().GetNombreMultijugadorAleatorio();
        nivel = JugadorManager.GetInstancia().GetNivelRefugio();
        liga = JugadorManager.GetInstancia().GetLiga();
        // Integer Random.Range excludes the upper bound, giving an avatar from 0 to 54.
        avatar = Random.Range(0, topeAvatares);

        enemigosCombate = new List<LuchadorCombate>();

        for (int i = 0; i < 3; i++)
        {
            // Integer range with exclusive upper bound, so the colour is 1 to 4.
            int naturalezaLuchador = Random.Range(1, 5);
            int topePersonajes;

            switch (naturalezaLuchador)
            {
                case 1://Azul
                    topePersonajes = topePersonajesAzul;
                    break;

                case 2://Rojo
                    topePersonajes = topePersonajesRojo;
                    break;

                case 3://Verde
                    topePersonajes = topePersonajesVerde;
                    break;

                case 4://Amarillo
                    topePersonajes = topePersonajesAmarillo;
                    break;

                default:
                    topePersonajes = 1;
                    break;
            }

            // numAleatorio is 0 to 9, so there is one chance in ten that a fighter gets
            // naturalezaReal 0; otherwise it keeps the rolled colour.
            int numAleatorio = Random.Range(0, 10);
            int naturalezaReal;
            if (numAleatorio < 1)
            {
                naturalezaReal = 0;
            }
            else
            {
                naturalezaReal = naturalezaLuchador;
            }

            // Requires the player's trono team to hold at least three ids, since i runs from 0 to
            // 2.
            Luchador luchador = LuchadoresManager.GetInstancia().GetLuchadorID(JugadorManager.GetInstancia().GetEquipoTrono()[i]);

            // The JSON id is rolled below the colour's bound; naturalezaReal goes in the nature
            // slot and the rolled colour in the original-nature slot, and i becomes the position.
            LuchadorCombate luchadorCombate = new LuchadorCombate(Random.Range(0, topePersonajes),
                luchador.GetValorActualFuerzaBonoObjeto(), luchador.GetValorActualTecnicaBonoObjeto(),
                luchador.GetValorActualAgilidadBonoObjeto(), luchador.GetValorActualDefensaBonoObjeto(),
                luchador.GetValorMaximoNivelVida(), luchador.GetNivelActual(), naturalezaReal, naturalezaLuchador, i);

            enemigosCombate.Add(luchadorCombate);

            int numMovimiento;

            // The move index grows with level up to 8 and then stays at 7: level 5 gives 4, level
            // 12 gives 7.
            if (enemigosCombate[i].Nivel <= 8)
            {
                numMovimiento = enemigosCombate[i].Nivel - 1;
            }
            else
            {
                numMovimiento = 7;
            }

            // Three moves of the fighter's nature at the base index plus two offsets: natures 1 to
            // 4 add 8 and 16, so level 5 gives moves 4, 12 and 20; nature 0 adds 9 and 17, giving
            // 4, 13 and 21.
            switch (enemigosCombate[i].Naturaleza)
            {
                case 0:
                    enemigosCombate[i].AddMovimiento(new Movimiento(0, numMovimiento));
                    enemigosCombate[i].AddMovimiento(new Movimiento(0, numMovimiento + 9));
                    enemigosCombate[i].AddMovimiento(new Movimiento(0, numMovimiento + 17));
                    break;

                case 1:
                    enemigosCombate[i].AddMovimiento(new Movimiento(1, numMovimiento));
                    enemigosCombate[i].AddMovimiento(new Movimiento(1, numMovimiento + 8));
                    enemigosCombate[i].AddMovimiento(new Movimiento(1, numMovimiento + 16));
                    break;

                case 2:
                    enemigosCombate[i].AddMovimiento(new Movimiento(2, numMovimiento));
                    enemigosCombate[i].AddMovimiento(new Movimiento(2, numMovimiento + 8));
                    enemigosCombate[i].AddMovimiento(new Movimiento(2, numMovimiento + 16));
                    break;

                case 3:
                    enemigosCombate[i].AddMovimiento(new Movimiento(3, numMovimiento));
                    enemigosCombate[i].AddMovimiento(new Movimiento(3, numMovimiento + 8));
                    enemigosCombate[i].AddMovimiento(new Movimiento(3, numMovimiento + 16));
                    break;

                case 4:
                    enemigosCombate[i].AddMovimiento(new Movimiento(4, numMovimiento));
                    enemigosCombate[i].AddMovimiento(new Movimiento(4, numMovimiento + 8));
                    enemigosCombate[i].AddMovimiento(new Movimiento(4, numMovimiento + 16));
                    break;
            }
        }
    }

    public bool RivalesRandom()
    {
        return esRandom;
    }
    #endregion


    #region LigaMultiplayer-BuscarRival
    /// <summary>
    /// Loads a chosen league opponent by id with GET_EQUIPO_RIVAL_LIGA; it follows BuscarRival's
    /// request-and-wait pattern but has no random fallback, so esRandom stays false.
    /// </summary>
    public IEnumerator BuscarRivalLiga(string idRival, MonoBehaviour mono)
    {
        yield return null;

        bool descargaCompletada = false;

        new LogEventRequest().SetEventKey("GET_EQUIPO_RIVAL_LIGA").SetEventAttribute("ID", idRival).Send(
            (response) =>
            {
                if (!response.HasErrors)
                {
                    Debug.Log("Received Luchadores Data From GameSparks...");

                    // player_Rival is read without a null check, so a successful reply must
                    // include it along with luchador1 to luchador3.
                    GSData rival = response.ScriptData.GetGSData("player_Rival");

                    GSData luchador1 = response.ScriptData.GetGSData("luchador1");
                    GSData luchador2 = response.ScriptData.GetGSData("luchador2");
                    GSData luchador3 = response.ScriptData.GetGSData("luchador3");

                    Debug.Log("Datos Rival: " + rival.JSON);
                    Debug.Log("Datos Luchador 1 Rival: " + luchador1.JSON);
                    Debug.Log("Datos Luchador 2 Rival: " + luchador2.JSON);
                    Debug.Log("Datos Luchador 3 Rival: " + luchador3.JSON);

                    // Recorded only on success, so GetEsMultiplayerLiga and GetIdRivalLiga stay
                    // false and empty after a failed lookup.
                    esMultiplayerLiga = true;
                    idRivalLiga = idRival;

                    avatar = rival.GetInt("rivalAVATAR").GetValueOrDefault();
                    nombre = rival.GetString("rivalNOMBRE");
                    nivel = rival.GetInt("rivalNIVEL").GetValueOrDefault();
                    liga = rival.GetInt("rivalLIGA").GetValueOrDefault();

                    luchadores.Add(CargarLuchadorMultiplayer(luchador1));
                    luchadores.Add(CargarLuchadorMultiplayer(luchador2));
                    luchadores.Add(CargarLuchadorMultiplayer(luchador3));
                }
                else
                {
                    Debug.Log("Error Loading Player Data...");

                    //Error en la busqueda se activa el observador para avisar y regresar al menu principal
                    modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Error);
                    // Same failure handling as BuscarRival: observers get the error and every
                    // coroutine on mono stops, this one included when started there.
                    mono.StopAllCoroutines();
                }

                descargaCompletada = true;
            }
         );

        while (!descargaCompletada)
        {
            yield return null;
        }

        yield return null;
    }

    public bool GetEsMultiplayerLiga()
    {
        return esMultiplayerLiga;
    }

    public string GetIdRivalLiga()
    {
        return idRivalLiga;
    }
    #endregion
}
