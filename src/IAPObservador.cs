/// <summary>
/// Observer called with an int estadoCompra by whatever it registers with.
/// </summary>
public interface IAPObservador
{
    void ActualizarIAPObservador(int estadoCompra);
}
