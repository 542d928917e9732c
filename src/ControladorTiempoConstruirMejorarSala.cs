using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the panel that shows a room's remaining build or upgrade time and lets the player finish
/// it early by paying teeth.
/// </summary>
[Serializable]
public class ControladorTiempoConstruirMejorarSala
{
    private readonly VistaTiempoConstruirMejorarSala vista;
    private readonly RefugioManager modeloRefugio;
    private readonly TiempoManager modeloTiempo;
    private readonly MonedaManager modeloMoneda;
    private readonly GameSparksManager modeloGameSparks;
    private readonly JugadorManager modeloJugador;
    private readonly MonoBehaviour mono;

    public ControladorTiempoConstruirMejorarSala(VistaTiempoConstruirMejorarSala vista, MonoBehaviour mono)
    {
        this.vista = vista;
        this.modeloRefugio = RefugioManager.GetInstancia();
        this.modeloTiempo = TiempoManager.GetInstancia();
        this.modeloMoneda = MonedaManager.GetInstancia();
        this.modeloGameSparks = GameSparksManager.GetInstancia();
        this.modeloJugador = JugadorManager.GetInstancia();
        this.mono = mono;
    }

    /// <summary>
    /// Devuelve el tiempo restante de la construcción/mejora
    /// </summary>
    /// <param name="sala">El index de la sala</param>
    /// <returns>El tiempo</returns>
    public string GetTiempoConstruccionMejoraSala(int sala)
    {
        TimeSpan tiempoRecompensa = this.GetTiempoRecompensa(sala);
        string tiempo = string.Empty;
        // Parts that are zero are left out. For example, 1h 0m 5s shows as "1h 5s", and a finished
        // timer shows as an empty string. Days keep any count above 23 hours from being lost.
        if (tiempoRecompensa.Days != 0)
        {
            tiempo += tiempoRecompensa.Days.ToString() + "d ";
        }
        if (tiempoRecompensa.Hours != 0)
        {
            tiempo += tiempoRecompensa.Hours.ToString() + "h ";
        }
        if (tiempoRecompensa.Minutes != 0)
        {
            tiempo += tiempoRecompensa.Minutes.ToString() + "m ";
        }
        if (tiempoRecompensa.Seconds != 0)
        {
            tiempo += tiempoRecompensa.Seconds.ToString() + "s";
        }
        return tiempo;
    }

    /// <summary>
    /// Devuelve la cantidad de dientes que costaria
    /// dependiendo de cuanto tiempo queda para acabar
    /// </summary>
    /// <param name="sala">El index de la sala</param>
    /// <returns>Los dientes</returns>
    public int GetDientesPorTiempo(int sala)
    {
        TimeSpan tiempoRecompensa = this.GetTiempoRecompensa(sala);
        // The cost is derived from the remaining minutes, including fractions, so it falls as the
        // timer runs down.
        return this.modeloMoneda.GetCantidadDientesTiempo(tiempoRecompensa.TotalMinutes);
    }

    /// <summary>
    /// Devuelve el tiempo restante de la construcción/mejora de la sala
    /// </summary>
    /// <param name="sala">la sala que esta siendo construida o mejorada</param>
    /// <returns>El tiempo</returns>
    private TimeSpan GetTiempoRecompensa(int sala)
    {
        List<int> recompensasSala = this.modeloRefugio.GetRecompensasSala(sala);
        // Only the room's first reward is treated as its build or upgrade timer. The room must
        // have at least one reward.
        TimeSpan tiempoRecompensa = this.modeloTiempo.GetTiempoRestanteRecompensa(recompensasSala[0]);
        return tiempoRecompensa;
    }

    /// <summary>
    /// Devuelve el nombre de la sala
    /// </summary>
    /// <param name="sala">El index de la sala</param>
    /// <returns>El nombre</returns>
    public string GetNombreSala(int sala)
    {
        return this.modeloRefugio.GetNombreSala(this.modeloRefugio.GetTipoSala(sala));
    }

    /// <summary>
    /// Devuelve la descripción de la sala
    /// </summary>
    /// <param name="sala">El index de la sala</param>
    /// <returns>La descripción</returns>
    public string GetDescripcionSala(int sala)
    {
        return this.modeloRefugio.GetDescripcionSala(this.modeloRefugio.GetTipoSala(sala));
    }

