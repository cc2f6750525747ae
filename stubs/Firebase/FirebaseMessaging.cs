// Stand-in for Firebase Cloud Messaging (game server): handlers are kept; no token or message ever arrives here.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public class FirebaseNotification
    {
        public string Body { get; internal set; }
    }

    public class FirebaseMessage
    {
        public IDictionary<string, string> Data { get; internal set; }
        public FirebaseNotification Notification { get; internal set; }
        public string From { get; internal set; }
    }

    public sealed class MessageReceivedEventArgs : EventArgs
    {
        public FirebaseMessage Message { get; private set; }
    }

    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; private set; }
    }

    public static class FirebaseMessaging
    {
        /// <summary>
        /// This stub never raises these; Firebase raises them on arrival.
        /// </summary>
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
    }
}
