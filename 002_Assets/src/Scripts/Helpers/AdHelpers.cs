/*
 * Shows an ad and then runs a callback on the main thread; when the player data's AdsPopup flag is
 * off, a localized popup is shown first and the ad plays only if the player accepts it.
 */
using System;
using Assets.BrareNia.Resources;
using Assets.BrareNia.Threading;
using Assets.Scripts.Ads;
using Assets.Scripts.Model;
using Assets.Scripts.Services;

namespace Assets.Scripts.Helpers
{
	public static class AdHelpers
	{
	    public static void ShowPopupOrAd(PlayerData data, IPopupService popupService, IAdService adservice, AnalyticsService analyticsService, Action callback, bool userClick = true)
		{
	        if (!data.AdsPopup)
	        {
	            popupService.Show(ResourceManager.GetString("LockedAdDescription"),
	                ResourceManager.GetString("LockedAdAction"), (success) =>
	                {
	                    if(success)
	                        ShowAd(adservice, callback, analyticsService, userClick);
	                });

	            return;
	        }

	        ShowAd(adservice, callback, analyticsService, userClick);
	    }

	    private static void ShowAd(IAdService adservice, Action callback, AnalyticsService analyticsService, bool userClick)
	    {
	        // The done flag lets the callback be queued at most once even if the ad service calls
	        // its completion more than once; a user click shows the regular ad, otherwise the
	        // skippable one.
	        bool done = false;

	        adservice.RequestAd();
	        if (userClick)
	        {
	            adservice
	                .ShowAd(() =>
	                {
	                    if (done) return;

	                    done = true;
	                    CallCallback(callback);
	                });
	        }
	        else
	        {
	            adservice
	                .ShowSkippabledAd(() =>
	                {
	                    if (done) return;

	                    done = true;
	                    CallCallback(callback);
	                });
	        }

	        // Reported right after the show request, not on completion.
	        analyticsService.ReportAdView(false);
	    }

	    private static void CallCallback(Action callback)
	    {
	        UnityThreadContext.Instance.QueueOnMainThread(callback);
	    }
	}
}
