// Stand-in for the VoxelBusters native plugins' NPBinding and NPSettings: the features the game calls, one instance
// each, and the application settings.
namespace VoxelBusters.NativePlugins
{
    public static class NPBinding
    {
        private static readonly Utility UtilityFeature = new Utility();
        private static readonly GameServices GameServicesFeature = new GameServices();
        private static Billing _billingFeature = new Billing();
        private static readonly NotificationService NotificationFeature = new NotificationService();

        public static Utility Utility
        {
            get { return UtilityFeature; }
        }

        public static GameServices GameServices
        {
            get { return GameServicesFeature; }
        }

        public static Billing Billing
        {
            get { return _billingFeature; }
            set { _billingFeature = value; }
        }

        public static NotificationService NotificationService
        {
            get { return NotificationFeature; }
        }
    }

    public static class NPSettings
    {
        private static readonly ApplicationSettings ApplicationValue = new ApplicationSettings();

        public static ApplicationSettings Application
        {
            get { return ApplicationValue; }
        }
    }

    public class ApplicationSettings
    {
        public ApplicationSettings()
        {
            StoreIdentifier = "YOUR_STORE_IDENTIFIER";
        }

        /// <summary>
        /// The application's id in the store, the link OpenStoreLink opens.
        /// </summary>
        public string StoreIdentifier { get; set; }
    }
}
