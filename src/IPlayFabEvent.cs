/*
 * Read-only success flag plus the PlayFab error describing a failed result.
 */
using PlayFab;
public interface IPlayFabEvent
{
    bool IsSuccess { get; }
    PlayFabError Error { get;}
}
