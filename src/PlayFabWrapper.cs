/*
 * Fans events out as typed Rx streams: OnEventStream raises one event, and each EventStream<T>
 * subscriber receives only events of type T.
 */
using System;
using UniRx;

public class PlayFabWrapper
{
    private event Action<IPlayFabEvent> eventStream = _ => { };

    public IObservable<T> EventStream<T>() where T : IPlayFabEvent
    {
        return Observable.FromEvent((Action<IPlayFabEvent> action) => eventStream += action,
            action => eventStream -= action).OfType<IPlayFabEvent, T>();
    }

    public void OnEventStream(IPlayFabEvent @event)
    {
        eventStream(@event);
    }
}
