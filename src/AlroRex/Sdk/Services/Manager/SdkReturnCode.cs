/*
 * Holds the integer result code that marks a successful server reply.
 */
namespace AlroRex.Sdk.Services.Manager
{
    public class SdkReturnCode
    {
        public const int SUCCESS = 0;
    }
}
