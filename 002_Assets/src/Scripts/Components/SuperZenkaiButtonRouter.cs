/*
 * Locks a button behind the full-version purchase until SuperZenkaiAcquired is true. The first
 * click shows an explanatory popup, and later clicks open the purchase directly. Once the purchase
 * is made, the original listeners are restored and the button is hidden.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using UnityEngine;
using Assets.BrareNia.Resources;

namespace Assets.Scripts.Components
{
    public class SuperZenkaiButtonRouter : ButtonRouter
    {
        protected PlayerData PlayerData;
        protected AnalyticsService Analytics { get; set; }

        protected override void Start()
        {
            base.Start();
            PlayerData = GetService<PlayerController>().PlayerData;
            Analytics = GetService<AnalyticsService>();
            // Already acquired: the button is hidden and its clicks are never intercepted.
            if (PlayerData.SuperZenkaiAcquired)
            {
                gameObject.SetActive(false);
            }
            else
            {
                // When the flag becomes true, Clear restores the original listeners and hides the
                // button.
                Binder.Bind(PlayerData, "SuperZenkaiAcquired", _ =>
                {
                    if (PlayerData.SuperZenkaiAcquired)
                    {
                        Clear();
                    }
                });
                // Clicks are rerouted to OnButtonClicked only in the locked state.
                Initialize();
            }
        }
        
        protected override void OnButtonClicked()
        {
            // The flag is set before the popup appears, so the popup is shown once. Its purchase
            // runs only if the player confirms.
            if (!PlayerData.ZenkaiPopup)
            {
                PlayerData.ZenkaiPopup = true;
                GetService<IPopupService>().Show(ResourceManager.GetString("LockedSSZDescription"), ResourceManager.GetString("LockedSSZAction"), success =>
                {
                    if (success)
                        ShowBuy();
                });
            }
            else
            {
                ShowBuy();
            }
        }

        private void ShowBuy()
        {
            // Starts the full-version purchase and reports the view to analytics.
            GetService<Purchaser>().BuyFullVersion();
            Analytics.ReportBuyAdView(true);
        }

        /// <summary>
        /// Hiding follows the restore, so an unlocked button is hidden and keeps its original click
        /// event.
        /// </summary>
        protected override void Clear()
        {
            base.Clear();
            gameObject.SetActive(false);
        }
    }
}
