// Stand-in for the Firebase Cloud Messaging SDK (Firebase.Messaging): no push service here, so no token or message ever arrives.
using System;

namespace Firebase.Messaging
{
    public class FirebaseMessaging
    {
#pragma warning disable 0067
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived;
        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
#pragma warning restore 0067
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public string Token { get; set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
    }
}
