// Stand-in for the VoxelBusters native plugins' local notifications: registered types and scheduled notifications
// are kept in memory.
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    [Flags]
    public enum NotificationType
    {
        None = 0,
        Badge = 1,
        Sound = 2,
        Alert = 4
    }

    public enum eNotificationRepeatInterval
    {
        NONE,
        DAY,
        WEEK
    }

    public class CrossPlatformNotification
    {
        /// <summary>
        /// Given by ScheduleLocalNotification.
        /// </summary>
        public string Id { get; internal set; }

        public string Title { get; set; }

        public string AlertBody { get; set; }

        public DateTime FireDate { get; set; }

        public eNotificationRepeatInterval RepeatInterval { get; set; }
    }

    public class NotificationService
    {
        private readonly List<CrossPlatformNotification> _scheduled = new List<CrossPlatformNotification>();

        public NotificationType RegisteredTypes { get; private set; }

        /// <summary>
        /// The notifications scheduled and not cancelled, in the order they were scheduled.
        /// </summary>
        public IReadOnlyList<CrossPlatformNotification> ScheduledNotifications
        {
            get { return _scheduled.AsReadOnly(); }
        }

        public void RegisterNotificationTypes(NotificationType types)
        {
            RegisteredTypes = types;
        }

        public string ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            notification.Id = Guid.NewGuid().ToString("N");
            _scheduled.Add(notification);
            return notification.Id;
        }

        public void CancelLocalNotification(string notificationId)
        {
            _scheduled.RemoveAll(n => n.Id == notificationId);
        }
    }
}
