/*
 * Schedules the daily-challenge reminder as a native local notification and keeps the returned ids
 * in stored data so they can be cancelled later. Every new reminder first cancels all pending
 * ones, so at most one scheduled reminder is tracked at a time. Load must run before the other
 * methods because _data is created there.
 */
using System;
using Assets.BrareNia.ComponentModel;
using Assets.BrareNia.Resources;
using Assets.Scripts.Model.Notifications;
using Assets.Scripts.Services;
using Assets.Scripts.Storage;
using VoxelBusters.NativePlugins;

namespace Assets.Scripts.Controllers
{
    public class BackgroundNotificationController : IDataController
    {
        private readonly NotificationDataStorage _notDataStorage;
        private NotificationData _data;

        public BackgroundNotificationController(NotificationDataStorage notDataStorage)
        {
            _notDataStorage = notDataStorage;
        }

        public void Load()
        {
            // If storage returns null, tracking starts from an empty data object.
            _data = _notDataStorage.Load() ?? new NotificationData();
            RegisterForNotifications();
        }

        public void Save()
        {
            _notDataStorage.Save(_data);
        }

        public void ClearAllPendingAlerts()
        {
            foreach (var notId in _data.PendingNotifications)
            {
                ClearNotification(notId);
            }
            // The list is cleared only after the loop, because removing items while enumerating it
            // would throw.
            _data.PendingNotifications.Clear();
        }

        public void NotifyUserOfDailyChallengeAt(DateTime d)
        {
            ClearAllPendingAlerts();

            var title = ResourceManager.GetString("Notification_Title");
            var desc = ResourceManager.GetString("Notification_Desc");

            // The delay is truncated to whole seconds and added to the current time again; a
            // target 90.7 seconds away fires 90 seconds from now.
            var interval = d - DateTime.Now;
            var totalSeconds = (long)interval.TotalSeconds;
            
            string pendingNotification = NPBinding.NotificationService.ScheduleLocalNotification(new CrossPlatformNotification
            {
                Title = title,
                AlertBody = desc,
                FireDate = DateTime.Now.AddSeconds(totalSeconds)
            });

            // An empty id is not stored, because it could not be used to cancel the notification.
            if (!string.IsNullOrEmpty(pendingNotification))
            {
                _data.PendingNotifications.Add(pendingNotification);
            }
        }

        private void ClearNotification(string notId)
        {
            NPBinding.NotificationService.CancelLocalNotification(notId);
        }

        private void RegisterForNotifications()
        {
            NPBinding.NotificationService.RegisterNotificationTypes(NotificationType.Alert | NotificationType.Sound);
        }
    }
}
