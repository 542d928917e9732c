/// <summary>
/// Receives the int state sent by an ILuchadoresSujeto's ActualizarObservadores.
/// </summary>
public interface ILuchadoresObservador
{
    void ActualizarLuchadoresObservador(int estado);
}
