/// <summary>
/// Callback without arguments, called by an ITiempoSujeto's ActualizarObservadores.
/// </summary>
public interface ITiempoObservador
{
    void ActualizarTiempoObservador();
}
