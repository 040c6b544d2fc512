/*
 * Persists NotificationData through the injected IStorage under the file name "notsData.dat".
 */
using Assets.BrareNia.Storage;
using Assets.Scripts.Model.Notifications;

namespace Assets.Scripts.Storage
{
    public class NotificationDataStorage : ApplicationDataPathGenericStorage<NotificationData>
    {
        public NotificationDataStorage(IStorage storage) : base("notsData.dat", storage)
        {
        }
    }
}
