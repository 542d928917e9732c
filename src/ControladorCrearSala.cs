/*
 * Serves the room-building screen from a list of buildable room types taken once from
 * RefugioManager when the controller is created. Every salaConstruible argument is an index into
 * that snapshot, while sala is passed to the refugio model unchanged. Checks, names, costs and
 * times come from RefugioManager. EmpezarConstruccionSala starts the build, charges its cost and
 * tells the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ControladorCrearSala  {
    private readonly VistaCrearSala vista;

    private readonly RefugioManager modeloRefugio;
    private readonly MonedaManager modeloMoneda;
    private readonly GameSparksManager modeloGameSparks;
    private readonly UnityEngine.MonoBehaviour mono;
    private readonly JugadorManager modeloJugador;

    /// <summary>
    /// Snapshot of the buildable room types; it is not refreshed, so indices stay tied to the list
    /// read in the constructor.
    /// </summary>
    private readonly List<TipoSala> salasConstruibles;

    public ControladorCrearSala(VistaCrearSala vista, UnityEngine.MonoBehaviour mono)
    {
        this.vista = vista;

        modeloRefugio = RefugioManager.GetInstancia();
        modeloMoneda = MonedaManager.GetInstancia();
        this.mono = mono;
        salasConstruibles = modeloRefugio.GetSalasConstruibles();
        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloJugador = JugadorManager.GetInstancia();
    }

    public int GetSalasConstruibles()
    {
        return salasConstruibles.Count;
    }

    public bool TieneNivelNecesarioConstruirSala(int salaConstruible)
    {
        // Compares the room type's required level with the current refuge level.
        return modeloRefugio.NivelNecesarioConstruir(salasConstruibles[salaConstruible],
            modeloRefugio.GetNivelRefugio());
    }

    public bool PuedeConstruirSala(int salaConstruible, int sala)
    {
        // Affordability is judged against the current amount of money.
        return modeloRefugio.PuedeConstruirSala(sala, salasConstruibles[salaConstruible],
            modeloMoneda.GetCantidadActualDinero());
    }

    public IEnumerator EmpezarConstruccionSala(int salaConstruible, int sala)
    {
        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.RecompensaEmpezada);
        // Construction starts first. The cost is then looked up again for the same type and
        // deducted, and analytics, the finished notification and the view call follow in that
        // order.
        yield return mono.StartCoroutine(modeloRefugio.EmpezarConstruccionSala(sala, salasConstruibles[salaConstruible], mono));
        yield return mono.StartCoroutine(modeloMoneda.EliminarCantidadDinero(modeloRefugio.GetCosteConstruccionSala(salasConstruibles[salaConstruible]), mono));
        AnaliticasManager.GetInstancia().ConstruirSala(salasConstruibles[salaConstruible]);//Analytics
        modeloGameSparks.ActualizarGameSparksObservadores(MensajesFinalizadosGameSparks.RecompensaTerminada);
        vista.EmpezadaConstruccion();
    }

    public string GetNombreSala(int salaConstruible)
    {
        return modeloRefugio.GetNombreSala(salasConstruibles[salaConstruible]);
    }

    public string GetDescripcionAvanzadaSala(int salaConstruible)
    {
        return modeloRefugio.GetDescripcionAvanzadaSala(salasConstruibles[salaConstruible]);
    }

    public int GetCosteConstruccion(int salaConstruible)
    {
        return modeloRefugio.GetCosteConstruccionSala(salasConstruibles[salaConstruible]);
    }

    public int GetNivelMinimoConstruccion(int salaConstruible)
    {
        return modeloRefugio.GetNivelConstruccionSala(salasConstruibles[salaConstruible]);
    }

    public string GetTiempoConstruccion(int salaConstruible)
    {
        Obrero obreros = modeloRefugio.GetObreros();
        // The base build time is shortened by the workers' bonus before formatting.
        System.TimeSpan tiempoConstruccion = obreros.GetTiempoReducidoBonificacion(
            modeloRefugio.GetTiempoConstruccionSala(salasConstruibles[salaConstruible]));

        string tiempoString = string.Empty;

        // Only days, hours and minutes are shown, so seconds are dropped. For example, 1 hour 30
        // minutes gives "1h 30m", and a time under one minute gives an empty string.
        if (tiempoConstruccion.Days != 0)
        {
            tiempoString += tiempoConstruccion.Days.ToString() + "d ";
        }
        if (tiempoConstruccion.Hours != 0)
        {
            tiempoString += tiempoConstruccion.Hours.ToString() + "h ";
        }
        if (tiempoConstruccion.Minutes != 0)
        {
            tiempoString += tiempoConstruccion.Minutes.ToString() + "m";
        }
        return tiempoString;
    }

    public TipoSala GetTipoSala(int sala)
    {
        // The sala parameter is used here as an index into the buildable list, the same way
        // salaConstruible is used elsewhere.
        return salasConstruibles[sala];
    }

    public int GetEsTutorial()
    {
        return modeloJugador.GetEsTutorial();
    }

    public bool HayConsejosSalas()
    {
        int siguientePantallaSalas = modeloJugador.GetConsejosSalas();
        if (siguientePantallaSalas == (int)SiguientePantallaSalas.Consejos)
            return true;
        return false;
    }
}
