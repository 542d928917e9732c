/*
 * Serves the training and leisure room screen. For each row it turns a room number and a position
 * in that room's reward list into the fighter in training, and reads the stat that the room type
 * trains. It formats both the time left on a training and an upgrade's time after the workers'
 * bonus. It also reports room capacity, name, level and upgrade cost. Removing a fighter frees
 * them and takes the training out of the room in two coroutines on the given MonoBehaviour,
 * between Loading and Loaded notices, and no state is kept between calls.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class ControladorSalaEntrenamientoOcio
{
    private readonly VistaSalaEntrenamientoOcio vista;

    private readonly RefugioManager modeloRefugio;
    private readonly LuchadoresManager modeloLuchadores;
    private readonly TiempoManager modeloTiempo;
    private readonly GameSparksManager modeloGameSparks;
    private readonly JugadorManager modeloJugador;

    /// <summary>
    /// Host that starts the coroutines run here.
    /// </summary>
    readonly UnityEngine.MonoBehaviour mono;

    public ControladorSalaEntrenamientoOcio(VistaSalaEntrenamientoOcio vista, UnityEngine.MonoBehaviour mono)
    {
        this.vista = vista;

        modeloRefugio = RefugioManager.GetInstancia();
        modeloLuchadores = LuchadoresManager.GetInstancia();
        modeloTiempo = TiempoManager.GetInstancia();
        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloJugador = JugadorManager.GetInstancia();

        this.mono = mono;
    }

    public void MostrarCapacidadSala(int sala)
    {
        int numeroPersonasActualSala = modeloRefugio.GetNumeroPersonasSala(sala);
        int capacidadMaximaSala = modeloRefugio.GetCapacidadPersonasSala(sala);

        // The window is opened before the counts are shown.
        vista.AbrirVentanaSala();
        vista.MostrarSala(numeroPersonasActualSala, capacidadMaximaSala);
    }

    public int GetValorEstadisticaActualLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);

        int estadistica = 0;

        // Each training room type maps to one stat: Cardio to agility, Pesas to strength,
        // Meditacion to technique and Resistencia to defense. Any other type, Ocio included,
        // leaves 0.
        switch (modeloRefugio.GetTipoSala(sala))
        {
            case TipoSala.Cardio:
                estadistica = l.GetValorActualAgilidad();
                break;

            case TipoSala.Pesas:
                estadistica = l.GetValorActualFuerza();
                break;

            case TipoSala.Meditacion:
                estadistica = l.GetValorActualTecnica();
                break;

            case TipoSala.Resistencia:
                estadistica = l.GetValorActualDefensa();
                break;

        }

        return estadistica;
    }

    public int GetValorMaximoEstadisticaNivelLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);

        int estadistica = 0;

        // Same mapping as GetValorEstadisticaActualLuchador, but reading the stat's cap at the
        // fighter's current level; other types give 0.
        switch (modeloRefugio.GetTipoSala(sala))
        {
            case TipoSala.Cardio:
                estadistica = l.GetValorMaximoNivelAgilidad();
                break;

            case TipoSala.Pesas:
                estadistica = l.GetValorMaximoNivelFuerza();
                break;

            case TipoSala.Meditacion:
                estadistica = l.GetValorMaximoNivelTecnica();
                break;

            case TipoSala.Resistencia:
                estadistica = l.GetValorMaximoNivelDefensa();
                break;

        }
        return estadistica;
    }

    public int GetBonificacionesPeleasLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);

        return l.GetBonificacionesPeleas();
    }

    public int GetNivelActualLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);
        return l.GetNivelActual();
    }

    public string GetNombreLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);
        return l.GetNombre();
    }

    public int GetCalidadLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);
        return l.GetCalidad();
    }

    public string GetPathImagenLuchador(int sala, int idRecompensa)
    {
        Luchador l = GetLuchador(sala, idRecompensa);

        string path = ((int)l.GetNaturalezaOriginal()).ToString() + "/" + l.GetIdJson().ToString();
        return path;
    }

    public string GetTipoEstadisticaLuchador(int sala)
    {
        string tipo = string.Empty;

        // Labels follow the stat mapping, and Ocio gets a bonus label instead. Any type not listed
        // returns an empty string.
        switch (GetTipoSala(sala))
        {
            case TipoSala.Pesas:
                tipo = "Str";
                break;

            case TipoSala.Cardio:
                tipo = "Agi";
                break;

            case TipoSala.Meditacion:
                tipo = "Tec";
                break;

            case TipoSala.Resistencia:
                tipo = "Def";
                break;

            case TipoSala.Ocio:
                tipo = "Bon.";
                break;
        }

        return tipo;
    }

    /// <summary>
    /// Zero minutes are left out, so the text is "45s" rather than "0m 45s"; hours count as minutes.
    /// </summary>
    public string GetTiempoRestanteRecompensa(int sala, int idRecompensa)
    {
        string tiempo = string.Empty;
        // With 2 h 0 m 40 s left, the minutes read 120 and the seconds 40, giving "120m 40s".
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

        return (int)modeloTiempo.GetTiempoRestanteRecompensa(recompensas[idRecompensa]).TotalMinutes;
    }

    private int GetSegundosRestantesRecompensa(int sala, int idRecompensa)
    {
        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);

        // Only the seconds part, 0 to 59, because the whole minutes are shown beside it.
        return modeloTiempo.GetTiempoRestanteRecompensa(recompensas[idRecompensa]).Seconds;
    }

    public IEnumerator EliminarLuchadorEntrenamiento(int sala, int idRecompensa)
    {
        // Both the fighter and the reward id are read before any server step, so the later steps
        // use the values from before the room changes.
        Luchador luchador = GetLuchador(sala, idRecompensa);

        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);

        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loading);
        // The fighter goes back to Libre first, then the training is removed by its reward id. The
        // view is told only after Loaded is sent.
        yield return mono.StartCoroutine(luchador.CambiarEstado(Estado.Libre, mono));
        yield return mono.StartCoroutine(modeloRefugio.QuitarEntrenamiento(sala, recompensas[idRecompensa], mono));
        modeloGameSparks.ActualizarGameSparksObservadores((int)EstadoConexion.Loaded);

        vista.EliminadoLuchadorEntrenamiento();
    }

    /// <summary>
    /// idRecompensa is a position in the room's reward list. The "Luchador" entry of that reward's
    /// data gives the fighter id, and a position outside the list throws.
    /// </summary>
    private Luchador GetLuchador(int sala, int idRecompensa)
    {
        List<int> recompensas = modeloRefugio.GetRecompensasSala(sala);

        Dictionary<string, int> datos = modeloTiempo.GetDatosRecompensa(recompensas[idRecompensa]);

        Luchador luchador = modeloLuchadores.GetLuchadorID(datos["Luchador"]);

        return luchador;
    }

    public string GetNombreSala(int sala)
    {
        return modeloRefugio.GetNombreSala(GetTipoSala(sala));
    }

    public string GetDescripcionSala(int sala)
    {
        return modeloRefugio.GetDescripcionSala(modeloRefugio.GetTipoSala(sala));
    }

    public int GetNivelSala(int sala)
    {
        return modeloRefugio.GetNivelSala(sala);
    }

    public int GetCosteMejorarSala(int sala)
    {
        return modeloRefugio.GetCosteMejoraSala(sala);
    }

    public bool EstaSalaMaximoNivel(int sala)
    {
        // Level 3 counts as the top level; any other value returns false.
        if (GetNivelSala(sala) == 3)
        {
            return true;
        }
        return false;
    }

    public string GetTiempoMejora(int sala)
    {
        Obrero o = modeloRefugio.GetObreros();
        // The room's base upgrade time goes through the workers' bonus reduction before it is
        // formatted.
        System.TimeSpan tiempoReducido = o.GetTiempoReducidoBonificacion(modeloRefugio.GetTiempoMejoraSala(sala));

        string tiempo = string.Empty;

        // Days, hours and minutes are each left out when zero, and seconds are never shown. So 1
        // day, 0 h and 30 m gives "1d 30m", and a time under one minute gives an empty string.
        if (tiempoReducido.Days != 0)
        {
            tiempo += tiempoReducido.Days.ToString() + "d ";
        }

        if (tiempoReducido.Hours != 0)
        {
            tiempo += tiempoReducido.Hours.ToString() + "h ";
        }

        if (tiempoReducido.Minutes != 0)
        {
            tiempo += tiempoReducido.Minutes.ToString() + "m";
        }

        return tiempo;
    }

    public TipoSala GetTipoSala(int sala)
    {
        return modeloRefugio.GetTipoSala(sala);
    }

    public bool HayConsejosSalas()
    {
        int consejosSalas = modeloJugador.GetConsejosSalas();

        // True only when the player's value equals Consejos.
        if (consejosSalas == (int)SiguientePantallaSalas.Consejos)
        {
            return true;
        }
        return false;
    }

    public void AñadirTiempoObservador(ITiempoObservador observador)
    {
        // Observers go to the shared time manager; each add needs a matching
        // EliminarTiempoObservador.
        modeloTiempo.AñadirObservador(observador);
    }

    public void EliminarTiempoObservador(ITiempoObservador observador)
    {
        modeloTiempo.EliminarObservador(observador);
    }
}
