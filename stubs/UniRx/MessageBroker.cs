// Replacement for UniRx: MessageBroker, which delivers each published message to the receivers of its type.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public interface IMessageBroker
    {
        void Publish<T>(T message);
        global::IObservable<T> Receive<T>();
    }

    public class MessageBroker : IMessageBroker
    {
        public static readonly IMessageBroker Default = new MessageBroker();
        /// <summary>
        /// This dictionary is used without a lock here, unlike UniRx's MessageBroker, which locks
        /// it in Publish and Receive.
        /// </summary>
        private readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();

        public void Publish<T>(T message)
        {
            if (subjects.TryGetValue(typeof(T), out object s)) ((Subject<T>)s).OnNext(message);
        }

        public global::IObservable<T> Receive<T>()
        {
            if (!subjects.TryGetValue(typeof(T), out object s)) subjects[typeof(T)] = s = new Subject<T>();
            return (Subject<T>)s;
        }
    }
}
