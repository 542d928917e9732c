/*
 * Feeds the main HUD. It pushes the current money, teeth and worker counts to the view, starts the
 * TiempoManager timers, reads fighter details by id and registers money observers on the shared
 * MonedaManager.
 */
using UnityEngine;

[System.Serializable]
public class ControladorHUDPrincipal
{
    private readonly VistaHUDPrincipal vista;

    private readonly MonedaManager modeloMoneda;
    private readonly RefugioManager modeloRefugio;
    private readonly TiempoManager modeloTiempo;
    private readonly JugadorManager modeloJugador;
    private readonly LuchadoresManager modeloLuchadores;


    public ControladorHUDPrincipal(VistaHUDPrincipal vista)
    {
        this.vista = vista;
        modeloMoneda = MonedaManager.GetInstancia();
        modeloRefugio = RefugioManager.GetInstancia();
        modeloTiempo = TiempoManager.GetInstancia();
        modeloJugador = JugadorManager.GetInstancia();
        modeloLuchadores = LuchadoresManager.GetInstancia();
    }

    /// <summary>
    /// Returns nothing; it reads the three counts and hands them to the view in a single call.
    /// </summary>
    public void GetInfoMonedas()
    {
        int dinero = modeloMoneda.GetCantidadActualDinero();
        int dientes = modeloMoneda.GetCantidadActualDientes();
        int obreros = modeloRefugio.GetObreros().GetObrerosActuales();
        vista.ActualizarInfoMonedas(dinero, dientes, obreros);
    }

    public void EmpezarTemporizadoresTiempoManager()
    {
        // Starts the timers that ControladorErrorConexion.LimpiarObservadores stops.
        modeloTiempo.EmpezarTemporizadores();
    }

    /////// LUCHADOR

    public string GetNombreLuchador(int idLuchador)
    {
        // Each fighter getter looks the fighter up again by id through LuchadoresManager.
        Luchador infoLuchador = modeloLuchadores.GetLuchadorID(idLuchador);

        return infoLuchador.GetNombre();
    }

    public string GetApodoLuchador(int idLuchador)
    {
        Luchador infoLuchador = modeloLuchadores.GetLuchadorID(idLuchador);

        return infoLuchador.GetApodo();
    }

    public int GetNivelLuchador(int idLuchador)
    {
        Luchador infoLuchador = modeloLuchadores.GetLuchadorID(idLuchador);

        return infoLuchador.GetNivelActual();
    }

    public int GetCalidadluchador(int idLuchador)
    {
        Luchador infoLuchador = modeloLuchadores.GetLuchadorID(idLuchador);

        return infoLuchador.GetCalidad();
    }

    public Naturaleza GetNaturalezaLuchador(int idLuchador)
    {
        Luchador infoLuchador = modeloLuchadores.GetLuchadorID(idLuchador);

        return infoLuchador.GetNaturaleza();
    }

    public string GetPathImagenLuchador(int idLuchador)
    {
        Luchador infoLuchador = modeloLuchadores.GetLuchadorID(idLuchador);

        // The path is the numeric original nature, a slash and the JSON id; nature 3 with id 7
        // gives "3/7".
        return ((int)infoLuchador.GetNaturalezaOriginal()).ToString() + "/" + infoLuchador.GetIdJson().ToString();
    }

    public void AñadirObservadorMoneda(IMonedaObservador observador)
    {
        // Registration goes to the shared MonedaManager; pair it with EliminarObservadorMoneda.
        modeloMoneda.AñadirObservador(observador);
    }

    public void EliminarObservadorMoneda(IMonedaObservador observador)
    {
        modeloMoneda.EliminarObservador(observador);
    }
}
