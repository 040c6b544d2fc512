/*
 * Drives the hint button from the game view model. A binding on HintCount updates the counter
 * text, shows or hides the fill and badge, and decides whether the button is clickable and whether
 * the ad marker shows. A click spends a hint when the count is positive. With no hints left, it
 * goes through AdHelpers.ShowPopupOrAd, and that call's callback asks the view model to update
 * hints. Theme colours are applied in Start and again on every theme change.
 */
using Assets.BrareNia.Helpers;
using Assets.Scripts.Ads;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using Assets.Scripts.ViewModels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Component = UnityEngine.Component;

namespace Assets.Scripts.Game.Components
{
    public class HintButton : BaseGameView<GameViewModel>
    {
        public Image IconFiller;
        public Image Icon;
        
        public Button Button;

        public Text CounterText;

        public Image CounterContainer;

        public GameObject AdsObject;

        protected override void Start()
        {
            base.Start();

            ThemeChanged();

            // Example: HintCount 0 with CanUnlockMoreHints true leaves the button interactable and
            // shows AdsObject. HintCount 0 with CanUnlockMoreHints false disables the button with
            // no marker. Any positive count shows the badge and hides the marker.
            Binder.Bind<GameViewModel>(DataContext, "HintCount", _ => {
                CounterText.text = DataContext.HintCount.ToString();
                bool enable = DataContext.HintCount > 0;
                IconFiller.gameObject.SetActive(enable);
                CounterContainer.gameObject.SetActive(enable);
                
                Button.interactable = enable || DataContext.CanUnlockMoreHints;
                // The marker is hidden on every pass, so it disappears once the count rises above
                // zero again.
                AdsObject.SetActive(false);
                if(!enable && DataContext.CanUnlockMoreHints)
                {
                    AdsObject.SetActive(true);
                }
            }, true);

            Button.onClick.AddListener(() => {
                // A count of zero or less never calls ShowHint; the popup/ad flow runs instead and
                // ends in UpdateHintAfterAd through the callback.
                if(DataContext.HintCount <= 0)
                {
                   AdHelpers.ShowPopupOrAd(GetService<PlayerController>().PlayerData, GetService<IPopupService>(), GetService<IAdService>(), GetService<AnalyticsService>(), () =>
                    {
                        DataContext.UpdateHintAfterAd();
                    }, true);
                }
                else
                {
                    ShowHint();
                }
            });
        }

        private void ShowHint()
        {
            DataContext.ShowHint();
            // Clearing the EventSystem selection keeps the button from staying in Unity's selected
            // state after the click.
            EventSystem.current.SetSelectedGameObject(null);
            AudioService.Instance.Hint();
        }

        protected override void ThemeChanged(Theme obj)
        {
            base.ThemeChanged(obj);

            ThemeHelpers.ApplyHighlightColorToButton(Button, obj.Accent, Color.clear);
            Icon.color = CounterText.color = obj.TextColor;
            IconFiller.color = obj.Accent;
            CounterContainer.color = obj.Accent.WithAlpha(0.6f);
            // CounterContainer must carry an Outline component, or this line dereferences null.
            CounterContainer.GetComponent<Outline>().effectColor = obj.Background;
        }

    }
}
