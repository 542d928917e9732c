// Stand-in for GameSparks.Core.GS (GameSparks SDK): the SDK's connection state.
namespace GameSparks.Core
{
    public static class GS
    {
        /// <summary>True when this device (PlayerPrefs "GSDeviceId") has an account on the server file.</summary>
        public static bool Authenticated => ServidorGS.Jugador(ServidorGS.Cargar()) != null;
    }
}
