/*
 * LoginTypeEnum has no named members, so any value of it is only a number, 0 by default.
 */
namespace PlayFabWrapperEvent
{
    public enum LoginTypeEnum
    {
    }
}
