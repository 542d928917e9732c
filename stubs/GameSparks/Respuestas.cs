// Stand-in for the GameSparks SDK responses (GameSparks.Api, GameSparks.Api.Responses): what the
// stand-in server answers to each request.
using GameSparks.Core;

namespace GameSparks.Api
{
    public abstract class GSTypedResponse
    {
        public bool HasErrors { get; internal set; }
    }
}

namespace GameSparks.Api.Responses
{
    public class LogEventResponse : GSTypedResponse
    {
        /// <summary>The data the event's server script returned (an empty object when none).</summary>
        public GSData ScriptData { get; internal set; }
    }

    public class AuthenticationResponse : GSTypedResponse
    {
        /// <summary>True when this request created the account.</summary>
        public bool NewPlayer { get; internal set; }
    }
}
