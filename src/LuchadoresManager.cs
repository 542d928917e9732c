/*
 * Keeps the player's fighters, the pool of unequipped items and the inventory of unlearned moves
 * in memory, mirrors most changes to remote storage through GameSparksManager coroutines, and
 * notifies registered observers when fighters are added or removed. Catalogs of all items and of
 * all moves per colour are read from JSON text assets under Resources. CargarDatos first calls
 * InicializarManager to load those catalogs, then rebuilds the player's state from a GSData tree,
 * because the loaders look items up in the catalog by index. Coroutine methods take a
 * MonoBehaviour to run the remote calls on, and they update and re-sort the local lists around
 * those calls so each list stays ordered. Fighter capacity depends on the shelter level read from
 * RefugioManager.
 */
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Single shared instance obtained through GetInstancia; it also acts as the subject side of the
/// fighters observer pattern.
/// </summary>
[System.Serializable]
public class LuchadoresManager : ILuchadoresSujeto
{
	// STATIC CLASS METHODS AND ATTRIBUTES
    private static LuchadoresManager instancia;
    /// <summary>
    /// Each member's value is the maximum number of fighters allowed at that shelter tier, so
    /// casting to int gives the capacity directly.
    /// </summary>
    private enum CapacidadLuchadores { NivelUno = 8 ,NivelTres = 14, NivelCinco = 20, NivelSiete = 26, NivelNueve = 32, NivelOnce = 38, NivelTrece = 44, NivelQuince = 50 }
    private const string PathObjetosLuchadores = "JSON/ObjetosLuchadores";
    private const string PathTodosMovimientosGris = "JSON/MovimientosGris";
    private const string PathTodosMovimientosAzul = "JSON/MovimientosAzul";
    private const string PathTodosMovimientosRojo = "JSON/MovimientosRojo";
    private const string PathTodosMovimientosVerde = "JSON/MovimientosVerde";
    private const string PathTodosMovimientosAmarillo = "JSON/MovimientosAmarillo";
     
     
    // MEMBERS OF THE CLASS/INSTANCE
    private readonly RefugioManager modeloRefugio;
	/// <summary>
	/// Remote storage facade; every coroutine that persists fighters, items or moves goes through
	/// it.
	/// </summary>
	private readonly GameSparksManager modeloGameSparks;
    /// <summary>
    /// Kept sorted by descending quality, then by name, through OrdenarLuchadores after each
    /// addition or load.
    /// </summary>
    private List<Luchador> luchadores;
    /// <summary>
    /// Next id handed to a new fighter; incremented after each creation and restored from saved
    /// data in CargarDatos, but InicializarManager does not reset it.
    /// </summary>
    private int idActualLuchador;

    /// <summary>
    /// Unequipped items the player owns; may hold several copies of the same catalog item, kept
    /// sorted by level then name.
    /// </summary>
    private List<Objeto> objetosDisponibles;
    /// <summary>
    /// Item catalog in the order of the JSON dictionary; loaders index it by item id, so ids are
    /// expected to match positions.
    /// </summary>
    private List<Objeto> todosLosObjetos;

    /// <summary>
    /// Moves the player owns but no fighter has learned yet, with duplicates allowed, sorted by
    /// level then name.
    /// </summary>
    private List<Movimiento> inventarioMovimientos;
    /// <summary>
    /// Full catalog of moves of nature 0, sorted by level; the other colour lists use natures 1 to
    /// 4 in declaration order.
    /// </summary>
    private List<Movimiento> todosMovimientosGris;
    private List<Movimiento> todosMovimientosAzul;
    private List<Movimiento> todosMovimientosRojo;
    private List<Movimiento> todosMovimientosVerde;
    private List<Movimiento> todosMovimientosAmarillo;

    /// <summary>
    /// Readonly, so it is only ever cleared and never replaced; InicializarManager leaves
    /// registered observers in place.
    /// </summary>
    private readonly List<ILuchadoresObservador> observadores;

    /// <summary>
    /// Private so instances come only from GetInstancia; all lists start empty until
    /// InicializarManager fills the catalogs.
    /// </summary>
    private LuchadoresManager()
    {
        this.luchadores = new List<Luchador>();
        this.idActualLuchador = 0;

        this.objetosDisponibles = new List<Objeto>();
        this.todosLosObjetos = new List<Objeto>();

        this.observadores = new List<ILuchadoresObservador>();

        this.inventarioMovimientos = new List<Movimiento>();
        this.todosMovimientosGris = new List<Movimiento>();
        this.todosMovimientosAzul = new List<Movimiento>();
        this.todosMovimientosRojo = new List<Movimiento>();
        this.todosMovimientosVerde = new List<Movimiento>();
        this.todosMovimientosAmarillo = new List<Movimiento>();

        // Both collaborators are fetched once here, so their singletons are created on first use
        // of this manager if they did not exist yet.
        this.modeloRefugio = RefugioManager.GetInstancia();
		this.modeloGameSparks = GameSparksManager.GetInstancia();
    }
    /// <summary>
    /// Creates the instance on the first call and returns that same object on every later call.
    /// </summary>
    public static LuchadoresManager GetInstancia()
    {
        if (instancia == null)
        {
            instancia = new LuchadoresManager();
        }
        return instancia;
    }

