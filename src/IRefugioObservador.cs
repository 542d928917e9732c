/// <summary>
/// Receives the sala index and the actualizarCabezasLuchadores flag from IRefugioSujeto.
/// </summary>
public interface IRefugioObservador
{
    void ActualizarRefugioObservador(int sala, bool actualizarCabezasLuchadores);
}
