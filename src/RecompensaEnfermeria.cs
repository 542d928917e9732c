using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clase hija de Recompensa, se encarga de gestionar la recompensa del tipo enfermería
/// </summary>
[Serializable]
public class RecompensaEnfermeria : Recompensa
{

    /// <summary>
    /// Atributo que indica que se ha ejecutado dicha recompensa
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    private bool recompensaEjecutada;

    /// <summary>
    /// Objeto mono
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    private MonoBehaviour mono;

    /// <summary>
    /// El tiempo final sin decimales
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    private DateTime tiempoFinal;

    /// <summary>
    /// El luchador asociado a esta recompensa
    /// </summary>
    private readonly int luchador;


    /// <summary>
    /// Constructor principal de RecompensaEnfermeria
    /// </summary>
    /// <param name="id">El id de la recompensa</param>
    /// <param name="idLuchador">El luchador asociado a esta recompensa</param>
    /// <param name="tiempoFinalRecompensa">El tiempo final de la recompensa</param>
    /// <param name="tiempoRecompensa">El tiempo de la recompensa</param>
    public RecompensaEnfermeria(int id, int idLuchador, long tiempoFinalRecompensa, TimeSpan tiempoRecompensa)
    {
        this.id = id;
        this.luchador = idLuchador;
        this.tiempoFinalRecompensa = tiempoFinalRecompensa;
        this.tipoRecompensa = TipoRecompensa.Enfermeria;
        this.tiempoRecompensa = tiempoRecompensa;
        this.tiempoRestante = tiempoRecompensa;
        this.tiempoFinal = new DateTime(this.tiempoFinalRecompensa);
        this.mono = TiempoManager.GetInstancia().GetMonoBehaviour();
    }

    public override void ComprobarTiemposRecompensa(DateTime tiempoActual)
    {
        // A compare of zero or more means the end time is reached or past, so the reward runs once
        // the due moment itself arrives.
        int diferencia = DateTime.Compare(tiempoActual, this.tiempoFinal);
        if (diferencia >= 0)
        {
            // The coroutine starts without being awaited, so the countdown keeps going while the
            // backend calls run.
            mono.StartCoroutine(EjecutarRecompensa());

        }
        else
        {
            // While not due, the remaining time is reset from the given clock, which replaces the
            // drift of the one-second ticks.
            tiempoRestante = tiempoFinal - tiempoActual;
        }
    }

    public override IEnumerator EjecutarRecompensa()
    {
        // The flag is set before the first yield so that a Temporizador tick during the backend
        // calls does not start a second run.
        recompensaEjecutada = true;
        GameSparksManager gameSparks = GameSparksManager.GetInstancia();
        RefugioManager modeloRefugio = RefugioManager.GetInstancia();
        
        //se actualiza a cargando
        gameSparks.ActualizarGameSparksObservadores(3);
        //se elimina el luchador en enfermería
        yield return mono.StartCoroutine(modeloRefugio.EliminarLuchadorEnfermeria(3, id, luchador,mono));
        //se elimina la recompesa en la base de datos
        yield return mono.StartCoroutine(gameSparks.BorrarEnfermeriaTiempo(id, mono));
        // Observers are notified only after both backend calls finish, so they see the fighter
        // already out of the infirmary.
        LuchadoresManager.GetInstancia().ActualizarObservadores((int)EstadoLuchadorObservador.DEVOLUCION);
        //se actualiza a completada
        gameSparks.ActualizarGameSparksObservadores(4);
        // The manager is told last, once the backend record is deleted.
        TiempoManager.GetInstancia().RecompensaEjecutada(id);
    }

    public override void Temporizador()
    {

        // Never counts below zero; a remaining time of exactly zero still runs the reward on this
        // tick.
        if (tiempoRestante.TotalSeconds > 0)
        {
            tiempoRestante = tiempoRestante.Subtract(TimeSpan.FromSeconds(1));
        }
        if (tiempoRestante.TotalSeconds <= 0 && !recompensaEjecutada)
        {
            mono.StartCoroutine(EjecutarRecompensa());
        }
    }


    /// <summary>
    /// Método para reducir el tiempo de la recompensa
    /// </summary>
    /// <param name="tiempoReducir">El tiempo a reducir</param>
    /// <param name="mono">El MonoBehaviour</param>
    /// <returns>IEnumerator</returns>
    public IEnumerator ActualizarReducirTiempoFinal(TimeSpan tiempoReducir, MonoBehaviour mono)
    {
        GameSparksManager modeloGameSparks = GameSparksManager.GetInstancia();
        // Current time comes from the backend clock, not the device, so a changed device clock
        // cannot skip the wait.
        yield return mono.StartCoroutine(modeloGameSparks.GetTiempoGameSparks(mono));
        DateTime tiempoActual = modeloGameSparks.GetTiempoActual();
        int diferencia = DateTime.Compare(tiempoActual, this.tiempoFinal);
        if (diferencia >= 0)
        {
            yield return mono.StartCoroutine(EjecutarRecompensa());

        }
        else
        {
            tiempoRestante = tiempoFinal - tiempoActual;
            tiempoRestante = tiempoRestante.Subtract(tiempoReducir);
            // If the reduction covers all the remaining time, only the countdown is zeroed; the
            // stored end time is kept, and Temporizador runs the reward on its next tick.
            if (tiempoRestante.TotalSeconds <= 0)
            {
                tiempoRestante = new TimeSpan(0, 0, 0);
            }
            else
            {
                // End times are in ticks, so the reduction is subtracted as ticks. Example:
                // reducing 30 minutes takes 18,000,000,000 ticks off the end.
                this.tiempoFinalRecompensa -= tiempoReducir.Ticks;
                this.tiempoFinal = new DateTime(this.tiempoFinalRecompensa);
                yield return mono.StartCoroutine(GameSparksManager.GetInstancia().ActualizarEnfermeriaTiempoFinal(this.id, this.tiempoFinalRecompensa, mono));
            }


        }
    }

    public override Dictionary<String, int> GetDatosRecompensa()
    {
        // The only data this reward carries is the fighter id under the key "Luchador".
        Dictionary<String, int> diccionario = new Dictionary<String, int>();
        diccionario.Add("Luchador", luchador);
        return diccionario;
    }
}