    // ACCESSORS
     //------------General Luchadores
    public int GetCapacidadLuchadores()
    {    
        // Default of 8 also covers shelter levels 1 and 2, and any level outside 3 to 15, such as
        // 0 or 16.
        CapacidadLuchadores capacidad = CapacidadLuchadores.NivelUno;
        // Levels come in pairs per tier; for example level 6 falls in the 5/6 case and gives a
        // capacity of 20, while level 15 alone gives 50.
        switch (this.modeloRefugio.GetNivelRefugio())
        {
            case 3:
            case 4:
                capacidad=CapacidadLuchadores.NivelTres;
                break;
            case 5:
            case 6:
                capacidad=CapacidadLuchadores.NivelCinco;
                break;
            case 7:
            case 8:
                capacidad = CapacidadLuchadores.NivelSiete;
                break;
            case 9:
            case 10:
                capacidad = CapacidadLuchadores.NivelNueve;
                break;
            case 11:
            case 12:
                capacidad = CapacidadLuchadores.NivelOnce;
                break;
            case 13:
            case 14:
                capacidad = CapacidadLuchadores.NivelTrece;
                break;
            case 15:
                capacidad = CapacidadLuchadores.NivelQuince;
                break;
        }
        return (int)capacidad;
    }
    /// <summary>
    /// True only while the current fighter count is strictly below the capacity; with 8 fighters at
    /// level 1 it returns false.
    /// </summary>
    public bool PuedeCrearLuchador()
    {
        if (this.luchadores.Count < GetCapacidadLuchadores())
        {
            return true;
        }
        return false;
    }    
    /// <summary>
    /// Builds a fighter with the current id, saves it remotely, and only after the save finishes
    /// bumps the id, stores the fighter, re-sorts and notifies observers with NUEVO.
    /// </summary>
    public IEnumerator CrearLuchador(Naturaleza naturalezaObjetivo, MonoBehaviour mono)
    {
        Luchador luchador = new LuchadorGenerico(this.idActualLuchador, naturalezaObjetivo);
        // The JSON and the id passed here both use the value of idActualLuchador before the
        // increment, so the stored key matches the fighter's own id.
        yield return mono.StartCoroutine(this.modeloGameSparks.GuardarLuchador(ConvertirLuchadorAJson(luchador), this.idActualLuchador, mono));
        this.idActualLuchador ++;
        this.luchadores.Add(luchador);
        OrdenarLuchadores();
        ActualizarObservadores((int)EstadoLuchadorObservador.NUEVO);
    }
    /// <summary>
    /// Same local steps as CrearLuchador but with no remote save, returning the new fighter's id
    /// synchronously.
    /// </summary>
    public int CrearLuchadorGetID(Naturaleza naturalezaObjetivo)
    {
        Luchador luchador = new LuchadorGenerico(this.idActualLuchador, naturalezaObjetivo);
        this.idActualLuchador++;
        this.luchadores.Add(luchador);
        OrdenarLuchadores();
        ActualizarObservadores((int)EstadoLuchadorObservador.NUEVO);
        return luchador.GetId();
    }
    /// <summary>
    /// Re-serializes an existing fighter and writes it under its own id, overwriting the stored
    /// copy for that id.
    /// </summary>
    public IEnumerator GuardarLuchadorGameSparks(Luchador luchador,MonoBehaviour mono)
    {
        yield return mono.StartCoroutine(this.modeloGameSparks.GuardarLuchador(ConvertirLuchadorAJson(luchador), luchador.GetId(), mono));
    }
    
    public void OrdenarLuchadores()
    {
        // List.Sort is not stable, but ties are broken by name, so only fighters with equal
        // quality and equal name can swap places.
        luchadores.Sort(OrdenarLuchadorPorEstrellasYLuegoNombre);
    }

