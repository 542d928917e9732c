/// <summary>
/// Subject that forwards the same sala and actualizarCabezasLuchadores values to every
/// IRefugioObservador.
/// </summary>
public interface IRefugioSujeto
{
    void AñadirObservador(IRefugioObservador observador);
    void EliminarObservador(IRefugioObservador observador);
    void ActualizarObservadores(int sala, bool actualizarCabezasLuchadores);
    void LimpiarObservadores();
}
