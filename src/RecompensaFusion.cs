/*
 * Tracks a fusion of two fighters whose timer only marks completion. Neither
 * ComprobarTiemposRecompensa nor Temporizador runs the fusion; both only set fusionTerminada to 1
 * once and send it to the server. EjecutarRecompensa does the fusion: it raises the base fighter's
 * quality, saves that fighter, deletes the support fighter and the timer record, and reports the
 * id to TiempoManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Clase hija de Recompensa, se encarga de gestionar la recompensa del tipo fusión
/// </summary>
[Serializable]
public class RecompensaFusion : Recompensa
{
    /// <summary>
    /// Objeto mono
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    private MonoBehaviour mono;

    /// <summary>
    /// El tiempo final sin decimales
    /// </summary>
    [Newtonsoft.Json.JsonIgnore]
    private readonly DateTime tiempoFinal;

    /// <summary>
    /// The base fighter is kept and improved; the support fighter is deleted by EjecutarRecompensa.
    /// </summary>
    private readonly int idLuchadorBase;
    private readonly int idLuchadorSoporte;
    /// <summary>
    /// Held as 0 or 1. It is sent to the server and returned in GetDatosRecompensa.
    /// </summary>
    private int fusionTerminada;


    public RecompensaFusion(int id, int idLuchadorBase, int idLuchadorSoporte, long tiempoFinalRecompensa, TimeSpan tiempoRecompensa, int fusionTerminada)
    {
        this.id = id;
        this.idLuchadorBase = idLuchadorBase;
        this.idLuchadorSoporte = idLuchadorSoporte;
        this.fusionTerminada = fusionTerminada;
        this.tiempoFinalRecompensa = tiempoFinalRecompensa;
        this.tipoRecompensa = TipoRecompensa.Fusion;
        this.tiempoRecompensa = tiempoRecompensa;
        this.tiempoRestante = tiempoRecompensa;
        this.tiempoFinal = new DateTime(this.tiempoFinalRecompensa);
        this.mono = TiempoManager.GetInstancia().GetMonoBehaviour();

    }


    public override void ComprobarTiemposRecompensa(DateTime tiempoActual)
    {
        int diferencia = DateTime.Compare(tiempoActual, tiempoFinal);
        // The flag check makes sure the server update is sent only once, even if later checks or
        // timer ticks pass the end again.
        if (diferencia >= 0 && this.fusionTerminada == 0)
        {
            this.fusionTerminada = 1;
            GameSparksManager gameSparks = GameSparksManager.GetInstancia();
            gameSparks.ActualizarGameSparksObservadores(3);
            // The update coroutine is not awaited, so the status update right after it runs before
            // the server answers.
            mono.StartCoroutine(gameSparks.ActualizarFusionTiempo(id, this.fusionTerminada, mono));
            gameSparks.ActualizarGameSparksObservadores(4);

        }
        else
        {
            // Reached after completion too. It then gives a zero or negative remaining time.
            tiempoRestante = tiempoFinal - tiempoActual;
        }
    }

    public override IEnumerator EjecutarRecompensa()
    {
        LuchadoresManager manager = LuchadoresManager.GetInstancia();
        GameSparksManager gameSparks = GameSparksManager.GetInstancia();
        gameSparks.ActualizarGameSparksObservadores(3);
        Luchador luchadorObjetivo = manager.GetLuchadorID(this.idLuchadorBase);
        // An object is taken off only when the manager allows it. This is done for each fighter
        // before its data is saved or it is deleted.
        if (manager.PuedeQuitarObjetoAlLuchador(luchadorObjetivo))
        {
            yield return mono.StartCoroutine(manager.QuitarObjetoAlLuchador(luchadorObjetivo, mono));
        }
        // The quality is raised in memory first, so the JSON sent to the server in the next step
        // includes it.
        luchadorObjetivo.SubirCalidad();
        yield return mono.StartCoroutine(gameSparks.ActualizarLuchador(manager.ConvertirLuchadorAJson(luchadorObjetivo), luchadorObjetivo.GetId(), mono));
        Luchador luchadorComplementario = manager.GetLuchadorID(this.idLuchadorSoporte);
        if (manager.PuedeQuitarObjetoAlLuchador(luchadorComplementario))
        {
            yield return mono.StartCoroutine(manager.QuitarObjetoAlLuchador(luchadorComplementario, mono));
        }
        // The support fighter is deleted before the timer record, and the reward is reported to
        // TiempoManager only after both finish.
        yield return mono.StartCoroutine(manager.EliminarLuchador(luchadorComplementario, mono));
        yield return mono.StartCoroutine(gameSparks.BorrarFusionTiempo(this.id, mono));
        gameSparks.ActualizarGameSparksObservadores(4);
        TiempoManager.GetInstancia().RecompensaEjecutada(this.id);
    }

    public override void Temporizador()
    {
        if (tiempoRestante.TotalSeconds > 0)
        {
            tiempoRestante = tiempoRestante.Subtract(TimeSpan.FromSeconds(1));
        }
        // Runs the same marking as ComprobarTiemposRecompensa, but without the status updates.
        if (tiempoRestante.TotalSeconds <= 0 && this.fusionTerminada == 0)
        {
            this.fusionTerminada = 1;
            mono.StartCoroutine(GameSparksManager.GetInstancia().ActualizarFusionTiempo(id, this.fusionTerminada, mono));

        }
    }

    /// <summary>
    /// FusionTerminada reports the current flag, 0 or 1.
    /// </summary>
    public override Dictionary<String, int> GetDatosRecompensa()
    {
        Dictionary<String, int> diccionario = new Dictionary<String, int>();
        diccionario.Add("LuchadorBase", this.idLuchadorBase);
        diccionario.Add("LuchadorSoporte", this.idLuchadorSoporte);
        diccionario.Add("FusionTerminada", this.fusionTerminada);
        return diccionario;
    }
}