    /// <summary>
    /// Devuelve el nivel de la sala
    /// </summary>
    /// <param name="sala">El index de la sala</param>
    /// <returns>El nivel</returns>
    public int GetNivelSala(int sala)
    {
        int nivelSala = this.modeloRefugio.GetNivelSala(sala);
        return nivelSala;
    }

    /// <summary>
    /// Devuelve si la sala esta siendo construida o mejorada
    /// </summary>
    /// <param name="sala">El index de la sala</param>
    /// <returns>True si esta siendo construida o mejorada, false si no lo esta</returns>
    public bool GetSalaEnConstruccionMejora(int sala){
        if (this.modeloRefugio.GetEstaSiendoConstruida(sala) == (int)EstaSiendoConstruida.Verdadero 
            || this.modeloRefugio.GetEstaSiendoMejorada(sala) == (int)EstaSiendoMejorada.Verdadero)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Devuelve si el jugador tiene al menos los dientes pasados por parámetro
    /// </summary>
    /// <param name="dientes">La cantidad de dientes necesaria</param>
    /// <returns>True si el jugador tiene más o igual, false si no tiene suficientes</returns>
    public bool PuedeAcabarConstruccionMejora(int dientes)
    {
        return this.modeloMoneda.PuedeComprarObjetoConDientes(dientes);
    }

    /// <summary>
    /// Acaba con la construccion/mejora de la sala pasada por parámetro
    /// </summary>
    /// <param name="sala">El index de la sala</param>
    /// <returns>Vacío</returns>
    public IEnumerator AcabarConstruccionMejora(int sala, int dientes)
    {
        List<int> recompensasSala = this.modeloRefugio.GetRecompensasSala(sala);

        // Loading and Loaded bracket the server work. The same pattern is used before and after
        // each GameSparks sequence in these files.
        this.modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);

        bool estaSiendoConstruida = false;

        // Read before the reward runs, since running it may clear the "being built" flag. The flag
        // decides which analytics event is sent.
        if (this.GetEstaSiendoConstruida(sala) == (int)EstaSiendoConstruida.Verdadero)
        {
            estaSiendoConstruida = true;
        }

        // The notification is deleted, then the reward is run, then the teeth are charged, each
        // waiting for the one before. If a step fails without throwing, the later steps still run.
        yield return this.mono.StartCoroutine(this.modeloGameSparks.BorrarNotificacion(recompensasSala[0], this.mono));

        yield return this.mono.StartCoroutine(this.modeloTiempo.EjecutarRecompensa(recompensasSala[0]));

        yield return this.mono.StartCoroutine(this.modeloMoneda.EliminarCantidadDientes(dientes, this.mono));

        if (estaSiendoConstruida) {
            AnaliticasManager.GetInstancia().PagoGemas(0);
        } else {
            AnaliticasManager.GetInstancia().PagoGemas(1);
        }

        this.modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);

        if (this.GetEsTutorial() == 1)
        {
            this.vista.TerminadaConstruccionTutorial();
        }
    }

    /// <summary>
    /// Devuelve el valor del jugador si esta en el tutorial o no
    /// </summary>
    /// <returns>El valor, 1 si esta en tutorial, 0 si no</returns>
    public int GetEsTutorial(){
        return this.modeloJugador.GetEsTutorial();
    }

    /// <summary>
    /// Si la sala esta siendo construida
    /// </summary>
    /// <param name="sala">El index de la sala</param>
    /// <returns>1 si esta siendo construida, 0 si no lo está</returns>
    public int GetEstaSiendoConstruida(int sala)
    {
        int estaSiendoConstruida = this.modeloRefugio.GetEstaSiendoConstruida(sala);
        return estaSiendoConstruida;
    }

    public bool HayConsejosSalas()
    {
        int consejosSalas = this.modeloJugador.GetConsejosSalas();
        if (consejosSalas == (int)SiguientePantallaSalas.Consejos)
        {
            return true;
        }
        return false;
    }

    public void AñadirTiempoObservador(ITiempoObservador observador)
    {
        this.modeloTiempo.AñadirObservador(observador);
    }

    public void EliminarTiempoObservador(ITiempoObservador observador)
    {
        this.modeloTiempo.EliminarObservador(observador);
    }
}
