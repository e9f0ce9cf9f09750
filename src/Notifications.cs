using System;
using Unity.Notifications.Android;

/// <summary>
/// Local notifications that call the player back: scheduled when the game is left, unscheduled when
/// it is back. Each type has one notification at a time, so scheduling it again moves it.
/// </summary>
public static class Notifications
{
	public enum NotificationType
	{
		MaxIdleTimeReached,
		GoneForThreeDays,
	}

	const string CHANNEL_ID = "game";

	public static void RegisterForNotificatons()
	{
		AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel(CHANNEL_ID, Localization.GetText("NOTIFICATION_CHANNEL_NAME"), Localization.GetText("NOTIFICATION_CHANNEL_DESCRIPTION"), Importance.Default));
	}

	/// <summary>
	/// The notification shows seconds from now; its texts are NOTIFICATION_TITLE_ and
	/// NOTIFICATION_TEXT_ followed by the type.
	/// </summary>
	public static void ScheduleNotification(NotificationType type, float seconds)
	{
		AndroidNotification notification = new AndroidNotification(
			Localization.GetText("NOTIFICATION_TITLE_" + type),
			Localization.GetText("NOTIFICATION_TEXT_" + type),
			DateTime.Now.AddSeconds(seconds));
		AndroidNotificationCenter.SendNotificationWithExplicitID(notification, CHANNEL_ID, (int)type);
	}

	public static void UnscheduleNotifications()
	{
		AndroidNotificationCenter.CancelAllScheduledNotifications();
	}
}
