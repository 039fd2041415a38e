/*
 * Forwards notification events and push registration calls to one SDK iOS notifications object
 * supplied at construction. Each of the four events subscribes and unsubscribes handlers on the
 * SDK event of the same name, and the two registration methods call the matching SDK methods. The
 * wrapper keeps no state of its own beyond that reference.
 */
using System;

namespace Brasarix {
    /// <summary>
    /// Adapts the analytics SDK's iOS notification object to the wrapper interface.
    /// </summary>
    public class IosNotificationsWrapper : IDDNANotificationWrapper {
        /// <summary>
        /// Set only in the constructor, so every event accessor and method works on the same SDK
        /// object.
        /// </summary>
        DeltaDNA.IosNotifications iosNotifications;

        /// <summary>
        /// The argument is not checked, so a null here only shows up later as a
        /// NullReferenceException on the first subscription or registration call.
        /// </summary>
        public IosNotificationsWrapper(DeltaDNA.IosNotifications iosNotifications) {
            this.iosNotifications = iosNotifications;
        }

        /// <summary>
        /// Every accessor forwards directly to the SDK object, so handlers are stored there, not in
        /// this wrapper.
        /// </summary>
        public event Action<string> OnDidLaunchWithPushNotification
        {
            add
            {
                iosNotifications.OnDidLaunchWithPushNotification += value;
            }

            remove
            {
                iosNotifications.OnDidLaunchWithPushNotification -= value;
            }
        }

        public event Action<string> OnDidReceivePushNotification
        {
            add
            {
                iosNotifications.OnDidReceivePushNotification += value;
            }

            remove
            {
                iosNotifications.OnDidReceivePushNotification -= value;
            }
        }

        public event Action<string> OnDidRegisterForPushNotifications
        {
            add
            {
                iosNotifications.OnDidRegisterForPushNotifications += value;
            }

            remove
            {
                iosNotifications.OnDidRegisterForPushNotifications -= value;
            }
        }

        public event Action<string> OnDidFailToRegisterForPushNotifications
        {
            add
            {
                iosNotifications.OnDidFailToRegisterForPushNotifications += value;
            }

            remove
            {
                iosNotifications.OnDidFailToRegisterForPushNotifications -= value;
            }
        }

        /// <summary>
        /// Forwarded without arguments or a return value, so callers learn the outcome only from
        /// whatever the SDK reports.
        /// </summary>
        public void RegisterForPushNotifications() {
            iosNotifications.RegisterForPushNotifications();
        }
        public void UnregisterForPushNotifications() {
            iosNotifications.UnregisterForPushNotifications();
        }
    }
}
