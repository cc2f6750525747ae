/*
 * Generic JSON reply wrapper: Newtonsoft fills code and data, and IsSuccess counts a reply as
 * successful only when code equals SdkReturnCode.SUCCESS (zero).
 */
using Newtonsoft.Json;

namespace AlroRex.Sdk.Services.Manager
{
    public class ServerResponse<T>
    {
        [JsonProperty("code")]
        public int code;

        [JsonProperty("data")]
        public T data;

        public bool IsSuccess()
        {
            return code == SdkReturnCode.SUCCESS;
        }
    }
}
