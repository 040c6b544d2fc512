/*
 * Button router that sends clicks through the ad-or-popup helper, which receives
 * InvokeActualListeners to run the button's original listeners.
 */
using Assets.Scripts.Ads;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;

namespace Assets.Scripts.Components
{
    public class AdsButtonRouter : SuperZenkaiButtonRouter
    {
        IAdService _ads;


        protected override void Start()
        {
            base.Start();
            _ads = GetService<IAdService>();
        }

        protected override void OnButtonClicked()
        {
            AdHelpers.ShowPopupOrAd(PlayerData, GetService<IPopupService>(), _ads, Analytics, InvokeActualListeners, true);
        }

        void ShowAd()
        {
            // The done flag makes sure the original listeners run at most once, even if the ad
            // callback fires more than once.
            bool done = false;
            _ads.RequestAd();
            _ads.ShowAd(() =>
            {
                if (!done)
                {
                    InvokeActualListeners();
                }
                done = true;
            });
            
            Analytics.ReportAdView(false);
        }
    }
}
