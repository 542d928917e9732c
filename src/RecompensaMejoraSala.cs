using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clase hija de Recompensa, se encarga de gestionar la recompensa del tipo mejora de sala
/// </summary>
[Serializable]
public class RecompensaMejoraSala : Recompensa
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

    private readonly int posicion;


    /// <summary>
    /// Constructor principal de RecompensaMejoraSala
    /// </summary>
    /// <param name="id">El id de la recompensa</param>
    /// <param name="posicion">La posición de la sala 0-11</param>
    /// <param name="tiempoFinalRecompensa">El tiempo final de la recompensa</param>
    /// <param name="tiempoRecompensa">El tiempo de la recompensa</param>
    public RecompensaMejoraSala(int id, int posicion, long tiempoFinalRecompensa, TimeSpan tiempoRecompensa)
    {
        this.id = id;
        this.posicion = posicion;
        this.tiempoFinalRecompensa = tiempoFinalRecompensa;
        this.tipoRecompensa = TipoRecompensa.MejoraSala;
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
        // Set before any yield so a timer tick does not start a second upgrade.
        recompensaEjecutada = true;
        RefugioManager refugio = RefugioManager.GetInstancia();
        GameSparksManager gameSparks = GameSparksManager.GetInstancia();
        gameSparks.ActualizarGameSparksObservadores(3);
        // The room at this position is upgraded first, then the time record is deleted.
        yield return mono.StartCoroutine(refugio.MejorarSala(posicion, id, mono));
        yield return mono.StartCoroutine(gameSparks.BorrarMejoraTiempo(id, mono));
        gameSparks.ActualizarGameSparksObservadores(4);
        // The manager is notified only after the backend deletion.
        TiempoManager.GetInstancia().RecompensaEjecutada(id);
    }

    public override void Temporizador()
    {

        if (tiempoRestante.TotalSeconds > 0)
        {
            tiempoRestante = tiempoRestante.Subtract(TimeSpan.FromSeconds(1));
        }
        // Runs once: the flag stays true after the first call.
        if (tiempoRestante.TotalSeconds <= 0 && !recompensaEjecutada)
        {
            mono.StartCoroutine(EjecutarRecompensa());
        }

    }


    public override Dictionary<String, int> GetDatosRecompensa()
    {
        Dictionary<String, int> diccionario = new Dictionary<String, int>();
        diccionario.Add("Posicion", this.posicion);
        return diccionario;
    }
}
