/*
 * Runs a fighter's training in one room as a repeating timed reward. When a period ends,
 * EjecutarRecompensa checks whether the fighter can still gain the room's stat. If it can, it
 * starts the next period from server time, saves the new end time, and applies the number of
 * completed periods counted in numeroEjecuciones. ComprobarTiemposRecompensa counts the periods
 * missed up to a given time, and Temporizador adds one when its per-call countdown reaches zero.
 * The shared flag puedeSubirEstadistica stops both from starting further runs once the fighter can
 * no longer gain the stat.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clase encargada de gestionar la recompensa del entrenamiento.
/// </summary>
[Serializable]
public class RecompensaEntrenamiento : Recompensa
{
    /// <summary>
    /// Atributo que indica si se puede subir la estadística
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    private bool puedeSubirEstadistica;

    /// <summary>
    /// Atributo que indica el número de ejecuciones de esta recompensa.
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    private int numeroEjecuciones;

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
    /// Selects which stat check and which raise EjecutarRecompensa uses, and is stored as its int
    /// value in GetDatosRecompensa.
    /// </summary>
    private TipoSala tipoSala;

    /// <summary>
    /// Constructor principal de RecompensaEntrenamiento
    /// </summary>
    /// <param name="id">El id de la recompensa</param>
    /// <param name="idLuchador">El luchador asociado a esta recompensa</param>
    /// <param name="tipoSala">El tipo de entrenamiento de esta recompensa</param>
    /// <param name="tiempoFinalRecompensa">El tiempo final de la recompensa</param>
    /// <param name="tiempoRecompensa">El tiempo de la recompensa</param>
    public RecompensaEntrenamiento(int id, int idLuchador, TipoSala tipoSala, long tiempoFinalRecompensa, TimeSpan tiempoRecompensa)
    {
        // tiempoRestante starts as the whole period until ComprobarTiemposRecompensa replaces it
        // with the real gap to tiempoFinal; the counter starts at zero and the flag starts true,
        // so the first expiry can start a run.
        this.id = id;
        this.luchador = idLuchador;
        this.tipoSala = tipoSala;
        this.tiempoFinalRecompensa = tiempoFinalRecompensa;
        this.tipoRecompensa = TipoRecompensa.Entrenamiento;
        this.tiempoRecompensa = tiempoRecompensa;
        this.tiempoRestante = tiempoRecompensa;
        this.tiempoFinal = new DateTime(this.tiempoFinalRecompensa);
        this.mono = TiempoManager.GetInstancia().GetMonoBehaviour();
        this.numeroEjecuciones = 0;
        this.puedeSubirEstadistica = true;
    }

    public override void ComprobarTiemposRecompensa(DateTime tiempoActual)
    {

        int diferencia = DateTime.Compare(tiempoActual, this.tiempoFinal);
        // Once the flag is false, a passed end time falls to the else branch, and tiempoRestante
        // becomes negative rather than starting a run.
        if (diferencia >= 0 && this.puedeSubirEstadistica)
        {
            // Counts the period that ended at tiempoFinal plus every full period since then. For
            // example, with a 30-minute period and 75 minutes past the end, floor(75/30) = 2, so
            // the loop adds 3.
            TimeSpan difference = tiempoActual - this.tiempoFinal;
            int ejecuciones = this.NumeroDeEjecucionesRecompensa(difference.TotalMinutes);
            for (int i = 0; i < ejecuciones + 1; i++)
            {
                this.numeroEjecuciones++;
            }

            // Started without waiting, so this method returns before the stats are raised.
            mono.StartCoroutine(EjecutarRecompensa());

        }
        else
        {
            tiempoRestante = tiempoFinal - tiempoActual;
        }
    }

    public override IEnumerator EjecutarRecompensa()
    {
        // The fighter is looked up again on every run, so the checks below see its current stats.
        Luchador luchadorObjetivo = LuchadoresManager.GetInstancia().GetLuchadorID(luchador);
        // Each room case sets the flag from its own check. A TipoSala value not listed here leaves
        // the flag as it was.
        switch (tipoSala)
        {
            case TipoSala.Pesas:
                if (luchadorObjetivo.ComprobarSubirFuerza())
                {
                    this.puedeSubirEstadistica = true;
                }
                else
                {
                    this.puedeSubirEstadistica = false;
                }
                break;
            case TipoSala.Cardio:
                if (luchadorObjetivo.ComprobarSubirAgilidad())
                {
                    this.puedeSubirEstadistica = true;
                }
                else
                {
                    this.puedeSubirEstadistica = false;
                }
                break;
            case TipoSala.Meditacion:
                if (luchadorObjetivo.ComprobarSubirTecnica())
                {
                    this.puedeSubirEstadistica = true;
                }
                else
                {
                    this.puedeSubirEstadistica = false;
                }
                break;
            case TipoSala.Resistencia:
                if (luchadorObjetivo.ComprobarSubirDefensa())
                {
                    this.puedeSubirEstadistica = true;
                }
                else
                {
                    this.puedeSubirEstadistica = false;
                }
                break;
            case TipoSala.Ocio:
                if (luchadorObjetivo.PuedeSumarBonificacionPeleas())
                {
                    this.puedeSubirEstadistica = true;
                }
                else
                {
                    this.puedeSubirEstadistica = false;
                }
                break;

        }
        // When the check fails, nothing is saved and numeroEjecuciones keeps its value.
        if (puedeSubirEstadistica)
        {
            GameSparksManager gameSparks = GameSparksManager.GetInstancia();
            JugadorManager modeloJugador = JugadorManager.GetInstancia();
            //se actualiza a cargando
            gameSparks.ActualizarGameSparksObservadores(3);

            // Fresh server time is fetched here, so the next period is aligned to the server
            // rather than to the time passed to ComprobarTiemposRecompensa.
            yield return mono.StartCoroutine(GameSparksManager.GetInstancia().GetTiempoGameSparks(mono));
            DateTime tiempoActual = GameSparksManager.GetInstancia().GetTiempoActual();
            TimeSpan diferenciaTiempo = tiempoActual - this.tiempoFinal;
            Double minutosDiferencia = diferenciaTiempo.TotalMinutes;
            // If the local countdown reached zero before the server's end time, the gap counts as
            // zero, so the next period is the full tiempoRecompensa.
            if (minutosDiferencia < 0)
            {
                minutosDiferencia = 0;
            }
            // With a 30-minute period and 75.6 minutes past: ejecuciones = 2, leftover =
            // truncate(75.6 - 60) = 15, and the next end is 30 - 15 = 15 minutes from now.
            // Leftover seconds are dropped.
            int ejecuciones = NumeroDeEjecucionesRecompensa(minutosDiferencia);
            int minutosRestantes = MinutosRestantesRecompensa(minutosDiferencia, ejecuciones);
            TimeSpan tiempoNuevo = new TimeSpan(0, MinutosNuevoRecompensa(minutosRestantes), 0);
            DateTime tiempoNuevoObjetivo = tiempoActual.Add(tiempoNuevo);
            tiempoFinal = tiempoNuevoObjetivo;
            tiempoRestante = tiempoNuevo;
            // The new end time is saved before the stats are raised.
            yield return mono.StartCoroutine(gameSparks.ActualizarTiempoFinalEntrenamientoTiempo(this.id, this.tiempoFinal.Ticks, mono));
            int[] equipoTrono = modeloJugador.GetEquipoTrono();
            switch (tipoSala)
            {
                case TipoSala.Pesas:
                    // Applies every counted period in one call.
                    yield return mono.StartCoroutine(luchadorObjetivo.SubirFuerza(numeroEjecuciones, mono));
                    // SetPoderUsuario runs once for each entry of equipoTrono that matches this
                    // fighter.
                    for (int i = 0; i < equipoTrono.Length; i++)
                    {
                        if (equipoTrono[i] == this.luchador)
                        {
                            yield return mono.StartCoroutine(modeloJugador.SetPoderUsuario(mono));
                        }
                    }
                    break;
                case TipoSala.Cardio:
                    yield return mono.StartCoroutine(luchadorObjetivo.SubirAgilidad(numeroEjecuciones, mono));
                    for (int i = 0; i < equipoTrono.Length; i++)
                    {
                        if (equipoTrono[i] == this.luchador)
                        {
                            yield return mono.StartCoroutine(modeloJugador.SetPoderUsuario(mono));
                        }
                    }
                    break;
                case TipoSala.Meditacion:
                    yield return mono.StartCoroutine(luchadorObjetivo.SubirTecnica(numeroEjecuciones, mono));
                    for (int i = 0; i < equipoTrono.Length; i++)
                    {
                        if (equipoTrono[i] == this.luchador)
                        {
                            yield return mono.StartCoroutine(modeloJugador.SetPoderUsuario(mono));
                        }
                    }
                    break;
                case TipoSala.Resistencia:
                    yield return mono.StartCoroutine(luchadorObjetivo.SubirDefensa(numeroEjecuciones, mono));
                    for (int i = 0; i < equipoTrono.Length; i++)
                    {
                        if (equipoTrono[i] == this.luchador)
                        {
                            yield return mono.StartCoroutine(modeloJugador.SetPoderUsuario(mono));
                        }
                    }
                    break;
                case TipoSala.Ocio:
                    // In the Ocio room, the user's power is not recomputed.
                    yield return mono.StartCoroutine(luchadorObjetivo.SumarBonificacionPeleas(numeroEjecuciones, mono));
                    break;
            }
            // Clearing the counter lets Temporizador start the next run when its countdown ends.
            this.numeroEjecuciones = 0;
            //se actualiza a completada
            gameSparks.ActualizarGameSparksObservadores(4);
        }
    }

    public override void Temporizador()
    {
        // Called once per elapsed second, so each call takes one second off.
        if (tiempoRestante.TotalSeconds > 0)
        {
            tiempoRestante = tiempoRestante.Subtract(TimeSpan.FromSeconds(1));
        }
        if (tiempoRestante.TotalSeconds <= 0 && this.puedeSubirEstadistica && this.numeroEjecuciones == 0)
        {
            // Each run from the countdown adds one execution before the coroutine starts; until
            // the coroutine applies it, later ticks start no other run.
            this.numeroEjecuciones++;
            mono.StartCoroutine(EjecutarRecompensa());

        }

    }

    /// <summary>
    /// A negative input gives a negative count. Both callers pass only zero or more minutes.
    /// </summary>
    private int NumeroDeEjecucionesRecompensa(double minutos)
    {
        // The whole period in minutes, so a period of an hour or more counts right.
        return (int)Math.Floor(minutos / tiempoRecompensa.TotalMinutes);
    }

    /// <summary>
    /// Minutes into the current, unfinished period. Fractions are cut toward zero.
    /// </summary>
    private int MinutosRestantesRecompensa(double minutos, int ejecuciones)
    {
        double division = minutos - (ejecuciones * this.tiempoRecompensa.TotalMinutes);
        return (int)Math.Truncate(division);
    }

    /// <summary>
    /// Any part of tiempoRecompensa shorter than a minute is dropped by the int cast.
    /// </summary>
    private int MinutosNuevoRecompensa(int minutosRestantes)
    {
        return (int)this.tiempoRecompensa.TotalMinutes - minutosRestantes;
    }

    /// <summary>
    /// Both values are ints. TipoSala is stored by its numeric enum value.
    /// </summary>
    public override Dictionary<String, int> GetDatosRecompensa()
    {
        Dictionary<String, int> diccionario = new Dictionary<String, int>();
        diccionario.Add("Luchador", luchador);
        diccionario.Add("TipoSala", (int)tipoSala);
        return diccionario;
    }
}
