// Stands in for the device's local-notification plug-in: scheduled notifications are recorded
// (id, delay, title, message), logged and can be read back; nothing is shown.
using System.Collections.Generic;
using UnityEngine;

public static class LocalNotification
{
	public class Scheduled
	{
		public int Id;
		public long DelaySeconds;
		public string Title, Message;
	}

	public static readonly List<Scheduled> Pending = new List<Scheduled>();

	public static void SendNotification(int id, long delay, int delayMs, string title, string message, string sound, string smallIcon)
	{
		Pending.RemoveAll(n => n.Id == id);
		Pending.Add(new Scheduled { Id = id, DelaySeconds = delay, Title = title, Message = message });
		Debug.Log("[LocalNotification] scheduled " + id + " in " + delay + " s: " + title + ": " + message);
	}

	public static void CancelAllNotifications()
	{
		if (Pending.Count > 0) Debug.Log("[LocalNotification] cancelled " + Pending.Count);
		Pending.Clear();
	}
}
