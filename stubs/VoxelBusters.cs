// Stand-in for the VoxelBusters native plugins (namespace VoxelBusters.NativePlugins, NPBinding in the global namespace):
// local notifications kept in a list, notifications and sharing printed to standard output, and the UI helper.
using System;
using System.Collections.Generic;
using VoxelBusters.NativePlugins;

// Billing is in its own part, VoxelBusters.Billing.cs.
public static partial class NPBinding
{
    public static NotificationService NotificationService { get; } = new NotificationService();

    public static Sharing Sharing { get; } = new Sharing();

    public static UI UI { get; } = new UI();
}

namespace VoxelBusters.NativePlugins
{
    [Flags]
    public enum NotificationType
    {
        Badge = 1,
        Sound = 2,
        Alert = 4
    }

    public enum eNotificationRepeatInterval
    {
        NONE,
        MONTH
    }

    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }

        public DateTime FireDate { get; set; }

        public eNotificationRepeatInterval RepeatInterval { get; set; }

        public iOSSpecificProperties iOSProperties { get; set; }

        public AndroidSpecificProperties AndroidProperties { get; set; }

        public class iOSSpecificProperties
        {
            public bool HasAction { get; set; }

            public string AlertAction { get; set; }
        }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }

            public string TickerText { get; set; }

            public string LargeIcon { get; set; }
        }
    }

    public class NotificationService
    {
        public delegate void ReceivedNotificationResponse(CrossPlatformNotification notification);

#pragma warning disable CS0067 // raised by the device when a notification arrives, which never happens here
        public static event ReceivedNotificationResponse DidLaunchWithLocalNotificationEvent;
        public static event ReceivedNotificationResponse DidReceiveLocalNotificationEvent;
#pragma warning restore CS0067

        // What is scheduled and not cancelled, in scheduling order.
        public List<CrossPlatformNotification> ScheduledNotifications { get; } = new List<CrossPlatformNotification>();

        // Asks the user to allow these kinds of notification; nothing to ask here.
        public void RegisterNotificationTypes(NotificationType types)
        {
        }

        // Each is printed to standard output, as sharing is.
        public void ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            ScheduledNotifications.Add(notification);
            Console.WriteLine("notification: " + notification.FireDate.ToString("yyyy-MM-dd HH:mm") + " " + notification.AlertBody);
        }

        public void CancelAllLocalNotification()
        {
            ScheduledNotifications.Clear();
            Console.WriteLine("notifications cancelled");
        }
    }

    public class ShareSheet
    {
        public string Text { get; set; }

        // No screen to capture here.
        public void AttachScreenShot()
        {
        }
    }

    public class Sharing
    {
        public void ShowView(ShareSheet sheet) => Console.WriteLine("share: " + sheet.Text);
    }

    public class UI
    {
        // Places an iPad's popover; nothing to place here.
        public void SetPopoverPointAtLastTouchPosition()
        {
        }
    }
}
