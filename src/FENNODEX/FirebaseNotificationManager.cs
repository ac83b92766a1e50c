using QUADABEX;

namespace FENNODEX
{
    /// <summary>
    /// Push notifications through the platform's push service. The service is not on this
    /// machine, so there is no token and topics are not subscribed.
    /// </summary>
    public class FirebaseNotificationManager : GSingleton<FirebaseNotificationManager>
    {
        public void Initialize()
        {
            Debug.LogWarning("[FirebaseNotificationManager] Initialize, no push service; no token.");
        }

        public string GetToken()
        {
            return string.Empty;
        }

        public void SubscribeTopic(string topic)
        {
            Debug.LogWarning("[FirebaseNotificationManager] SubscribeTopic, no push service. topic= " + topic);
        }

        public void UnSubscribeTopic(string topic)
        {
            Debug.LogWarning("[FirebaseNotificationManager] UnSubscribeTopic, no push service. topic= " + topic);
        }
    }
}