    /// <summary>
    /// Negating the quality comparison sorts descending: a fighter of quality 3 comes before one of
    /// quality 2, and two of quality 2 are ordered by name ascending.
    /// </summary>
    private static int OrdenarLuchadorPorEstrellasYLuegoNombre(Luchador x, Luchador y)
    {
        int xd = (-1) * x.GetCalidad().CompareTo(y.GetCalidad());
        return xd == 0 ? x.GetNombre().CompareTo(y.GetNombre()) : xd; //ORDEN Calidad
    }
    /// <summary>
    /// Requires more than three fighters, so the roster never drops below three through this check,
    /// and only a fighter in the Libre state can go.
    /// </summary>
    public bool PuedeEliminarLuchador(Luchador luchador)
    {
        if (this.luchadores.Count > 3 && luchador.GetEstado()==Estado.Libre)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Deletes remotely first, then removes locally and notifies observers with ELIMINADO.
    /// </summary>
    public IEnumerator EliminarLuchador(Luchador luchador, MonoBehaviour mono)
    {
       yield return mono.StartCoroutine(this.modeloGameSparks.BorrarLuchador(luchador.GetId(), mono));
        // The index is taken after the remote delete, so a list sorted or changed meanwhile still
        // loses this fighter. If the fighter is absent the index is -1 and RemoveAt throws.
        int index = this.luchadores.FindIndex(x => x.GetId() == luchador.GetId());
        this.luchadores.RemoveAt(index);
        ActualizarObservadores((int)EstadoLuchadorObservador.ELIMINADO);
    }
    /// <summary>
    /// Returns null when no fighter has that id.
    /// </summary>
    public Luchador GetLuchadorID(int id)
    {
        Luchador luchador = this.luchadores.Find(x => (x.GetId() == id));
        return luchador;
    }
    /// <summary>
    /// Ids come out in the roster's current sort order, not in creation order.
    /// </summary>
    public List<int> GetLuchadoresID()
    {
        List<int> luchadorIDS = new List<int>();
        foreach (Luchador luchador in this.luchadores)
        {
            luchadorIDS.Add(luchador.GetId());
        }
        return luchadorIDS;
    }
    /// <summary>
    /// Each case filters the roster by the matching state; a state with no case leaves the empty
    /// list, so the result is empty.
    /// </summary>
    public List<int> GetLuchadoresEstadoID(Estado estado)
    {
        List<int> luchadorIDS = new List<int>();
        List<Luchador> luchadoresAuxiliares = new List<Luchador>();
        switch (estado)
        {
            case Estado.Libre:
                luchadoresAuxiliares = this.luchadores.FindAll(x => x.GetEstado() == Estado.Libre);
                break;
            case Estado.Cardio:
                luchadoresAuxiliares = this.luchadores.FindAll(x => x.GetEstado() == Estado.Cardio);
                break;
            case Estado.Pesas:
                luchadoresAuxiliares = this.luchadores.FindAll(x => x.GetEstado() == Estado.Pesas);
                break;
            case Estado.Meditacion:
                luchadoresAuxiliares = this.luchadores.FindAll(x => x.GetEstado() == Estado.Meditacion);
                break;
            case Estado.Resistencia:
                luchadoresAuxiliares = this.luchadores.FindAll(x => x.GetEstado() == Estado.Resistencia);
                break;
            case Estado.Ocio:
                luchadoresAuxiliares = this.luchadores.FindAll(x => x.GetEstado() == Estado.Ocio);
                break;
            case Estado.Fusion:
                luchadoresAuxiliares = this.luchadores.FindAll(x => x.GetEstado() == Estado.Fusion);
                break;
            case Estado.Enfermeria:
                luchadoresAuxiliares = this.luchadores.FindAll(x => x.GetEstado() == Estado.Enfermeria);
                break;
            case Estado.Mision:
                luchadoresAuxiliares = this.luchadores.FindAll(x => x.GetEstado() == Estado.Mision);
                break;
        }
        // Ids keep the roster's sort order.
        foreach (Luchador luchador in luchadoresAuxiliares)
        {
            luchadorIDS.Add(luchador.GetId());
        }
        return luchadorIDS;
    }
     //------------General Objetos
     public List<Objeto> GetObjetosDisponibles()
    {
        // Returns the live list, so callers that change it change the manager's pool directly.
        return this.objetosDisponibles;
    }
    /// <summary>
    /// Position refers to the sorted pool; an out-of-range position throws.
    /// </summary>
    public Objeto GetObjetoDisponible(int posicion)
    {
        return this.objetosDisponibles[posicion];
    }
    /// <summary>
    /// The local list is updated and sorted before the remote add starts, so the UI sees the item
    /// even while the request runs.
    /// </summary>
    public IEnumerator AñadirObjetoNuevoDisponible(Objeto objeto, MonoBehaviour mono)
    {
        this.objetosDisponibles.Add(objeto);
        OrdenarObjetosDisponibles();
        yield return mono.StartCoroutine(this.modeloGameSparks.AgregarObjeto(objeto.GetIdJson(), mono));
    }
    /// <summary>
    /// Compares the item at that pool position with the fighter's current level; an item of level 5
    /// on a level 4 fighter gives false.
    /// </summary>
    public bool PuedeEquiparObjetoAlLuchador(int posicion, Luchador luchador)
    {
        if(this.objetosDisponibles[posicion].GetNivel() <= luchador.GetNivelActual())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Swaps a pool item onto a fighter and returns the fighter's previous item to the pool,
    /// updating remote storage for both.
    /// </summary>
    public IEnumerator EquiparObjetoAlLuchador(int posicion, Luchador luchador, MonoBehaviour mono)
    {
        // Captured before SetObjeto so the previous item is not lost once the new one replaces it.
        Objeto objetoAuxiliar = luchador.GetObjeto();
        yield return mono.StartCoroutine(luchador.SetObjeto(this.objetosDisponibles[posicion], mono));
        // The position is read again after SetObjeto finishes, so the pool must not change between
        // these awaited steps or a different item would be deleted and removed.
        yield return mono.StartCoroutine(this.modeloGameSparks.EliminarObjeto(this.objetosDisponibles[posicion].GetIdJson(), mono));
        this.objetosDisponibles.RemoveAt(posicion);

        // Level 0 marks the empty placeholder item, so only a real item goes back into the pool
        // and remote storage.
        if (objetoAuxiliar.GetNivel() > 0)
        {
            this.objetosDisponibles.Add(objetoAuxiliar);
            yield return mono.StartCoroutine(this.modeloGameSparks.AgregarObjeto(objetoAuxiliar.GetIdJson(), mono));
        }
        // Sorting only at the end keeps posicion valid for the RemoveAt above.
        OrdenarObjetosDisponibles();
    }
    /// <summary>
    /// A level 0 item is the empty placeholder, so there is nothing to remove.
    /// </summary>
    public bool PuedeQuitarObjetoAlLuchador(Luchador luchador)
    {
        if(luchador.GetObjeto().GetNivel() == 0)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns the fighter's item to the pool, records it remotely, and then gives the fighter the
    /// empty placeholder.
    /// </summary>
    public IEnumerator QuitarObjetoAlLuchador(Luchador luchador, MonoBehaviour mono)
    {
        this.objetosDisponibles.Add(luchador.GetObjeto());
        yield return mono.StartCoroutine(this.modeloGameSparks.AgregarObjeto(luchador.GetObjeto().GetIdJson(), mono));
        // The placeholder has id -1 and level 0; ConvertirLuchadorAJson stores the -1 and
        // CargarLuchadores turns -1 back into this placeholder.
        yield return mono.StartCoroutine(luchador.SetObjeto(new Objeto(-1, string.Empty, 0, 0, 0, 0, 0, 0), mono));
        OrdenarObjetosDisponibles();
    }

    private void OrdenarObjetosDisponibles()
    {
        objetosDisponibles.Sort(OrdenarObjetosDisponiblesNivelYNombre);
    }
    /// <summary>
    /// Ascending by level, then by name for equal levels; a level 1 item comes before a level 2
    /// item regardless of name.
    /// </summary>
    private static int OrdenarObjetosDisponiblesNivelYNombre(Objeto x, Objeto y)
    {
        int xd = x.GetNivel().CompareTo(y.GetNivel()); //ORDEN Nivel
        return xd == 0 ? x.GetNombre().CompareTo(y.GetNombre()) : xd;
    }
    public List<Objeto> GetObjetos()
    {
        return this.todosLosObjetos;
    }
    public Objeto GetObjeto(int posicion)
    {
        // Position in the catalog, which the loaders treat as the item id.
        return this.todosLosObjetos[posicion];
    }
     //------------General Movimiento
     public List<Movimiento> GetInventarioMovimientos()
    {
        return this.inventarioMovimientos;
    }
    /// <summary>
    /// Adds the move locally and sorts before asking remote storage to record it under its nature
    /// and id.
    /// </summary>
    public IEnumerator AddMovimientoInventario(Movimiento move, MonoBehaviour mono)
    {
        this.inventarioMovimientos.Add(move);
        OrdenarMovimientosDisponibles();
        yield return mono.StartCoroutine(this.modeloGameSparks.AgregarMovimiento(move.GetId(), move.GetNaturaleza(), mono));
    }
    /// <summary>
    /// True when the fighter's level is at least the move's level; equal levels are allowed.
    /// </summary>
    public bool PuedeAprenderMovimiento(Luchador luchador, Movimiento move)
    {
        if(luchador.GetNivelActual() >= move.GetNivel())
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The fighter learns the move into slot indiceMovimiento, then the move leaves the remote
    /// inventory and the local one.
    /// </summary>
    public IEnumerator AprenderMovimiento(Luchador luchador, int indiceMovimiento, Movimiento move, MonoBehaviour mono)
    {
        yield return mono.StartCoroutine(luchador.AprenderMovimiento(indiceMovimiento, move, mono));
        yield return mono.StartCoroutine(this.modeloGameSparks.EliminarMovimiento(move.GetId(), move.GetNaturaleza(), mono));
        // Compared with ==, so the move passed in must be found in the inventory; FindIndex gives
        // -1 otherwise and RemoveAt throws.
        int indice = this.inventarioMovimientos.FindIndex(x => x == move);
        this.inventarioMovimientos.RemoveAt(indice);
        OrdenarMovimientosDisponibles();
    }
    private void OrdenarMovimientosDisponibles()
    {
        inventarioMovimientos.Sort(OrdenarMovimientosDisponiblesNivelYNombre);
    }
    /// <summary>
    /// Ascending by level, then by name, matching the item ordering.
    /// </summary>
    private static int OrdenarMovimientosDisponiblesNivelYNombre(Movimiento x, Movimiento y)
    {
        int xd = x.GetNivel().CompareTo(y.GetNivel());//ORDEN Nivel
        return xd == 0 ? x.GetNombre().CompareTo(y.GetNombre()) : xd;
    }
    public List<Movimiento> GetMovimientosGris()
    {
        return this.todosMovimientosGris;
    }
    /// <summary>
    /// Positions follow the catalog's level order after loading, not the move ids.
    /// </summary>
    public Movimiento GetMovimientoGris(int posicion)
    {
        return todosMovimientosGris[posicion];
    }    
    public List<Movimiento> GetMovimientosAzul()
    {
        return this.todosMovimientosAzul;
    }
    public Movimiento GetMovimientoAzul(int posicion)
    {
        return todosMovimientosAzul[posicion];
    }    
    public List<Movimiento> GetMovimientosRojo()
    {
        return this.todosMovimientosRojo;
    }
    public Movimiento GetMovimientoRojo(int posicion)
    {
        return todosMovimientosRojo[posicion];
    }    
    public List<Movimiento> GetMovimientosVerde()
    {
        return this.todosMovimientosVerde;
    }
    public Movimiento GetMovimientoVerde(int posicion)
    {
        return todosMovimientosVerde[posicion];
    }    
    public List<Movimiento> GetMovimientosAmarillo()
    {
        return this.todosMovimientosAmarillo;
    }
    public Movimiento GetMovimientoAmarillo(int posicion)
    {
        return todosMovimientosAmarillo[posicion];
    }     
    
    // PATRON OBSERVER
    public void AñadirObservador(ILuchadoresObservador observador)
    {
        if (observador != null)
        {
            this.observadores.Add(observador);
        }
    }
    /// <summary>
    /// Remove drops only the first matching entry and does nothing if the observer is absent.
    /// </summary>
    public void EliminarObservador(ILuchadoresObservador observador)
    {
        if (this.observadores.Count > 0)
        {
            this.observadores.Remove(observador);
        }
    }
    /// <summary>
    /// Observers must not add or remove observers inside the callback, because changing the list
    /// during the foreach throws InvalidOperationException.
    /// </summary>
    public void ActualizarObservadores(int estado)
    {
        foreach (ILuchadoresObservador observador in this.observadores)
        {
            observador.ActualizarLuchadoresObservador(estado);
        }
    }
    /// <summary>
    /// Used when the listening screens go away, so no stale observer keeps receiving fighter
    /// changes.
    /// </summary>
    public void LimpiarObservadores()
    {
        this.observadores.Clear();
    }

    // SERIALIZATION AND DESERIALIZATION BATTLEFIELD
    private Newtonsoft.Json.JsonSerializerSettings SettignsConvertirJson()
    {
        return new Newtonsoft.Json.JsonSerializerSettings()
        {
            ContractResolver = new SerializarCamposPrivados()
        };
    }

    /// <summary>
    /// Flattens a fighter into DatosGuardadoLuchador: ids, quality, fight bonuses, five stats as
    /// current and maximum, level data, natures, state, equipped item and moves.
    /// </summary>
    public string ConvertirLuchadorAJson(Luchador luchador)
    {
        //Pasamos a un DatosGuardadoLuchador por compatibilidad con la caja de GameSparks
        DatosGuardadoLuchador datosGuardadoLuchador = new DatosGuardadoLuchador();
        datosGuardadoLuchador.id = luchador.GetId();
        datosGuardadoLuchador.idJson = luchador.GetIdJson();

        datosGuardadoLuchador.calidad = luchador.GetCalidad();
        datosGuardadoLuchador.bonificacionesPeleas = luchador.GetBonificacionesPeleas();

        // VALORES, MAXIMOS Y NIVEL
        datosGuardadoLuchador.vida = new DatosEstadistica
        {
            valorActual = luchador.GetValorActualVida(),
            valorMaximo = luchador.GetValorMaximoEstadisticaVida()
        };
        datosGuardadoLuchador.fuerza = new DatosEstadistica
        {
            valorActual = luchador.GetValorActualFuerza(),
            valorMaximo = luchador.GetValorMaximoEstadisticaFuerza()
        };
        datosGuardadoLuchador.defensa = new DatosEstadistica
        {
            valorActual = luchador.GetValorActualDefensa(),
            valorMaximo = luchador.GetValorMaximoEstadisticaDefensa()
        };
        datosGuardadoLuchador.tecnica = new DatosEstadistica
        {
            valorActual = luchador.GetValorActualTecnica(),
            valorMaximo = luchador.GetValorMaximoEstadisticaTecnica()
        };
        datosGuardadoLuchador.agilidad = new DatosEstadistica
        {
            valorActual = luchador.GetValorActualAgilidad(),
            valorMaximo = luchador.GetValorMaximoEstadisticaAgilidad()
        };
        datosGuardadoLuchador.nivel = new DatosNivel
        {
            nivelActual = luchador.GetNivelActual(),
            experienciaActual = luchador.GetExperienciaActual(),
            experienciaMaxima = luchador.GetExperienciaMaxima()
        };
        datosGuardadoLuchador.naturaleza = luchador.GetNaturaleza();
        datosGuardadoLuchador.naturalezaOriginal = luchador.GetNaturalezaOriginal();
        datosGuardadoLuchador.estado = luchador.GetEstado();
        // Only the item's id is saved; an empty slot is saved as -1 and the item's stats are
        // rebuilt from the catalog on load.
        datosGuardadoLuchador.objeto = luchador.GetObjeto().GetIdJson();
        datosGuardadoLuchador.movimientos = new List<DatosMovimiento>();
        // Exactly three move slots are saved, indexes 0 to 2, each as move id plus nature so the
        // move can be rebuilt without its details.
        DatosMovimiento datosMovimiento1 = new DatosMovimiento { id = luchador.GetMovimiento(0).GetId(), naturaleza = luchador.GetMovimiento(0).GetNaturaleza() };
        DatosMovimiento datosMovimiento2 = new DatosMovimiento { id = luchador.GetMovimiento(1).GetId(), naturaleza = luchador.GetMovimiento(1).GetNaturaleza() };
        DatosMovimiento datosMovimiento3 = new DatosMovimiento { id = luchador.GetMovimiento(2).GetId(), naturaleza = luchador.GetMovimiento(2).GetNaturaleza() };
        datosGuardadoLuchador.movimientos.Add(datosMovimiento1);
        datosGuardadoLuchador.movimientos.Add(datosMovimiento2);
        datosGuardadoLuchador.movimientos.Add(datosMovimiento3);
        return ConvertirObjetoAJson(datosGuardadoLuchador);
    }
    public string ConvertirObjetoAJson(object objeto)
    {
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(objeto, SettignsConvertirJson());
        return json;
    }
    /// <summary>
    /// Each key of the GSData holds one saved fighter; the method rebuilds DatosGuardadoLuchador
    /// from it and creates a LuchadorGenerico with the resolved item.
    /// </summary>
    private void CargarLuchadores(GSData cargaLuchadores)
    {
        if (cargaLuchadores != null)
        {
            List<string> keys = new List<string>(cargaLuchadores.BaseData.Keys);
            foreach (string key in keys)
            {
                DatosGuardadoLuchador datosGuardadoLuchador = new DatosGuardadoLuchador();
                // GetValueOrDefault turns a missing numeric field into 0 rather than failing.
                datosGuardadoLuchador.id = cargaLuchadores.GetGSData(key).GetInt("id").GetValueOrDefault();
                datosGuardadoLuchador.idJson = cargaLuchadores.GetGSData(key).GetInt("idJson").GetValueOrDefault();

                datosGuardadoLuchador.calidad = cargaLuchadores.GetGSData(key).GetInt("calidad").GetValueOrDefault();
                datosGuardadoLuchador.bonificacionesPeleas = cargaLuchadores.GetGSData(key).GetInt("bonificacionesPeleas").GetValueOrDefault();

                datosGuardadoLuchador.vida = new DatosEstadistica
                {
                    valorActual = cargaLuchadores.GetGSData(key).GetGSData("vida").GetInt("valorActual").GetValueOrDefault(),
                    valorMaximo = cargaLuchadores.GetGSData(key).GetGSData("vida").GetInt("valorMaximo").GetValueOrDefault()
                };
                datosGuardadoLuchador.defensa = new DatosEstadistica
                {
                    valorActual = cargaLuchadores.GetGSData(key).GetGSData("defensa").GetInt("valorActual").GetValueOrDefault(),
                    valorMaximo = cargaLuchadores.GetGSData(key).GetGSData("defensa").GetInt("valorMaximo").GetValueOrDefault()
                };
                datosGuardadoLuchador.fuerza = new DatosEstadistica
                {
                    valorActual = cargaLuchadores.GetGSData(key).GetGSData("fuerza").GetInt("valorActual").GetValueOrDefault(),
                    valorMaximo = cargaLuchadores.GetGSData(key).GetGSData("fuerza").GetInt("valorMaximo").GetValueOrDefault()
                };
                datosGuardadoLuchador.tecnica = new DatosEstadistica
                {
                    valorActual = cargaLuchadores.GetGSData(key).GetGSData("tecnica").GetInt("valorActual").GetValueOrDefault(),
                    valorMaximo = cargaLuchadores.GetGSData(key).GetGSData("tecnica").GetInt("valorMaximo").GetValueOrDefault()
                };
                datosGuardadoLuchador.agilidad = new DatosEstadistica
                {
                    valorActual = cargaLuchadores.GetGSData(key).GetGSData("agilidad").GetInt("valorActual").GetValueOrDefault(),
                    valorMaximo = cargaLuchadores.GetGSData(key).GetGSData("agilidad").GetInt("valorMaximo").GetValueOrDefault()
                };
                datosGuardadoLuchador.nivel = new DatosNivel
                {
                    nivelActual = cargaLuchadores.GetGSData(key).GetGSData("nivel").GetInt("nivelActual").GetValueOrDefault(),
                    experienciaActual = cargaLuchadores.GetGSData(key).GetGSData("nivel").GetInt("experienciaActual").GetValueOrDefault(),
                    experienciaMaxima = cargaLuchadores.GetGSData(key).GetGSData("nivel").GetInt("experienciaMaxima").GetValueOrDefault()
                };
                // These three casts use the nullable value without a default, so a missing
                // natureza, naturalezaOriginal or estado field throws on load.
                datosGuardadoLuchador.naturaleza = (Naturaleza)cargaLuchadores.GetGSData(key).GetInt("naturaleza");
                datosGuardadoLuchador.naturalezaOriginal = (Naturaleza)cargaLuchadores.GetGSData(key).GetInt("naturalezaOriginal");
                datosGuardadoLuchador.estado = (Estado)cargaLuchadores.GetGSData(key).GetInt("estado");
                datosGuardadoLuchador.objeto = cargaLuchadores.GetGSData(key).GetInt("objeto").GetValueOrDefault();
                datosGuardadoLuchador.movimientos = new List<DatosMovimiento>();
                // The saved movimientos list must hold at least three entries; fewer makes the
                // indexer throw.
                DatosMovimiento datosMovimiento1 = new DatosMovimiento();
                datosMovimiento1.id = cargaLuchadores.GetGSData(key).GetGSDataList("movimientos")[0].GetInt("id").GetValueOrDefault();
                datosMovimiento1.naturaleza = cargaLuchadores.GetGSData(key).GetGSDataList("movimientos")[0].GetInt("naturaleza").GetValueOrDefault();
                DatosMovimiento datosMovimiento2 = new DatosMovimiento();
                datosMovimiento2.id = cargaLuchadores.GetGSData(key).GetGSDataList("movimientos")[1].GetInt("id").GetValueOrDefault();
                datosMovimiento2.naturaleza = cargaLuchadores.GetGSData(key).GetGSDataList("movimientos")[1].GetInt("naturaleza").GetValueOrDefault();
                DatosMovimiento datosMovimiento3 = new DatosMovimiento();
                datosMovimiento3.id = cargaLuchadores.GetGSData(key).GetGSDataList("movimientos")[2].GetInt("id").GetValueOrDefault();
                datosMovimiento3.naturaleza = cargaLuchadores.GetGSData(key).GetGSDataList("movimientos")[2].GetInt("naturaleza").GetValueOrDefault();
                datosGuardadoLuchador.movimientos.Add(datosMovimiento1);
                datosGuardadoLuchador.movimientos.Add(datosMovimiento2);
                datosGuardadoLuchador.movimientos.Add(datosMovimiento3);
                Objeto objetoAux;
                // The saved -1 from ConvertirLuchadorAJson becomes the empty placeholder again.
                if(datosGuardadoLuchador.objeto == -1)
                {
                    objetoAux = new Objeto(-1, string.Empty, 0, 0, 0, 0, 0, 0);
                }
                else
                {
                    objetoAux = new Objeto(datosGuardadoLuchador.objeto, this.todosLosObjetos[datosGuardadoLuchador.objeto].GetNombre(), this.todosLosObjetos[datosGuardadoLuchador.objeto].GetNivel(),
                    this.todosLosObjetos[datosGuardadoLuchador.objeto].GetBonificacionVida(), this.todosLosObjetos[datosGuardadoLuchador.objeto].GetBonificacionDefensa(), this.todosLosObjetos[datosGuardadoLuchador.objeto].GetBonificacionFuerza(), 
                    this.todosLosObjetos[datosGuardadoLuchador.objeto].GetBonificacionTecnica(), this.todosLosObjetos[datosGuardadoLuchador.objeto].GetBonificacionAgilidad());
                }
                
                this.luchadores.Add(new LuchadorGenerico(datosGuardadoLuchador, objetoAux));
            }
            // One sort after all fighters are added restores quality then name order.
            OrdenarLuchadores();
        }
    }
    /// <summary>
    /// Each key is an item id in text and its value is how many copies the player owns; for example
    /// key "3" with value 2 adds two copies of catalog item 3.
    /// </summary>
    private void CargarObjetosDisponibles(GSData objetos)
    {
        if (objetos != null)
        {
            List<string> keys = new List<string>(objetos.BaseData.Keys);
            foreach (string key in keys)
            {
                int cantidadObjetos = objetos.GetInt(key).GetValueOrDefault();
                // int.Parse throws on a key that is not a whole number.
                int idObjeto = int.Parse(key);
                for (int i = 0; i < cantidadObjetos; i++)
                {
                    this.objetosDisponibles.Add(new Objeto(
                    idObjeto,
                    this.todosLosObjetos[idObjeto].GetNombre(),
                    this.todosLosObjetos[idObjeto].GetNivel(),
                    this.todosLosObjetos[idObjeto].GetBonificacionVida(),
                    this.todosLosObjetos[idObjeto].GetBonificacionDefensa(),
                    this.todosLosObjetos[idObjeto].GetBonificacionFuerza(),
                    this.todosLosObjetos[idObjeto].GetBonificacionTecnica(),
                    this.todosLosObjetos[idObjeto].GetBonificacionAgilidad()));
                }
            }
            OrdenarObjetosDisponibles();
        }
    }
    /// <summary>
    /// Two levels: the outer key is the nature code and the inner key is the move id, with the
    /// count as value; {"1": {"7": 2}} adds two Movimiento(1, 7).
    /// </summary>
    private void CargarInventarioMovimientos(GSData movimientos)
    {
        if (movimientos != null)
        {
            List<string> keyslaves = new List<string>(movimientos.BaseData.Keys);
            foreach (string keyslave in keyslaves)
            {
                List<string> keys = new List<string>(movimientos.GetGSData(keyslave).BaseData.Keys);
                foreach (string key in keys)
                {
                    int cantidadMovimientos = movimientos.GetGSData(keyslave).GetInt(key).GetValueOrDefault();
                    int naturaleza = int.Parse(keyslave);
                    int idMovimiento = int.Parse(key);
                    for (int i = 0; i < cantidadMovimientos; i++)
                    {
                        this.inventarioMovimientos.Add(new Movimiento(
                        naturaleza,
                        idMovimiento));
                    }
                }
            }
            OrdenarMovimientosDisponibles();
        }
    }
    /// <summary>
    /// The JSON is a dictionary keyed by item id; entries are appended in the order the
    /// deserializer yields them.
    /// </summary>
    private void CargarObjetosLuchadores()
    {
        var json = (TextAsset)Resources.Load(PathObjetosLuchadores);//Carga JSON en Resources
        var listaObjetos = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoObjetosLuchadores>>(json.ToString());
        foreach (KeyValuePair<int, JSONInfoObjetosLuchadores> entry in listaObjetos)
        {
            Objeto objeto = new Objeto(entry.Key, entry.Value.Nombre, entry.Value.Nivel, entry.Value.BonificacionVida, entry.Value.BonificacionDefensa,
            entry.Value.BonificacionFuerza, entry.Value.BonificacionTecnica, entry.Value.BonificacionAgilidad);
            this.todosLosObjetos.Add(objeto);
        }
    }
    /// <summary>
    /// Each key of the JSON dictionary is a move id; the value itself is only used for
    /// deserialization, and the move is built from nature 0 and that id.
    /// </summary>
    private void CargarMovimientosGris()
    {
        var json = (TextAsset)Resources.Load(PathTodosMovimientosGris);//Carga JSON en Resources
        var listaMovimientos = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoMovimientos>>(json.ToString());
        foreach (KeyValuePair<int, JSONInfoMovimientos> entry in listaMovimientos)
        {
            Movimiento movimiento = new Movimiento(0, entry.Key);
            this.todosMovimientosGris.Add(movimiento);
        }
        todosMovimientosGris.Sort(OrdenarMovimientos);
    }
    private void CargarMovimientosAzul()
    {
        var json = (TextAsset)Resources.Load(PathTodosMovimientosAzul);//Carga JSON en Resources
        var listaMovimientos = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoMovimientos>>(json.ToString());
        foreach (KeyValuePair<int, JSONInfoMovimientos> entry in listaMovimientos)
        {
            Movimiento movimiento = new Movimiento(1, entry.Key);
            this.todosMovimientosAzul.Add(movimiento);
        }
        todosMovimientosAzul.Sort(OrdenarMovimientos);
    }
    private void CargarMovimientosRojo()
    {
        var json = (TextAsset)Resources.Load(PathTodosMovimientosRojo);//Carga JSON en Resources
        var listaMovimientos = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoMovimientos>>(json.ToString());
        foreach (KeyValuePair<int, JSONInfoMovimientos> entry in listaMovimientos)
        {
            Movimiento movimiento = new Movimiento(2, entry.Key);
            this.todosMovimientosRojo.Add(movimiento);
        }
        todosMovimientosRojo.Sort(OrdenarMovimientos);
    }
    private void CargarMovimientosVerde()
    {
        var json = (TextAsset)Resources.Load(PathTodosMovimientosVerde);//Carga JSON en Resources
        var listaMovimientos = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoMovimientos>>(json.ToString());
        foreach (KeyValuePair<int, JSONInfoMovimientos> entry in listaMovimientos)
        {
            Movimiento movimiento = new Movimiento(3, entry.Key);
            this.todosMovimientosVerde.Add(movimiento);
        }
        todosMovimientosVerde.Sort(OrdenarMovimientos);
    }
    private void CargarMovimientosAmarillo()
    {
        var json = (TextAsset)Resources.Load(PathTodosMovimientosAmarillo);//Carga JSON en Resources
        var listaMovimientos = JsonConvert.DeserializeObject<Dictionary<int, JSONInfoMovimientos>>(json.ToString());
        foreach (KeyValuePair<int, JSONInfoMovimientos> entry in listaMovimientos)
        {
            Movimiento movimiento = new Movimiento(4, entry.Key);
            this.todosMovimientosAmarillo.Add(movimiento);
        }
        todosMovimientosAmarillo.Sort(OrdenarMovimientos);
    }
    /// <summary>
    /// Compares level only, so moves of equal level may end up in any relative order after Sort.
    /// </summary>
    private static int OrdenarMovimientos(Movimiento x, Movimiento y)
    {
        return x.GetNivel().CompareTo(y.GetNivel());
    }
    /// <summary>
    /// Rebuilds all lists and catalogs first, then restores saved state only when data is present;
    /// with null data the manager keeps empty player lists and idActualLuchador unchanged.
    /// </summary>
    public void CargarDatos(GSData data)
    {
        InicializarManager();
        if (data != null)
        {
            // A missing counter becomes 0, so new fighters would start again from id 0.
            this.idActualLuchador = data.GetInt("idActualLuchador").GetValueOrDefault();
            // Fighters are loaded before the pool and the inventory, but each loader depends only
            // on the catalogs filled by InicializarManager.
            CargarLuchadores(data.GetGSData("luchadores"));
            CargarObjetosDisponibles(data.GetGSData("objetosDisponibles"));
            CargarInventarioMovimientos(data.GetGSData("inventarioMovimientos"));
        }
    }
    /// <summary>
    /// Replaces every list with a new empty one and reloads all catalogs, so calling it again drops
    /// any loaded player state; observers and idActualLuchador are not touched.
    /// </summary>
    public void InicializarManager()
    {
        this.luchadores = new List<Luchador>();

        this.objetosDisponibles = new List<Objeto>();
        this.todosLosObjetos = new List<Objeto>();

        this.inventarioMovimientos = new List<Movimiento>();
        this.todosMovimientosGris = new List<Movimiento>();
        this.todosMovimientosAzul = new List<Movimiento>();
        this.todosMovimientosRojo = new List<Movimiento>();
        this.todosMovimientosVerde = new List<Movimiento>();
        this.todosMovimientosAmarillo = new List<Movimiento>();

        CargarObjetosLuchadores();

        // Each colour is loaded with its fixed nature code, 0 for Gris through 4 for Amarillo,
        // matching the nature keys used by the move inventory.
        CargarMovimientosGris();
        CargarMovimientosAzul();
        CargarMovimientosRojo();
        CargarMovimientosVerde();
        CargarMovimientosAmarillo();
    }
}
