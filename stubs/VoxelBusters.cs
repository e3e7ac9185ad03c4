// Stand-in for the VoxelBusters Native Plugins notification service: records each local
// notification it is asked to schedule (NotificationService.Scheduled) and prints its fire date,
// body and repeat interval, and drops one that is cancelled; nothing reaches the device.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    // Which notification kinds the app registers for; the game only declares a field of it.
    public enum NotificationType
    {
    }

    public enum eNotificationRepeatInterval
    {
        NONE
    }

    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public IDictionary UserInfo { get; set; }
        public string SoundName { get; set; }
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
        // Host API: every notification scheduled and not cancelled, oldest first.
        public readonly List<CrossPlatformNotification> Scheduled = new List<CrossPlatformNotification>();
        private readonly Dictionary<string, CrossPlatformNotification> ids = new Dictionary<string, CrossPlatformNotification>();

        // Returns the new notification's id.
        public string ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            Scheduled.Add(notification);
            string id = "local-" + (ids.Count + 1);
            ids[id] = notification;
            Debug.Log("[Notifications] Scheduled " + id + ": fire date " + notification.FireDate.ToString("yyyy-MM-dd HH:mm:ss")
                + ", body \"" + notification.AlertBody + "\", repeat " + notification.RepeatInterval);
            return id;
        }

        public void CancelLocalNotification(string notificationID)
        {
            CrossPlatformNotification notification;
            if (ids.TryGetValue(notificationID, out notification) && Scheduled.Remove(notification))
                Debug.Log("[Notifications] Cancelled " + notificationID);
        }
    }

    public static class NPBinding
    {
        private static readonly NotificationService notificationService = new NotificationService();

        public static NotificationService NotificationService
        {
            get { return notificationService; }
        }
    }
}
