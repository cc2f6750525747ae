/// <summary>
/// Pair of parameterless methods for subscribing to and unsubscribing from events.
/// </summary>
public interface IEventHandler
{

    void SubscribeEvents();
    void UnsubscribeEvents();
}
