using System.Collections.Generic;

namespace Assets.Scripts.Model.Notifications
{
    /// <summary>
    /// Ids of the local notifications scheduled and not yet cancelled.
    /// </summary>
    public class NotificationData
    {
        public NotificationData()
        {
            PendingNotifications = new List<string>();
        }

        public List<string> PendingNotifications { get; set; }
    }
}
