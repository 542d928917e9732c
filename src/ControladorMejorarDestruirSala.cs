using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Controller for the upgrade-or-demolish room panel; network steps run as coroutines on the given
/// MonoBehaviour.
/// </summary>
[Serializable]
public class ControladorMejorarDestruirSala
{
    //Reference a nuetsro modelo
    private readonly VistaMejorarDestruirSala vista;
    private readonly RefugioManager modeloRefugio;
    private readonly MonedaManager modeloMoneda;
    private readonly GameSparksManager modeloGameSparks;
    private readonly MonoBehaviour mono;

    // Constructor que inicializa la referencia a nuetsro modelo y vista
    //MonoBehaviour lo necesito para poder correr las corrutinas...
    public ControladorMejorarDestruirSala(VistaMejorarDestruirSala vista, MonoBehaviour mono)
    {
        this.vista = vista;
        this.modeloRefugio = RefugioManager.GetInstancia();
        this.modeloMoneda = MonedaManager.GetInstancia();
        this.modeloGameSparks = GameSparksManager.GetInstancia();
        this.mono = mono;
    }

    public int GetNumeroPersonasEnSala(int sala)
    {
        return modeloRefugio.GetNumeroPersonasSala(sala);
    }

    public String GetNombreSala(int sala)
    {
        TipoSala tipoSala = modeloRefugio.GetTipoSala(sala);
        return modeloRefugio.GetNombreSala(tipoSala);
    }
    public bool PuedeMejorarSala(int sala)
    {
        // Passes the player's current money so the refuge can check the upgrade cost against it.
        return modeloRefugio.PuedeMejorarSala(sala, modeloMoneda.GetCantidadActualDinero());
    }
    public IEnumerator DestruirSala(int sala)
    {
        // Desactivamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // Destruimos la sala
        yield return mono.StartCoroutine(modeloRefugio.DestruirSala(sala,mono));
        // Activamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        // Cerramos la ventana activa
        vista.DestruidaSalaRefugio();
    }

    /// <summary>
    /// Upgrade starts before payment; the cost is read after EmpezarMejoraSala, so it is whatever
    /// GetCosteMejoraSala returns once the upgrade has begun.
    /// </summary>
    public IEnumerator MejorarSala(int sala)
    {
        // Desactivamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // Empezamos a mejorar la sala
        yield return mono.StartCoroutine(modeloRefugio.EmpezarMejoraSala(sala, mono));
        // Pagammos la sala
        yield return mono.StartCoroutine(modeloMoneda.EliminarCantidadDinero(modeloRefugio.GetCosteMejoraSala(sala),mono));        
        // Activamos los botones en Gamesparks
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        // Cerramos la ventana activa
        vista.MejoradaSalaRefugio();
    }
    public TipoSala GetTipoSala(int sala)
    {
        TipoSala tipoSala = modeloRefugio.GetTipoSala(sala);
        return tipoSala;
    }
}
