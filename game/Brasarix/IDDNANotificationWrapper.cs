/*
 * Declares a push-notification contract: callers subscribe to four string-carrying events for
 * launch, receipt and registration outcome, and request registration or unregistration.
 */
using System;
using UnityEngine;

namespace Brasarix {
    public interface IDDNANotificationWrapper
    {
        event Action<string> OnDidLaunchWithPushNotification;
        event Action<string> OnDidReceivePushNotification;
        event Action<string> OnDidRegisterForPushNotifications;
        event Action<string> OnDidFailToRegisterForPushNotifications;
        void RegisterForPushNotifications ();
        void UnregisterForPushNotifications ();
    }
}
