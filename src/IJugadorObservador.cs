/// <summary>
/// Callback without arguments, called by IJugadorSujeto implementations when notifying.
/// </summary>
public interface IJugadorObservador
{
    void ActualizarJugadorObservador();
}
