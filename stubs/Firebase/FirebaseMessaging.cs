// Stand-in for Firebase.Messaging: the device gets a registration token; no push message ever arrives.
using System;
using System.Linq;
using UnityEngine;

namespace Firebase.Messaging
{
    public class FirebaseMessage
    {
        public string From;
    }

    public class TokenReceivedEventArgs : EventArgs
    {
        public TokenReceivedEventArgs(string token)
        {
            Token = token;
        }

        public string Token { get; private set; }
    }

    public class MessageReceivedEventArgs : EventArgs
    {
        public MessageReceivedEventArgs(FirebaseMessage message)
        {
            Message = message;
        }

        public FirebaseMessage Message { get; private set; }
    }

    public static class FirebaseMessaging
    {
        private static EventHandler<TokenReceivedEventArgs> _tokenReceived;

        /// A new listener hears the device's token on the next frame, as after registration.
        public static event EventHandler<TokenReceivedEventArgs> TokenReceived
        {
            add
            {
                _tokenReceived += value;
                // Here the token is built from the device identifier, unlike Firebase, whose
                // messaging service issues the registration token.
                string token = "fcm:" + SystemInfo.deviceUniqueIdentifier;
                Engine.Post(() =>
                {
                    if (_tokenReceived != null && _tokenReceived.GetInvocationList().Contains(value)) value(null, new TokenReceivedEventArgs(token));
                });
            }
            remove { _tokenReceived -= value; }
        }

        public static event EventHandler<MessageReceivedEventArgs> MessageReceived;
    }
}
