/*
 * Runs the fusion room. It starts a fusion of a base and a support fighter, reports whether a
 * fusion is running or finished, and formats and prices the time left, ending it either by paying
 * teeth or by closing it out. The fusion's data is read from the first reward in the room's list
 * only. Unlike the other room controllers, the fighter getters here take fighter ids directly
 * rather than reward positions. Server work runs as coroutines on the given MonoBehaviour between
 * Loading and Loaded notices.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ControladorSalaFusion
{
    private readonly VistaSalaFusion vista;

    private readonly RefugioManager modeloRefugio;
    private readonly LuchadoresManager modeloLuchadores;
    private readonly MonedaManager modeloMoneda;
    private readonly TiempoManager modeloTiempo;
    private readonly GameSparksManager modeloGameSparks;
    private readonly JugadorManager modeloJugador;

    readonly UnityEngine.MonoBehaviour mono;

    public ControladorSalaFusion(VistaSalaFusion vista, UnityEngine.MonoBehaviour mono)
    {
        this.vista = vista;

        modeloRefugio = RefugioManager.GetInstancia();
        modeloLuchadores = LuchadoresManager.GetInstancia();
        modeloMoneda = MonedaManager.GetInstancia();
        modeloTiempo = TiempoManager.GetInstancia();
        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloJugador = JugadorManager.GetInstancia();

        this.mono = mono;
    }

    public int GetNumeroPersonasSala(int sala)
    {
        return modeloRefugio.GetNumeroPersonasSala(sala);
    }

    /// <summary>
    /// personaje is a fighter id passed straight to GetLuchadorID, not a position in a reward list.
    /// </summary>
    public string GetNombreLuchador(int personaje)
    {
        Luchador l = modeloLuchadores.GetLuchadorID(personaje);
        return l.GetNombre();
    }

    public int GetNivelLuchador(int personaje)
    {
        Luchador l = modeloLuchadores.GetLuchadorID(personaje);
        return l.GetNivelActual();
    }

    public int GetCalidadLuchador(int personaje)
    {
        Luchador l = modeloLuchadores.GetLuchadorID(personaje);
        return l.GetCalidad();
    }

    public string GetPathImagenLuchador(int personaje)
    {
        Luchador l = modeloLuchadores.GetLuchadorID(personaje);

        string path = ((int)l.GetNaturalezaOriginal()).ToString() + "/" + l.GetIdJson().ToString();
        return path;
    }

    public IEnumerator EmpezarFusionLuchadores(int sala, int idLuchadorBase, int idLuchadorSoporte)
    {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // The room records the fusion first, then both fighters are set to Fusion, each step
        // waiting on the one before. The view gets the room's head count only after Loaded is
        // sent.
        yield return mono.StartCoroutine(modeloRefugio.EmpezarFusionLuchadores(sala, idLuchadorBase, idLuchadorSoporte, mono));
        yield return mono.StartCoroutine(modeloLuchadores.GetLuchadorID(idLuchadorBase).CambiarEstado(Estado.Fusion, mono));
        yield return mono.StartCoroutine(modeloLuchadores.GetLuchadorID(idLuchadorSoporte).CambiarEstado(Estado.Fusion, mono));

        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        vista.MostrarSala(GetNumeroPersonasSala(sala));
    }

    public bool FusionEnMarcha(int sala)
    {
        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);
        // A fusion counts as running whenever the room's reward list is not empty. The getters
        // that read the first reward need this to be true first.
        if (recompensas.Count == 0)
        {
            return false;
        }
        return true;
    }

    public bool FusionTerminada(int sala)
    {
        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);

        Dictionary<string, int> datosRecompensa = modeloTiempo.GetDatosRecompensa(recompensas[0]);

        // A "FusionTerminada" value of 0 means not finished; any other number counts as finished.
        if (datosRecompensa["FusionTerminada"] == 0)
        {
            return false;
        }

        return true;
    }

    public IEnumerator EliminarRecompensa(int sala, int idLuchadorBase)
    {
        List<int> recompensasSala = modeloRefugio.GetRecompensasSala(sala);

        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // The reward id is read once at the start and used by both steps: the reward is executed,
        // then the fusion is removed from the room. Fighters are re-sorted and the view is told
        // only after Loaded is sent.
        yield return mono.StartCoroutine(modeloTiempo.EjecutarRecompensa(recompensasSala[0]));
        yield return mono.StartCoroutine(modeloRefugio.EliminarFusionSala(sala, recompensasSala[0], mono));
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);
        modeloLuchadores.OrdenarLuchadores();
        vista.MostarFusionTerminada();
    }

    public bool PuedeAcabarConstruccionMejora(int dientes)
    {
        return modeloMoneda.PuedeComprarObjetoConDientes(dientes);
    }

    public IEnumerator EliminarDientesParaAcabarFusion(int dientes)
    {
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // Only the teeth are deducted here; the reward is not executed. The view is told once
        // Loaded is sent.
        yield return mono.StartCoroutine(modeloMoneda.EliminarCantidadDientes(dientes, mono));
        AnaliticasManager.GetInstancia().PagoGemas(4);
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);

        vista.TerminadoFusionConDientes();
    }

    public int GetIdLuchadorBase(int sala)
    {
        List<int> recompensasSala = modeloRefugio.GetRecompensasSala(sala);

        Dictionary<string, int> datosRecompensa = modeloTiempo.GetDatosRecompensa(recompensasSala[0]);

        // The base and support ids come from the first reward's data, under "LuchadorBase" and
        // "LuchadorSoporte".
        return datosRecompensa["LuchadorBase"];
    }

    public int GetIdLuchadorSoporte(int sala)
    {
        List<int> recompensasSala = modeloRefugio.GetRecompensasSala(sala);

        Dictionary<string, int> datosRecompensa = modeloTiempo.GetDatosRecompensa(recompensasSala[0]);

        return datosRecompensa["LuchadorSoporte"];
    }

    public string GetTiempoFusionLuchadores(int sala)
    {
        System.TimeSpan tiempo = GetTiempoRecompensa(sala);

        string tiempoRestante = string.Empty;

        // Each part is left out when zero, so 2 h 0 m 5 s gives "2h 5s" and a zero span gives an
        // empty string. Days are shown apart, so hours stay between 0 and 23.
        if (tiempo.Days != 0)
        {
            tiempoRestante += tiempo.Days.ToString() + "d ";
        }

        if (tiempo.Hours != 0)
        {
            tiempoRestante += tiempo.Hours.ToString() + "h ";
        }

        if (tiempo.Minutes != 0)
        {
            tiempoRestante += tiempo.Minutes.ToString() + "m ";
        }

        if (tiempo.Seconds != 0)
        {
            tiempoRestante += tiempo.Seconds.ToString() + "s";
        }

        return tiempoRestante;
    }

    public int GetDientesPorTiempo(int sala)
    {
        System.TimeSpan tiempoRestante = GetTiempoRecompensa(sala);

        // Fractional minutes are passed on, so 30 s left is priced as 0.5 minutes.
        return modeloMoneda.GetCantidadDientesTiempo(tiempoRestante.TotalMinutes);
    }

    private System.TimeSpan GetTiempoRecompensa(int sala)
    {
        List<int> recompensasSala = modeloRefugio.GetRecompensasSala(sala);

        System.TimeSpan tiempo = modeloTiempo.GetTiempoRestanteRecompensa(recompensasSala[0]);
        return tiempo;
    }

    public int GetTotalLuchadores()
    {
        // Counts every fighter id the fighters manager returns, whatever the fighter's state.
        return modeloLuchadores.GetLuchadoresID().Count;
    }

    public bool HayConsejosSalas()
    {
        int consejosSalas = modeloJugador.GetConsejosSalas();

        if (consejosSalas == (int)SiguientePantallaSalas.Consejos)
        {
            return true;
        }
        return false;
    }

    public void AñadirTiempoObservador(ITiempoObservador observador)
    {
        modeloTiempo.AñadirObservador(observador);
    }

    public void EliminarTiempoObservador(ITiempoObservador observador)
    {
        modeloTiempo.EliminarObservador(observador);
    }
}
