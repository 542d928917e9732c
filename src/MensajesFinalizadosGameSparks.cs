//Estados que GameSparksManager envia a sus observadores (VistaErrorConexion)
public static class MensajesFinalizadosGameSparks
{
    public const int RecompensaEmpezada = 0;
    public const int RecompensaTerminada = 1;
    public const int CajaNuevaAviso = 3;
    public const int CajaNuevaAvisoTerminado = 4;
}
