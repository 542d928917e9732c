using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clase hija de Recompensa, se encarga de gestionar la recompensa del tipo construcción de sala
/// </summary>
[Serializable]
public class RecompensaConstruccion : Recompensa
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
    /// Constructor principal de RecompensaConstruccion
    /// </summary>
    /// <param name="id">El id de la recompensa</param>
    /// <param name="posicion">La posición de la sala 0-11</param>
    /// <param name="tiempoFinalRecompensa">El tiempo final de la recompensa</param>
    /// <param name="tiempoRecompensa">El tiempo de la recompensa</param>
    public RecompensaConstruccion(int id, int posicion, long tiempoFinalRecompensa, TimeSpan tiempoRecompensa)
    {
        this.id = id;
        this.posicion = posicion;
        this.tiempoFinalRecompensa = tiempoFinalRecompensa;
        this.tipoRecompensa = TipoRecompensa.Construccion;
        this.tiempoRecompensa = tiempoRecompensa;
        this.tiempoRestante = tiempoRecompensa;
        this.tiempoFinal = new DateTime(this.tiempoFinalRecompensa);
        this.mono = TiempoManager.GetInstancia().GetMonoBehaviour();
    }

    public override void ComprobarTiemposRecompensa(DateTime tiempoActual)
    {
        if (DateTime.Compare(tiempoActual, this.tiempoFinal) >= 0)
        {
            if (!recompensaEjecutada)
            {
                mono.StartCoroutine(EjecutarRecompensa());
            }
        }
        else
        {
            tiempoRestante = tiempoFinal - tiempoActual;
        }
    }

    public override IEnumerator EjecutarRecompensa()
    {
        // Set before any yield so a timer tick does not build the room twice.
        recompensaEjecutada = true;
        RefugioManager refugio = RefugioManager.GetInstancia();
        GameSparksManager gameSparks = GameSparksManager.GetInstancia();
        gameSparks.ActualizarGameSparksObservadores(3);
        // The room is finished first, then its time record is deleted.
        yield return mono.StartCoroutine(refugio.ConstruirSala(posicion, id, mono));
        yield return mono.StartCoroutine(gameSparks.BorrarConstruccionTiempo(id, mono));
        gameSparks.ActualizarGameSparksObservadores(4);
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
        Dictionary<String, int> diccionario = new Dictionary<String, int>();
        diccionario.Add("Posicion", this.posicion);
        return diccionario;
    }
}
