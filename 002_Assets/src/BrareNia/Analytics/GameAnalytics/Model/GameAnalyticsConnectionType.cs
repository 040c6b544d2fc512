namespace Assets.BrareNia.Analytics.GameAnalytics.Model
{
    /// <summary>
    /// How the device reaches the internet; sent lowercased as "connection_type".
    /// </summary>
    public enum GameAnalyticsConnectionType
    {
        Offline,
        Wwan,
        Lan
    }
}
