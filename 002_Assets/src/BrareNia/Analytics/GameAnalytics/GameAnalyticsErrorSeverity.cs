namespace Assets.BrareNia.Analytics.GameAnalytics
{
    /// <summary>
    /// Severity of an error event; sent lowercased as the event's "severity".
    /// </summary>
    public enum GameAnalyticsErrorSeverity
    {
        Error,
        Critical
    }
}
