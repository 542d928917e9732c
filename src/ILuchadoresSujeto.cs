/// <summary>
/// Subject that passes one int state to every registered ILuchadoresObservador when notifying.
/// </summary>
public interface ILuchadoresSujeto
{
    void AñadirObservador(ILuchadoresObservador observador);
    void EliminarObservador(ILuchadoresObservador observador);
    void ActualizarObservadores(int estado);
    void LimpiarObservadores();
}
