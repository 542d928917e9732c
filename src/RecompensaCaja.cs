using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Clase hija de Recompensa, se encarga del tiempo de apertura de una caja. El tiempo solo corre
/// mientras la caja se está abriendo (abriendoCaja = 1); al acabar queda terminada (cajaTerminada = 1)
/// hasta que el jugador la abre y JugadorManager la elimina.
/// </summary>
[Serializable]
public class RecompensaCaja : Recompensa
{
    /// <summary>
    /// Objeto mono
    /// </summary>
    [JsonIgnore]
    private MonoBehaviour mono;

    /// <summary>
    /// El tiempo final sin decimales
    /// </summary>
    [JsonIgnore]
    private DateTime tiempoFinal;

    private readonly int calidadCaja;
    private int cajaTerminada;
    private int abriendoCaja;

    /// <summary>
    /// Constructor principal de RecompensaCaja
    /// </summary>
    /// <param name="id">El id de la recompensa</param>
    /// <param name="calidadCaja">La calidad de la caja 0-2</param>
    /// <param name="tiempoFinalRecompensa">El tiempo final de la recompensa</param>
    /// <param name="tiempoRecompensa">El tiempo que tarda en abrirse</param>
    /// <param name="cajaTerminada">1 si la caja ya se puede abrir</param>
    /// <param name="abriendoCaja">1 si la caja se está abriendo</param>
    public RecompensaCaja(int id, int calidadCaja, long tiempoFinalRecompensa, TimeSpan tiempoRecompensa, int cajaTerminada, int abriendoCaja)
    {
        this.id = id;
        this.calidadCaja = calidadCaja;
        this.cajaTerminada = cajaTerminada;
        this.abriendoCaja = abriendoCaja;
        this.tiempoFinalRecompensa = tiempoFinalRecompensa;
        this.tipoRecompensa = TipoRecompensa.Caja;
        this.tiempoRecompensa = tiempoRecompensa;
        this.tiempoRestante = cajaTerminada == 1 ? TimeSpan.Zero : tiempoRecompensa;
        this.tiempoFinal = new DateTime(this.tiempoFinalRecompensa);
        this.mono = TiempoManager.GetInstancia().GetMonoBehaviour();
    }

    private bool EstaContando()
    {
        return abriendoCaja == 1 && cajaTerminada == 0;
    }

    public override void ComprobarTiemposRecompensa(DateTime tiempoActual)
    {
        if (!EstaContando())
        {
            return;
        }
        if (DateTime.Compare(tiempoActual, this.tiempoFinal) >= 0)
        {
            mono.StartCoroutine(EjecutarRecompensa());
        }
        else
        {
            tiempoRestante = tiempoFinal - tiempoActual;
        }
    }

    /// <summary>
    /// Marca la caja como terminada y lo guarda. La caja se queda en la lista de tiempos hasta que se abre.
    /// </summary>
    public override IEnumerator EjecutarRecompensa()
    {
        // Set before the yield so the next tick does not run it again.
        cajaTerminada = 1;
        tiempoRestante = TimeSpan.Zero;
        GameSparksManager gameSparks = GameSparksManager.GetInstancia();
        gameSparks.ActualizarGameSparksObservadores(3);
        yield return mono.StartCoroutine(Guardar(mono));
        gameSparks.ActualizarGameSparksObservadores(4);
    }

    public override void Temporizador()
    {
        if (!EstaContando())
        {
            return;
        }
        if (tiempoRestante.TotalSeconds > 0)
        {
            tiempoRestante = tiempoRestante.Subtract(TimeSpan.FromSeconds(1));
        }
        if (tiempoRestante.TotalSeconds <= 0)
        {
            mono.StartCoroutine(EjecutarRecompensa());
        }
    }

    /// <summary>
    /// Empieza (1) o para (0) la apertura. Al empezar, el tiempo final se cuenta desde la hora del servidor.
    /// </summary>
    public IEnumerator ActualizarAbriendoCaja(int abriendoCaja, MonoBehaviour mono)
    {
        GameSparksManager modeloGameSparks = GameSparksManager.GetInstancia();
        if (abriendoCaja == 1 && this.abriendoCaja == 0)
        {
            yield return mono.StartCoroutine(modeloGameSparks.GetTiempoGameSparks(mono));
            this.tiempoFinal = modeloGameSparks.GetTiempoActual().Add(tiempoRestante);
            this.tiempoFinalRecompensa = this.tiempoFinal.Ticks;
        }
        this.abriendoCaja = abriendoCaja;
        yield return mono.StartCoroutine(Guardar(mono));
    }

    /// <summary>
    /// Marca la caja como terminada (1), por ejemplo al acabarla con dientes.
    /// </summary>
    public IEnumerator ActualizarCajaAbierta(int cajaTerminada, MonoBehaviour mono)
    {
        this.cajaTerminada = cajaTerminada;
        if (cajaTerminada == 1)
        {
            tiempoRestante = TimeSpan.Zero;
        }
        yield return mono.StartCoroutine(Guardar(mono));
    }

    /// <summary>
    /// Reduce el tiempo de la caja (vídeo visto). Si la reducción cubre todo el tiempo, la caja termina.
    /// </summary>
    public IEnumerator ActualizarReducirTiempoFinal(TimeSpan tiempoReducir, MonoBehaviour mono)
    {
        // Only a box that is opening has an end time to cut.
        if (!EstaContando())
        {
            yield break;
        }
        GameSparksManager modeloGameSparks = GameSparksManager.GetInstancia();
        yield return mono.StartCoroutine(modeloGameSparks.GetTiempoGameSparks(mono));
        DateTime tiempoActual = modeloGameSparks.GetTiempoActual();
        this.tiempoFinal = this.tiempoFinal.Subtract(tiempoReducir);
        this.tiempoFinalRecompensa = this.tiempoFinal.Ticks;
        if (DateTime.Compare(tiempoActual, this.tiempoFinal) >= 0)
        {
            yield return mono.StartCoroutine(EjecutarRecompensa());
        }
        else
        {
            tiempoRestante = tiempoFinal - tiempoActual;
            yield return mono.StartCoroutine(Guardar(mono));
        }
    }

    private IEnumerator Guardar(MonoBehaviour mono)
    {
        string json = JsonConvert.SerializeObject(this, new JsonSerializerSettings { ContractResolver = new SerializarCamposPrivados() });
        yield return mono.StartCoroutine(GameSparksManager.GetInstancia().ActualizarCajaTiempo(id, json, mono));
    }

    public override Dictionary<String, int> GetDatosRecompensa()
    {
        Dictionary<String, int> diccionario = new Dictionary<String, int>();
        diccionario.Add("AbriendoCaja", this.abriendoCaja);
        diccionario.Add("CalidadCaja", this.calidadCaja);
        diccionario.Add("CajaTerminada", this.cajaTerminada);
        return diccionario;
    }
}
