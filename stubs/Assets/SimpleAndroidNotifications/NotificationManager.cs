// Stand-in for Assets.SimpleAndroidNotifications.NotificationManager: the device's notification schedule, printed and kept in a list.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Icon
    }

    public class ScheduledNotification
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public Color Color;
        public NotificationIcon Icon;
    }

    public static class NotificationManager
    {
        private static int _lastId;

        /// The notifications scheduled and not cancelled, in the order they were sent.
        public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

        /// <summary>
        /// This stub only logs the notification and records it with a counting id, while the plugin
        /// schedules a real Android notification.
        /// </summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color color, NotificationIcon icon)
        {
            var notification = new ScheduledNotification
            {
                Id = ++_lastId, Delay = delay, Title = title, Message = message, Color = color, Icon = icon
            };
            Scheduled.Add(notification);
            Debug.Log("Notification in " + delay + ": " + title + " - " + message);
            return notification.Id;
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
            Debug.Log("Notifications cancelled");
        }
    }
}
