/*
 * Manages the app's local reminder notifications through the VoxelBusters native plugin. One
 * instance persists across scenes and reads the enabled flag from prefs. On Start it registers the
 * notification types and subscribes to the launch and receive events, which are only logged. It
 * then schedules reminders. Each scheduling pass first cancels every pending local notification.
 * It then queues two: one a day ahead that repeats monthly, and one a week ahead that does not
 * repeat. Disabling cancels everything, and re-enabling schedules again.
 */
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;

public class NotificationHelper : MonoBehaviour
{
	public const string PrefName = "notifications_enabled";

	private static NotificationHelper _instance;

	private bool _enabled;

	public static NotificationHelper Instance => _instance;

	private void Awake()
	{
		// A second copy is destroyed, so only the first instance's flag and subscriptions matter.
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
		}
		else
		{
			_instance = this;
			_enabled = PrefsHelper.GetBool(PrefName, true);
			DontDestroyOnLoad(gameObject);
		}
	}

	private void Start()
	{
		NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Badge | NotificationType.Sound | NotificationType.Alert);		// Get ui permission.

		// The events are static, so this object has to unsubscribe itself in OnDestroy.
		NotificationService.DidLaunchWithLocalNotificationEvent += DidLaunchWithLocalNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent += DidReceiveLocalNotificationEvent;

		ScheduleNotifications();
	}

	private void DidReceiveLocalNotificationEvent(CrossPlatformNotification notification)
	{
		Debug.Log("[NotificationHelper] : DidReceiveLocalNotificationEvent");
	}

	private void DidLaunchWithLocalNotificationEvent(CrossPlatformNotification notification)
	{
		Debug.Log("[NotificationHelper] : DidLaunchWithLocalNotificationEvent");
	}

	private void OnDestroy()
	{
		// This removes the handlers so the static events stop calling into a destroyed object.
		NotificationService.DidLaunchWithLocalNotificationEvent -= DidLaunchWithLocalNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent -= DidReceiveLocalNotificationEvent;
	}

	public void SetEnabled(bool enabled)
	{
		_enabled = enabled;
		PrefsHelper.SetBool(PrefName, enabled);

		if (enabled)
		{
			ScheduleNotifications();
		}
		else
		{
			NPBinding.NotificationService.CancelAllLocalNotification();
		}
	}

	public bool IsEnabled()
	{
		return _enabled;
	}

	private void ScheduleNotifications()
	{
		if (_enabled)
		{
			// Cancelling first keeps repeated calls, from Start and from each re-enable, from
			// stacking duplicate reminders.
			NPBinding.NotificationService.CancelAllLocalNotification();

			// Notification next day:
			ScheduleNotification(DateTime.Now.AddDays(1), eNotificationRepeatInterval.MONTH);

			// Notification after a week without repeat:
			ScheduleNotification(DateTime.Now.AddDays(7), eNotificationRepeatInterval.NONE);
		}
	}

	/// <summary>
	/// Builds one notification with both iOS and Android settings and hands it to the plugin.
	/// </summary>
	private void ScheduleNotification(DateTime fireAt, eNotificationRepeatInterval interval)
	{
		// create a new instance of cross platform notification
		var iosProperties = new CrossPlatformNotification.iOSSpecificProperties();
		iosProperties.HasAction = true;
		// Texts are looked up now, so a notification already scheduled keeps the locale that was
		// active when it was queued.
		iosProperties.AlertAction = TextHelper.GetText("Notification_alert_action");

		var androidProperties = new CrossPlatformNotification.AndroidSpecificProperties();
		androidProperties.ContentTitle = TextHelper.GetText("Notification_title");
		androidProperties.TickerText = TextHelper.GetText("Notification_ticker");
		androidProperties.LargeIcon = "icon.png";

		// set notification properties
		var notification = new CrossPlatformNotification();
		notification.AlertBody = TextHelper.GetText("Notification_body");
		notification.FireDate = fireAt;
		notification.RepeatInterval = interval;
		notification.iOSProperties = iosProperties;
		notification.AndroidProperties = androidProperties;

		// schedule notification
		NPBinding.NotificationService.ScheduleLocalNotification(notification);
		Debug.Log("[NotificationHelper] ScheduleNotification: time=" + notification.FireDate + "; interval=" + notification.RepeatInterval);
	}
}
