// Stand-in for Firebase Cloud Messaging (Firebase.Messaging): the push service is not reached from this machine, so no token ever arrives (TokenReceived is never raised) and topic subscriptions are kept here only.
using System;
using System.Collections.Generic;

namespace Firebase.Messaging
{
    public sealed class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; }
    }

    public static class FirebaseMessaging
    {
        private static EventHandler<TokenReceivedEventArgs> _tokenReceived;
        private static readonly HashSet<string> _topics = new HashSet<string>();

        /// <summary>
        /// Raised when the service registers this device; it never does here.
        /// </summary>
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add { _tokenReceived += value; }
            remove { _tokenReceived -= value; }
        }

        public static void Subscribe(string topic)
        {
            _topics.Add(topic);
        }

        public static void Unsubscribe(string topic)
        {
            _topics.Remove(topic);
        }
    }
}
