/*
 * Attaches logging handlers to a push notification wrapper's events as soon as it is constructed,
 * and asks the wrapper to register for push notifications. Each handler only writes a line to the
 * Unity log.
 */
namespace Brasarix {
    public class Notifications {
        IDDNANotificationWrapper notifications;

        public Notifications(IDDNANotificationWrapper notifications) {
            this.notifications = notifications;
            SetupNotifications();
        }

        void SetupNotifications() {
            notifications.OnDidRegisterForPushNotifications += (n) => {
                UnityEngine.Debug.Log("Got a registration token: " + n);
            };
            notifications.OnDidFailToRegisterForPushNotifications += (n) => {
                UnityEngine.Debug.Log("Failed getting a registration token: " + n);
            };
            // Registration is requested after the two registration handlers are attached, so a
            // result raised during this call reaches them. The launch and receive handlers are
            // attached only after the call.
            notifications.RegisterForPushNotifications();
            notifications.OnDidLaunchWithPushNotification += (n) => {
                UnityEngine.Debug.Log("OnDidLaunchWithPushNotification: " + n);
            };
            notifications.OnDidReceivePushNotification += (n) => {
                UnityEngine.Debug.Log("OnDidReceivePushNotification: " + n);
            };
        }
    }
}
