using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clase hija de Recompensa, se encarga de gestionar la recompensa del tipo video.
/// </summary>
[Serializable]
public class RecompensaVideo : Recompensa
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
    private readonly DateTime tiempoFinal;


    /// <summary>
    /// Constructor principal de recompensa video
    /// </summary>
    /// <param name="id">El id de la recompensa</param>
    /// <param name="tiempoFinalRecompensa">El tiempo final de la recompensa</param>
    /// <param name="tiempoRecompensa">El tiempo de la recompensa</param>
    public RecompensaVideo(int id,long tiempoFinalRecompensa, TimeSpan tiempoRecompensa)
    {
        this.id = id;
        this.tiempoFinalRecompensa = tiempoFinalRecompensa;
        this.tipoRecompensa = TipoRecompensa.Video;
        this.tiempoRecompensa = tiempoRecompensa;
        this.tiempoRestante = tiempoRecompensa;
        this.tiempoFinal = new DateTime(this.tiempoFinalRecompensa);
        this.mono = TiempoManager.GetInstancia().GetMonoBehaviour();


    }

    public override void ComprobarTiemposRecompensa(DateTime tiempoActual)
    {
        int diferencia = DateTime.Compare(tiempoActual, this.tiempoFinal);
        if (diferencia >= 0)
        {
            mono.StartCoroutine(EjecutarRecompensa());

        }
        else
        {
            tiempoRestante = tiempoFinal - tiempoActual;
        }
    }

    public override IEnumerator EjecutarRecompensa()
    {
        // Set before the yield so the timer does not run it twice.
        recompensaEjecutada = true;
        GameSparksManager gameSparks = GameSparksManager.GetInstancia();
        //se borra de la base de datos el tiempo de la espera
        mono.StartCoroutine(gameSparks.BorrarVideoTiempo(id, mono));
        yield return null;
        TiempoManager.GetInstancia().RecompensaEjecutada(id);
    }

    public override void Temporizador()
    {

        if (tiempoRestante.TotalSeconds > 0)
        {
            tiempoRestante = tiempoRestante.Subtract(TimeSpan.FromSeconds(1));
        }
        if (tiempoRestante.TotalSeconds <= 0 && !recompensaEjecutada)
        {
            mono.StartCoroutine(EjecutarRecompensa());
        }

    }


    public override Dictionary<String, int> GetDatosRecompensa()
    {
        // A video reward has no extra data, so an empty dictionary is returned.
        Dictionary<String, int> diccionario = new Dictionary<String, int>();
        return diccionario;
    }
}
