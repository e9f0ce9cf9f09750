// Stands in for the device's local notification service (Unity Mobile Notifications, Android side):
// nothing reaches a device; each call prints what is registered, scheduled or unscheduled, and the schedule is kept
// as the device would keep it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unity.Notifications.Android
{
	public enum Importance
	{
		None,
		Low,
		Default,
		High,
	}

	public class AndroidNotificationChannel
	{
		public string Id;
		public string Name;
		public string Description;
		public Importance Importance;

		public AndroidNotificationChannel(string id, string name, string description, Importance importance)
		{
			Id = id;
			Name = name;
			Description = description;
			Importance = importance;
		}
	}

	public class AndroidNotification
	{
		public string Title;
		public string Text;
		public DateTime FireTime;

		public AndroidNotification(string title, string text, DateTime fireTime)
		{
			Title = title;
			Text = text;
			FireTime = fireTime;
		}
	}

	public static class AndroidNotificationCenter
	{
		/// <summary>The notifications waiting to show, by id.</summary>
		public static readonly Dictionary<int, AndroidNotification> scheduled = new Dictionary<int, AndroidNotification>();

		public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
		{
			Debug.Log("Notifications: channel " + channel.Id + " registered");
		}

		/// <summary>Replaces the notification already scheduled with this id, if any.</summary>
		public static void SendNotificationWithExplicitID(AndroidNotification notification, string channelId, int id)
		{
			Debug.Log("Notifications: scheduled " + id + " on " + channelId + " at " + notification.FireTime.ToString("yyyy-MM-dd HH:mm:ss")
				+ ": " + notification.Title + " / " + notification.Text);
			scheduled[id] = notification;
		}

		public static void CancelAllScheduledNotifications()
		{
			Debug.Log("Notifications: all scheduled notifications unscheduled");
			scheduled.Clear();
		}
	}
}
