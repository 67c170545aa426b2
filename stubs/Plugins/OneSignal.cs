// Stands in for the OneSignal push plug-in: init builder, tags and subscription are recorded
// locally and logged; no notification server is reached.
using System;
using System.Collections.Generic;
using UnityEngine;

public class OSNotificationOpenedResult { }

public static class OneSignal
{
	public enum OSInFocusDisplayOption { None, InAppAlert, Notification }

	public delegate void NotificationOpened(OSNotificationOpenedResult result);
	public delegate void PromptForPushNotificationsUserResponse(bool accepted);

	public class UnityBuilder
	{
		internal NotificationOpened m_opened;
		public UnityBuilder HandleNotificationOpened(NotificationOpened inNotificationOpenedDelegate) { m_opened = inNotificationOpenedDelegate; return this; }
		public void EndInit() { s_builder = this; Debug.Log("[OneSignal] started"); }
	}

	static UnityBuilder s_builder;

	public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();
	public static bool Subscribed { get; private set; } = true;
	public static OSInFocusDisplayOption inFocusDisplayType { get; set; }

	public static UnityBuilder StartInit(string appID) { return new UnityBuilder(); }

	public static void SendTag(string tagName, string tagValue) { Tags[tagName] = tagValue; Debug.Log("[OneSignal] tag " + tagName + " = " + tagValue); }

	public static void SetSubscription(bool enable) { Subscribed = enable; }

	/// <summary>The stand-in user declines the system dialog.</summary>
	public static void PromptForPushNotificationsWithUserResponse(PromptForPushNotificationsUserResponse inDelegate) { inDelegate(false); }
}
