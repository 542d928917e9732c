/// <summary>
/// Subject side of the player observer pattern: register, remove, notify, clear.
/// </summary>
public interface IJugadorSujeto
{
    void AñadirObservador(IJugadorObservador observador);
    void EliminarObservador(IJugadorObservador observador);
    void ActualizarObservador();
    void LimpiarObservadores();
}
