using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives the rewarded-video panel: it creates the server reward, plays an ad, grants a random
/// prize, then deletes the reward.
/// </summary>
[Serializable]
public class ControladorVideoRecompensa {

    private VistaVideoRecompensa vista;
    private MonoBehaviour mono;

    private readonly UnityAdsManager modeloUnityAds;
    private readonly GameSparksManager modeloGameSparks;
    private readonly RefugioManager modeloRefugio;
    private readonly TiempoManager modeloTiempo;
    private readonly MonedaManager modeloMoneda;

    public ControladorVideoRecompensa(VistaVideoRecompensa vista, MonoBehaviour mono)
    {
        this.vista = vista;
        this.mono = mono;
        this.modeloUnityAds = UnityAdsManager.GetInstancia();
        this.modeloGameSparks = GameSparksManager.GetInstancia();
        this.modeloRefugio = RefugioManager.GetInstancia();
        this.modeloTiempo = TiempoManager.GetInstancia();
        this.modeloMoneda = MonedaManager.GetInstancia();
    }

    /// <summary>
    /// Crea la recompensa del video y muestra si se puede ver el anuncio
    /// </summary>
    public IEnumerator EsperarTerminarCargarVideo()
    {
        this.modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);

        //Crear recompensa en bbdd
        yield return this.modeloRefugio.CrearRecompensaVideo(this.mono);

        this.modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);

        //Mostrar boton video o no
        this.vista.VerAnuncioReducirTiempo(this.modeloUnityAds.VideoCargado());
    }

    public void EmpezarVerVideoRecompensa(int idRecompensa, bool videoCargado)
    {
        // The reward id and the reduce-time flag are set before showing the ad. If no rewarded
        // video is loaded, an interstitial is shown instead.
        this.modeloUnityAds.SetReducirTiempoRecompensa(true);
        this.modeloUnityAds.SetIdRecompensa(idRecompensa);
        if (videoCargado)
        {
            this.modeloUnityAds.MostrarRecompensa();
        }
        else
        {
            this.modeloUnityAds.MostrarInterstitial();
        }
    }

    /// <summary>
    /// Devuelve el tiempo restante del video recompensa
    /// </summary>
    /// <param name="videoRecompensa">El video recompensa</param>
    /// <returns>El tiempo</returns>
    public string GetTiempoVideoRecompensa(int videoRecompensa)
    {
        TimeSpan tiempoRecompensa = this.GetTiempoRecompensa(videoRecompensa);
        string tiempo = string.Empty;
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
    /// Devuelve si el video recompensa esta visto
    /// </summary>
    /// <returns>True si esta visto, false si no</returns>
    public bool GetVideoVistoRecompensa()
    {
        return this.modeloUnityAds.GetVideoVisto();
    }

    /// <summary>
    /// Devuelve si la ventana del video recompensa se ha cerrado completa
    /// </summary>
    /// <returns>True si está cerrado, false si no</returns>
    public bool GetVideoCerradoRecompensa()
    {
        return this.modeloUnityAds.GetVideoCerrado();
    }

    public int GetIDVideoRecompensa()
    {
        return this.modeloTiempo.GetIDRecompensaVideo();
    }

    public bool HayVideoRecompensa()
    {
        return this.modeloTiempo.HayRecompensaVideo();
    }

    /// <summary>
    /// Devuelve el tiempo restante de el video recompensa
    /// </summary>
    /// <param name="videoRecompensa">La recompensa del video</param>
    /// <returns>El tiempo</returns>
    private TimeSpan GetTiempoRecompensa(int videoRecompensa)
    {
        TimeSpan tiempoRecompensa = this.modeloTiempo.GetTiempoRestanteRecompensa(videoRecompensa);
        return tiempoRecompensa;
    }

    /// <summary>
    /// Da la recompensa al jugador del video
    /// </summary>
    /// <returns>Vacío</returns>
    public IEnumerator DarRecompensaVideo()
    {
        //La probabilidad sera 70 - 30
        int premioDar = UnityEngine.Random.Range(1, 101);
        int premio = 0;
        if (premioDar <= 70)
        {
            premio = 0;
        }
        else
        {
            premio = 1;
        }

        this.modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);

        //Dar el premio
        yield return this.GuardarRecompensa(premio);

        AnaliticasManager.GetInstancia().VideoVisto();

        this.modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
    }

    /// <summary>
    /// Guarda la recompensa
    /// </summary>
    /// <param name="premio">El premio que se gano, 0 dinero, 1 dientes</param>
    /// <returns>Vacío</returns>
    private IEnumerator GuardarRecompensa(int premio)
    {
        if (premio == 0)
        {
            // The upper bound is excluded: money is 750 to 1249 and teeth are 5 to 9.
            int dinero = UnityEngine.Random.Range(750, 1250);
            yield return this.mono.StartCoroutine(this.modeloMoneda.AñadirCantidadDinero(dinero, this.mono));
            this.vista.AbrirPanelRecompensa(premio, dinero);
        }
        else
        {
            int dientes = UnityEngine.Random.Range(5, 10);
            yield return this.mono.StartCoroutine(this.modeloMoneda.AñadirCantidadDientes(dientes, this.mono));
            this.vista.AbrirPanelRecompensa(premio, dientes);
        }
    }

    /// <summary>
    /// Pasa cuando se cierra el panel
    /// </summary>
    /// <returns>Vacío</returns>
    public IEnumerator VideoCerrado()
    {
        this.modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);

        //Borrar recompensa en bbdd
        yield return this.modeloRefugio.BorrarRecompensaVideo(this.GetIDVideoRecompensa(), this.mono);

        this.modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);

        this.vista.HabilitarVerVideo();
    }

    /// <summary>
    /// Añade el observador del tiempo
    /// </summary>
    /// <param name="observador">El observador</param>
    public void AñadirTiempoObservador(ITiempoObservador observador)
    {
        this.modeloTiempo.AñadirObservador(observador);
    }

    /// <summary>
    /// Elimina el observador del tiempo
    /// </summary>
    /// <param name="observador">El observador</param>
    public void EliminarTiempoObservador(ITiempoObservador observador)
    {
        this.modeloTiempo.EliminarObservador(observador);
    }
}
