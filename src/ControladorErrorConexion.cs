/// <summary>
/// Lets the connection-error view detach the game: it clears the observers on seven shared models
/// and stops the TiempoManager timers. It can also add or remove GameSparks observers.
/// </summary>
[System.Serializable]
public class ControladorErrorConexion
{
    private readonly VistaErrorConexion vista;

    private readonly GameSparksManager modeloGameSparks;
    private readonly LuchadoresManager modeloLuchadores;
    private readonly RefugioManager modeloRefugio;
    private readonly TiempoManager modeloTiempo;
    private readonly MonedaManager modeloMoneda;
    private readonly JugadorManager modeloJugador;
    private readonly IAPManager modeloIAP;

    public ControladorErrorConexion(VistaErrorConexion vista)
    {
        this.vista = vista;

        modeloGameSparks = GameSparksManager.GetInstancia();
        modeloLuchadores = LuchadoresManager.GetInstancia();
        modeloRefugio = RefugioManager.GetInstancia();
        modeloTiempo = TiempoManager.GetInstancia();
        modeloMoneda = MonedaManager.GetInstancia();
        modeloJugador = JugadorManager.GetInstancia();
        modeloIAP = IAPManager.GetInstancia();
    }

    public void LimpiarObservadores()
    {
        modeloLuchadores.LimpiarObservadores();
        modeloRefugio.LimpiarObservadores();
        modeloTiempo.LimpiarObservadores();
        // Timers are stopped as well as observers cleared; in the shown code they are started by
        // TiempoManager.EmpezarTemporizadores, called from ControladorHUDPrincipal.
        modeloTiempo.PararTemporizadores();
        modeloMoneda.LimpiarObservadores();
        modeloGameSparks.LimpiarObservadores();
        modeloJugador.LimpiarObservadores();
        modeloIAP.LimpiarObservadores();
    }

    public void AñadirGameSparksManagerObservador(IGameSparksObservador observador)
    {
        // Registration goes to the shared GameSparks manager, the same instance whose observers
        // LimpiarObservadores clears.
        modeloGameSparks.AñadirGameSparksObservador(observador);
    }

    public void EliminarGameSparksManagerObservador(IGameSparksObservador observador)
    {
        modeloGameSparks.EliminarGameSparksObservador(observador);
    }
}
