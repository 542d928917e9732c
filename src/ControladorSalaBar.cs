/*
 * Starts the three fight modes from the bar room and supplies fighter details for its selection
 * list. Each start coroutine first hands the chosen fighters to ModosManager, broadcasts Loading
 * and records the analytics event. It then waits for the mode's start coroutine on the injected
 * MonoBehaviour and polls the view every frame until its loading overlay counter drops to zero.
 * Only then does it clear ModosManager's observers and switch scene activation on, in that order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ControladorSalaBar 
{
    //Reference a nuestro modelo
    private VistaSalaBar vista;
    private LuchadoresManager modeloLuchadores;
    private ModosManager modeloModos;
    private RefugioManager modeloRefugio;
    private GameSparksManager modeloGameSparks;
    private readonly JugadorManager modeloJugador;
    private MonoBehaviour mono;

    // Constructor que inicializa la referencia a nuestro modelo y vista
    //MonoBehaviour lo necesito para poder correr las corrutinas...
    public ControladorSalaBar(VistaSalaBar vista, MonoBehaviour mono)
    {
        this.vista = vista;
        this.modeloLuchadores = LuchadoresManager.GetInstancia();
        this.modeloModos = ModosManager.GetInstancia();
        this.modeloRefugio = RefugioManager.GetInstancia();
        this.modeloGameSparks = GameSparksManager.GetInstancia();
        this.modeloJugador = JugadorManager.GetInstancia();
        this.mono = mono;
    }
    public string GetNombreLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetNombre();
    }

    public int GetNivelLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetNivelActual();
    }

    public int GetCalidadLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        return luchador.GetCalidad();
    }
    public string GetPathImagenLuchador(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        // The path is the original nature's numeric value, a slash, then the JSON id. For example,
        // nature 3 and id 8 give "3/8".
        string urlImagen = ((int)luchador.GetNaturalezaOriginal()).ToString() + "/" + luchador.GetIdJson().ToString();
        return urlImagen;
    }

    public IEnumerator EmpezarFastFight(int personaje)
    {
        Luchador luchador = modeloLuchadores.GetLuchadorID(personaje);
        // The single fighter is selected before StartFastFight runs, since that coroutine takes no
        // fighter argument.
        modeloModos.SeleccionarUnLuchador(luchador);
        // Desactivamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        AnaliticasManager.GetInstancia().JugarFastFight();
        yield return mono.StartCoroutine(modeloModos.StartFastFight());
        // Esperamos a que termine la carga del cartel cargando y la pantalla de opacidad
        while (vista.GetCargaSinOpacidadOn() > 0)
        {
            yield return null;
        }
        // Observers are cleared before activation is switched on, so the mode manager no longer
        // notifies this screen once the scene activates.
        modeloModos.LimpiarObservadores();
        modeloModos.SetActivarEscena(true);
    }

    public IEnumerator EmpezarClubMode(int idPersonajeCentro, int idPersonajeDerecha, int idPersonajeIzquierda, int reto)
    {
        Luchador centro = modeloLuchadores.GetLuchadorID(idPersonajeCentro);
        Luchador derecha = modeloLuchadores.GetLuchadorID(idPersonajeDerecha);
        Luchador izquierda = modeloLuchadores.GetLuchadorID(idPersonajeIzquierda);
        // ModosManager receives the fighters in centre, right, left order, not in the parameter
        // order.
        List<Luchador> luchadores = new List<Luchador>() { centro, derecha, izquierda };
        modeloModos.SeleccionarTresLuchadores(luchadores);
        // Desactivamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        AnaliticasManager.GetInstancia().JugarClubMode();
        // reto is passed to StartClubMode unchanged. Unlike the other two modes, this wait has no
        // comment but follows the same overlay polling.
        yield return mono.StartCoroutine(modeloModos.StartClubMode(reto));
        while (vista.GetCargaSinOpacidadOn() > 0)
        {
            yield return null;
        }
        modeloModos.LimpiarObservadores();
        modeloModos.SetActivarEscena(true);
    }

    /// <summary>
    /// Same flow as the club mode but with no challenge argument. It records the survival analytics
    /// event and starts the survival mode.
    /// </summary>
    public IEnumerator EmpezarKingOfTheStreets(int idPersonajeCentro, int idPersonajeDerecha, int idPersonajeIzquierda)
    {
        Luchador centro = modeloLuchadores.GetLuchadorID(idPersonajeCentro);
        Luchador derecha = modeloLuchadores.GetLuchadorID(idPersonajeDerecha);
        Luchador izquierda = modeloLuchadores.GetLuchadorID(idPersonajeIzquierda);
        List<Luchador> luchadores = new List<Luchador>() { centro, derecha, izquierda };
        modeloModos.SeleccionarTresLuchadores(luchadores);
        // Desactivamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        AnaliticasManager.GetInstancia().JugarSurvival();
        yield return mono.StartCoroutine(modeloModos.StartSurvival());
        // Esperamos a que termine la carga del cartel cargando y la pantalla de opacidad
        while (vista.GetCargaSinOpacidadOn() > 0)
        {
            yield return null;
        }
        modeloModos.LimpiarObservadores();
        modeloModos.SetActivarEscena(true);
    }
    public int GetNivelRefugio()
    {
        return modeloRefugio.GetNivelRefugio();
    }

    public bool HayConsejosSalas()
    {
        int consejosSalas = modeloJugador.GetConsejosSalas();
        // Tips count as on only when the stored value equals SiguientePantallaSalas.Consejos. Any
        // other value is treated as off.
        if (consejosSalas == (int)SiguientePantallaSalas.Consejos)
        {            
            return true;
        }
        return false;
    }
        
}
