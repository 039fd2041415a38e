// Stand-in for the DeltaDNA SDK's iOS push-notification object, a device stand-in: registering and
// unregistering are logged; no notification ever arrives, so the four events are never raised.
using System;
using UnityEngine;

namespace DeltaDNA
{
	public class IosNotifications
	{
		public event Action<string> OnDidLaunchWithPushNotification;
		public event Action<string> OnDidReceivePushNotification;
		public event Action<string> OnDidRegisterForPushNotifications;
		public event Action<string> OnDidFailToRegisterForPushNotifications;

		public void RegisterForPushNotifications() { Debug.Log("IosNotifications: register for push notifications"); }
		public void UnregisterForPushNotifications() { Debug.Log("IosNotifications: unregister for push notifications"); }
	}
}
