using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Clase que se encarga de gestionar los anuncios de video recompensa y los intersticial
/// </summary>
[System.Serializable]
public class UnityAdsManager : MonoBehaviour
{
    /// <summary>
    /// Static singleton reference; the first manager to run Awake claims it.
    /// </summary>
    private static UnityAdsManager instancia;
    private bool videoVisto;
    private bool videoCerrado;
    private int idRecompensa;
    private bool reducirTiempoRecompensa;

    /// <summary>
    /// Carga el ad Id de unity ads y comprueba que la clase es unica
    /// </summary>
    void Awake()
    {
        //Comprueba que no exista ninguna instancia de la clase, si es asi asigna la instacia a la clase actual
        if (instancia == null)
        {
            instancia = this;
        }
        //Si existe una instancia de la clase y no es igual a la clase actual destruye el objeto en el que se encuentra el script
        else if (instancia != this)
        {
            // Destroy takes effect at the end of the frame, so the rest of Awake still runs on the
            // duplicate, including another Initialize call.
            Destroy(this.gameObject);
        }
        //Asigna el supported ID de los ads de la web de unity
        string gameId  = "YOUR_UNITY_ADS_GAME_ID";
        //Activa los ads con la supported id asignada
        Advertisement.Initialize(gameId);
        //Asigna a videoVisto como no visto, ya que los adds se componen de dos partes, una sobre mostrar el add y otra sobre si el video se ha visto entero
        videoVisto = false;
    }

    /// <summary>
    /// Devuelve la instancia de UnityAdsManager
    /// </summary>
    public static UnityAdsManager GetInstancia()
    {
        return instancia;
    }

    /// <summary>
    /// Comprueba si hay un video de recompensa cargado
    /// </summary>
    public bool VideoCargado()
    {
        // IsReady with no placement argument checks the default placement, not the "rewardedVideo"
        // or "interstitial" placement shown later.
        if(Advertisement.IsReady())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Muestra un anuncio de video recompensa
    /// </summary>
    public void MostrarRecompensa()
    {
        // Both result flags are reset before each show, so a caller polling them only sees the
        // outcome of this ad.
        videoCerrado = false;
        videoVisto = false;
        //Lanza un anuncio con el tipo : rewardedVideo, que es el tipo que se encarga de dar recompensa cuando lo vez, y espera a que termine para ejecutar AdResultado
        Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = AdResultado });
        // Sound is muted only after Show is called. AdResultado restores it on any result.
        AudioListener.volume = 0f;

    }

    /// <summary>
    /// Muestra un anuncio de video
    /// </summary>
    public void MostrarInterstitial()
    {
        videoCerrado = false;
        videoVisto = false;
        //Lanza un anuncio con el tipo : interstitial, que es el tipo de anuncio que se muestra automatico, y espera a que termine para ejecutar AdResultado
        Advertisement.Show("interstitial", new ShowOptions() { resultCallback = AdResultado });
        AudioListener.volume = 0f;
    }

    /// <summary>
    /// Actualiza los datos de videoVisto y videoCerrado segun se haya visto completamente el video o se haya cerrado antes del final
    /// </summary>
    /// <param name="showResult">
    /// Enumerado mediante el cual se comprueba si el video se ha visto entero o se ha cerrado pronto
    /// </param>
    void AdResultado(ShowResult showResult)
    {
        // A Failed result counts as closed: there is no reward, but callers polling
        // GetVideoCerrado go on and the sound comes back.
        switch (showResult)
        {
            case ShowResult.Failed:
                videoCerrado = true;
                AudioListener.volume = 1f;
                break;
            case ShowResult.Skipped:
                videoCerrado = true;
                AudioListener.volume = 1f;
                break;
            case ShowResult.Finished:
                videoVisto = true;
                AudioListener.volume = 1f;
                break;
        }
    }

    /// <summary>
    /// Devuelve si se ha visto el video entero
    /// </summary>
    public bool GetVideoVisto()
    {
        return videoVisto;
    }

    /// <summary>
    /// Devuelve si se ha cerrado el video antes de terminarse de ver
    /// </summary>
    public bool GetVideoCerrado()
    {
        return videoCerrado;
    }

    /// <summary>
    /// Devuelve el ID de la recompensa que se va a effectuar cuando se termine el video
    /// </summary>
    /// <returns></returns>
    public int GetIdRecompensa()
    {
        return idRecompensa;
    }

    /// <summary>
    /// Establece la ID de la recompensa que se va a efectuar cuando se termine de ver el video
    /// </summary>
    /// <param name="id">
    /// ID de la recompensa que se va a efectuar
    /// </param>
    public void SetIdRecompensa(int id)
    {
        idRecompensa = id;
    }

    /// <summary>
    /// Devuelve si la recompensa, cuando se termine de ver el anuncio, tiene que reducir el tiempo de una mision en concreta
    /// </summary>
    public bool GetReducirTiempoRecompensa()
    {
        return reducirTiempoRecompensa;
    }

    /// <summary>
    /// Establece si la recompensa, cuando se termine de ver el anuncio, tiene que reducir el tiempo de una mision en concreta
    /// </summary>
    /// <param name="reducirTiempo">
    /// Booleano que indica si se tiene o no que reducir el tiempo de una mision
    /// </param>
    public void SetReducirTiempoRecompensa(bool reducirTiempo)
    {
        reducirTiempoRecompensa = reducirTiempo;
    }
}
