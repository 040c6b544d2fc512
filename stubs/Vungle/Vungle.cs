// Stand-in for the Vungle ads SDK: an ad loads and plays at once and raises the SDK's events.
using System;
using System.Collections.Generic;

public static class Vungle
{
    private static readonly HashSet<string> Loaded = new HashSet<string>();

    public static event Action onInitializeEvent;

    /// <summary>
    /// A placement's ad became playable (true) or not (false).
    /// </summary>
    public static event Action<string, bool> adPlayableEvent;

    public static event Action<string> onAdStartedEvent;

    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;

    public static event Action<string> onLogEvent;

    public static void init(string appId, string[] placements)
    {
        if (onInitializeEvent != null)
            onInitializeEvent();
    }

    public static bool isAdvertAvailable(string placementId)
    {
        return Loaded.Contains(placementId);
    }

    public static void loadAd(string placementId)
    {
        Loaded.Add(placementId);
        if (adPlayableEvent != null)
            adPlayableEvent(placementId, true);
    }

    public static void playAd(string placementId)
    {
        playAd(null, placementId);
    }

    /// <summary>
    /// Plays the placement's ad to its end; options (the reward alert's texts) are not shown.
    /// </summary>
    public static void playAd(Dictionary<string, object> options, string placementId)
    {
        if (!Loaded.Remove(placementId))
        {
            if (onLogEvent != null)
                onLogEvent("No ad loaded for placement " + placementId);
            return;
        }
        if (onAdStartedEvent != null)
            onAdStartedEvent(placementId);
        if (adPlayableEvent != null)
            adPlayableEvent(placementId, false);
        if (onAdFinishedEvent != null)
            onAdFinishedEvent(placementId, new AdFinishedEventArgs(true, 30.0));
    }
}

public class AdFinishedEventArgs : EventArgs
{
    internal AdFinishedEventArgs(bool isCompletedView, double timeWatched)
    {
        IsCompletedView = isCompletedView;
        TimeWatched = timeWatched;
    }

    /// <summary>
    /// The ad was watched to its end.
    /// </summary>
    public bool IsCompletedView { get; private set; }

    /// <summary>
    /// Seconds watched.
    /// </summary>
    public double TimeWatched { get; private set; }
}
