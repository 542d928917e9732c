/// <summary>
/// Registered with GameSparksManager, which passes each broadcast state int here.
/// </summary>
public interface IGameSparksObservador
{
    void ActualizarGameSparksObservador(int estado);
}
