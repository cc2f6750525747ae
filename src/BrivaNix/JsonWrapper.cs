/*
 * Base types and war and PvP message shapes for BrivaNix server calls. BrivaNixAPI serializes
 * requests with Newtonsoft and places the JSON in the URL query, and responses share an error
 * string. The base constructors are protected, so only subclasses can be built.
 */
using Newtonsoft.Json;

namespace BrivaNix
{
    public abstract class BrivaNixRequest
    {
        protected BrivaNixRequest() { }
    }

    public abstract class BrivaNixResponse
    {
        /// <summary>
        /// Error text from the server; stays null when the JSON reply has no error field.
        /// </summary>
        public string error;

        protected BrivaNixResponse() { }
    }

    public class GetWarSessionInfoRequest : BrivaNixRequest { }

    /// <summary>
    /// Serialized in declaration order, so the query JSON begins with version, then level, mode and
    /// levelShip.
    /// </summary>
    public class LoadPvpCompetitorRequest : BrivaNixRequest {
        public int version;
        public int level;
        public int mode;
        public int levelShip;
    }

    /// <summary>
    /// Does not derive from BrivaNixRequest, but BrivaNixAPI serializes it the same way.
    /// </summary>
    public class LoadWarCompetitorRequest {
        public int version;
        public int level;
        public int mode;
        public int levelShip;
        public int shipType;
    }

    public class LoginRequest : BrivaNixRequest {
        public string playfabId;
    }

    public class GetWarSessionInfoResponse : BrivaNixResponse {
        public WarSessionInfo sessionInfo;
    }
}
