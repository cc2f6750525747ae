// Replacement for UniRx: the observable interface. UniRx.IObservable<T> extends System.IObservable<T>, and a global-namespace
// IObservable<T> (what every factory and operator returns) extends it, so `IObservable<T>` stays unambiguous where both
// `using System;` and `using UniRx;` are present.
public interface IObservable<out T> : UniRx.IObservable<T> { }

namespace UniRx
{
    public interface IObservable<out T> : System.IObservable<T> { }
}
