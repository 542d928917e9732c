/// <summary>
/// Callback without arguments; observers receive no data with the notice itself.
/// </summary>
public interface IMonedaObservador
{
    void ActualizarMonedaObservador();
}
