/// <summary>
/// Subject for timer observers; ActualizarObservadores notifies each one with no arguments.
/// </summary>
public interface ITiempoSujeto
{
    void AñadirObservador(ITiempoObservador observador);
    void EliminarObservador(ITiempoObservador observador);
    void ActualizarObservadores();
    void LimpiarObservadores();
}
