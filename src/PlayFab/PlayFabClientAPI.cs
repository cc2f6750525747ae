/*
 * Declares a callback delegate that takes a single PlayFabError argument.
 */
namespace PlayFab
{
    public delegate void ErrorCallback(PlayFabError error);
}
