using Firebase.Messaging;

namespace FENNODEX
{
    /// <summary>
    /// Push notifications through Firebase Cloud Messaging: the device's token, which login and
    /// the push setting send to the server, arrives from the service after Initialize (empty until
    /// then), and pushes for the user's language come by its topic, which the push setting
    /// subscribes.
    /// </summary>
    public class FirebaseNotificationManager : GSingleton<FirebaseNotificationManager>
    {
        private string _token = string.Empty;

        public void Initialize()
        {
            FirebaseMessaging.TokenReceived += OnTokenReceived;
        }

        private void OnTokenReceived(object sender, TokenReceivedEventArgs token)
        {
            _token = token.Token;
        }

        public string GetToken()
        {
            return _token;
        }

        public void SubscribeTopic(string topic)
        {
            FirebaseMessaging.Subscribe(topic);
        }

        public void UnSubscribeTopic(string topic)
        {
            FirebaseMessaging.Unsubscribe(topic);
        }
    }
}
