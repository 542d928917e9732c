// Stand-in for UnityEngine.Social (Game Center sign-in on iOS): a plain stand-in of the sign-in
// service; the local user signs in at once.
using System;

namespace UnityEngine
{
    public static class Social
    {
        public static readonly LocalUser localUser = new LocalUser();
    }

    public class LocalUser
    {
        public void Authenticate(Action<bool> callback)
        {
            StandInPlayer.Later(() => callback(true));
        }
    }
}
