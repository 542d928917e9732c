/*
 * Serves the infirmary room screen. It finds fighters whose state is Enfermeria for the scroll
 * list. It answers the view's per-row questions by turning a room number and a position in that
 * room's reward list into a reward id, then into that reward's data and its fighter. Time left is
 * shown as text and priced in teeth: paying executes the reward and deducts the teeth, and
 * watching an ad takes a fixed thirty minutes off. Server steps are coroutines started on the
 * given MonoBehaviour, between Loading and Loaded notices to GameSparks observers, and apart from
 * the infirmary list the getters query the managers again on each call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ControladorSalaEnfermeria 
{
    readonly VistaSalaEnfermeria vista;

    /// <summary>
    /// The managers are fetched once from their GetInstancia accessors, so this controller shares
    /// their state with other screens that use the same accessors.
    /// </summary>
    readonly LuchadoresManager modeloLuchadores;
    readonly RefugioManager modeloRefugio;
    readonly TiempoManager modeloTiempo;
    readonly MonedaManager modeloMoneda;
    readonly GameSparksManager modeloGameSparks;
    readonly UnityAdsManager modeloUnityAds;
    readonly JugadorManager modeloJugador;

    /// <summary>
    /// Ids of fighters in the Enfermeria state, set only by ScrollLuchadoresEnfermeria. It stays
    /// null until that runs, so GetCountLuchadoresEnfermeria must come after it.
    /// </summary>
    List<int> luchadoresEnfermeria;
    /// <summary>
    /// Host that starts every coroutine this controller runs, since a plain class cannot start one
    /// itself.
    /// </summary>
    readonly MonoBehaviour mono;

    /// <summary>
    /// Minutes taken off a reward's remaining time after an ad is watched; used by
    /// ActualizarReducirTiempoFinalEnfermeria.
    /// </summary>
    private const int MinutosReducirEnfermeriaRecompensa = 30;

    public ControladorSalaEnfermeria(VistaSalaEnfermeria vista, MonoBehaviour mono)
    {
        this.vista = vista;

        modeloLuchadores = LuchadoresManager.GetInstancia();
        modeloRefugio = RefugioManager.GetInstancia();
        modeloTiempo = TiempoManager.GetInstancia();
        modeloMoneda = MonedaManager.GetInstancia();
        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloUnityAds = UnityAdsManager.GetInstancia();
        modeloJugador = JugadorManager.GetInstancia();

        this.mono = mono;
    }

    public void ScrollLuchadoresEnfermeria()
    {
        List<int> luchadoresID = modeloLuchadores.GetLuchadoresID();
        // Keeps the order of GetLuchadoresID and drops fighters in any other state. The view gets
        // only the count and asks back per row.
        luchadoresEnfermeria = luchadoresID.FindAll(x => modeloLuchadores.GetLuchadorID(x).GetEstado() == Estado.Enfermeria);

        vista.MostrarScroll(luchadoresEnfermeria.Count);
    }

    public int GetCountLuchadoresEnfermeria()
    {
        return luchadoresEnfermeria.Count;
    }

    public string GetNombreLuchador(int sala, int idRecompensa)
    {
        Debug.Log("Id Recompensa: " + idRecompensa);

        Luchador l = GetLuchador(sala, idRecompensa);
        return l.GetNombre();
    }

    public string GetApodoLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);
        return l.GetApodo();
    }

    public int GetNivelLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);
        return l.GetNivelActual();
    }

    public Estado GetEstadoLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);
        return l.GetEstado();
    }

    public int GetCalidadluchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);
        return l.GetCalidad();
    }

    public Naturaleza GetNaturalezaLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);
        return l.GetNaturaleza();
    }

    public int GetIDLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);
        return l.GetId();
    }

    public string GetPathImagenLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);
        // The image path is the original nature as a number, a slash, then the JSON id, so nature
        // 2 with JSON id 15 gives "2/15".
        return ((int)(l.GetNaturalezaOriginal())).ToString() + "/" + l.GetIdJson().ToString();
    }

    private Luchador GetLuchador(int sala, int idRecompensa)
    {
        Debug.Log("ES");
        // idRecompensa is a position in the room's reward list, not a reward id. With rewards [14,
        // 9], position 1 reads the data of reward 9, and its "Luchador" entry gives the fighter
        // id. A position outside the list throws.
        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);

        foreach (int id in recompensas)
        {
            Debug.Log("Recompensa: " + id);
        }
        Dictionary<string, int> datos = modeloTiempo.GetDatosRecompensa(recompensas[idRecompensa]);

        Luchador luchador = modeloLuchadores.GetLuchadorID(datos["Luchador"]);

        return luchador;
    }

    public int GetNumeroRecompensas(int sala)
    {
        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);
        return recompensas.Count;
    }

    /// <summary>
    /// Minutes are left out when zero, so 0m 45s shows as "45s" and 3m 5s as "3m 5s"; whole hours
    /// count as minutes, so 1h 5m shows as "65m".
    /// </summary>
    public string GetTiempoRestanteRecompensa(int sala, int idRecompensa)
    {
        string tiempo = string.Empty;
        // Minutes and seconds come from two separate lookups of the same reward, each fetching the
        // remaining time on its own.
        int minutos = GetMinutosRestantesRecompensa(sala, idRecompensa);
        int segundos = GetSegundosRestantesRecompensa(sala, idRecompensa);

        if (minutos != 0)
        {
            tiempo += minutos.ToString() + "m ";
        }

        tiempo += segundos.ToString() + "s";

        return tiempo;
    }

    private int GetMinutosRestantesRecompensa(int sala, int idRecompensa)
    {
        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);

        // All the minutes left, whole hours included.
        return (int)modeloTiempo.GetTiempoRestanteRecompensa(recompensas[idRecompensa]).TotalMinutes;
    }

    private int GetSegundosRestantesRecompensa(int sala, int idRecompensa)
    {
        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);

        // Seconds is only the seconds part, 0 to 59, so it completes the whole minutes: 125 s left
        // reads as 2 minutes and 5 seconds.
        return modeloTiempo.GetTiempoRestanteRecompensa(recompensas[idRecompensa]).Seconds;
    }

    public int GetDientesPorTiempo(int sala, int idRecompensa)
    {
        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);

        System.TimeSpan tiempoRestante = modeloTiempo.GetTiempoRestanteRecompensa(recompensas[idRecompensa]);

        // Fractional minutes are passed on, so 90 s left is priced as 1.5 minutes; MonedaManager
        // turns minutes into teeth.
        return modeloMoneda.GetCantidadDientesTiempo(tiempoRestante.TotalMinutes);
    }

    public bool PuedeAcabarTiempoEnfermeria(int dientes)
    {
        // This only checks that the player has enough teeth; nothing is spent until
        // AcabarTiempoEnfermeria runs.
        return modeloMoneda.PuedeComprarObjetoConDientes(dientes);
    }

    public IEnumerator AcabarTiempoEnfermeria(int sala, int dientes, int idRecompensa)
    {
        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);

        // The Loading and Loaded calls bracket the server work, telling observers a GameSparks
        // operation started and ended.
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // Yielding on StartCoroutine waits for each step to finish. The reward is executed before
        // any teeth are deducted, and both steps are done before Loaded is sent.
        yield return mono.StartCoroutine(modeloTiempo.EjecutarRecompensa(recompensas[idRecompensa]));
        yield return mono.StartCoroutine(modeloMoneda.EliminarCantidadDientes(dientes, mono));
        AnaliticasManager.GetInstancia().PagoGemas(2);
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
    }

    public int GetIdRecompensa(int sala, int idPosicionRecompensa)
    {
        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);
        // Turns a row position into the reward id that EmpezarVerVideoRecompensa expects.
        return recompensas[idPosicionRecompensa];
    }

    public void EmpezarVerVideoRecompensa(int idRecompensa, bool videoCargado)
    {
        // The reduce-time flag and the reward id are stored on the ads manager before any ad is
        // shown. When videoCargado is false, the interstitial is shown in place of the rewarded
        // video.
        modeloUnityAds.SetReducirTiempoRecompensa(true);

        modeloUnityAds.SetIdRecompensa(idRecompensa);

        if (videoCargado)
        {
            modeloUnityAds.MostrarRecompensa();
        }
        else
        {
            modeloUnityAds.MostrarInterstitial();
        }
    }

    public bool GetVideoVistoRecompensa()
    {
        return modeloUnityAds.GetVideoVisto();
    }

    public bool GetVideoCerradoRecompensa()
    {
        return modeloUnityAds.GetVideoCerrado();
    }

    public IEnumerator EsperarTerminarCargarVideo()
    {
        // Waits one frame, then asks whether the video has loaded and passes the answer to the
        // view.
        yield return null;

        vista.VerAnuncioReducirTiempo(modeloUnityAds.VideoCargado());
    }

    public IEnumerator ActualizarReducirTiempoFinalEnfermeria(int sala, int idRecompensa)
    {
        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);

        // A span of exactly 30 minutes, with no hours or seconds.
        System.TimeSpan tiempoReducir = new System.TimeSpan(0, MinutosReducirEnfermeriaRecompensa, 0);

        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // The reward at that position has its end time cut by the span, and the analytics call is
        // made only after the server step finishes.
        yield return mono.StartCoroutine(modeloTiempo.ActualizarReducirTiempoFinalEnfermeria(recompensas[idRecompensa], tiempoReducir, mono));
        AnaliticasManager.GetInstancia().VideoVisto();
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
    }

    public bool HayConsejosSalas()
    {
        int consejosSalas = modeloJugador.GetConsejosSalas();

        // True only when the player's value equals Consejos; any other value returns false.
        if (consejosSalas == (int)SiguientePantallaSalas.Consejos)
        {
            return true;
        }
        return false;
    }

    public void AñadirTiempoObservador(ITiempoObservador observador)
    {
        // Registration goes straight to the shared managers, so an observer added here stays
        // registered until the matching Eliminar call.
        modeloTiempo.AñadirObservador(observador);
    }

    public void EliminarTiempoObservador(ITiempoObservador observador)
    {
        modeloTiempo.EliminarObservador(observador);
    }

    public void AñadirLuchadoresObservador(ILuchadoresObservador observador)
    {
        modeloLuchadores.AñadirObservador(observador);
    }

    public void EliminarLuchadoresObservador(ILuchadoresObservador observador)
    {
        modeloLuchadores.EliminarObservador(observador);
    }
}
