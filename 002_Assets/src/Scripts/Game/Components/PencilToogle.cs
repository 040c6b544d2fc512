/*
 * Keeps a Toggle and the view model's PencilEnabled flag in step in both directions. User toggles
 * write the flag, show or hide the on background, clear UI selection and play the pencil or click
 * sound. A binding on PencilEnabled updates the background and sets the toggle without
 * notification, so view-model changes do not re-enter OnToggleChanged or replay sounds. Theme
 * changes recolour the background, toggle highlight and icon.
 */
using Assets.BrareNia.Helpers;
using Assets.Scripts.Behaviours;
using Assets.Scripts.Helpers;
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using Assets.Scripts.ViewModels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Components
{
    /// <summary>
    /// RequireComponent guarantees the Toggle that Start fetches with GetComponent.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public class PencilToogle : BaseGameView<GameViewModel>
    {
        public Image IconImage;
        public Image OnBackground;
        private Toggle _toggle;

        public float OnColorOpacity = 0.9f;

        protected override void Start()
        {
            base.Start();
            _toggle = GetComponent<Toggle>();
            _toggle.onValueChanged.AddListener(OnToggleChanged);

            // The background starts hidden; later changes come from the toggle handler or the
            // PencilEnabled binding.
            OnBackground.gameObject.SetActive(false);

            ThemeChanged();

            Binder.Bind<GameViewModel>(DataContext, "PencilEnabled", vm =>
            {
                OnBackground.gameObject.SetActive(DataContext.PencilEnabled);
                // SetIsOnWithoutNotify avoids firing onValueChanged, which would write the flag
                // back and play a sound.
                _toggle.SetIsOnWithoutNotify(DataContext.PencilEnabled);
            },false);
        }

        private void OnToggleChanged(bool isOn)
        {
            DataContext.PencilEnabled = _toggle.isOn;

            EventSystem.current.SetSelectedGameObject(null);

            OnBackground.gameObject.SetActive(_toggle.isOn); 

            if(_toggle.isOn)
            {
                AudioService.Instance.Pencil();
            }else
            {
                AudioService.Instance.Click();
            }
        }

        protected override void ThemeChanged(Theme obj)
        {
            base.ThemeChanged(obj);

            // The accent colour with alpha OnColorOpacity (0.9 by default) is shared by the on
            // background and the toggle highlight.
            var onColor = obj.Accent.WithAlpha(OnColorOpacity);
            OnBackground.color = onColor;
            
            // The second colour is fully transparent black.
            ThemeHelpers.ApplyHighlightAndNormalColorToToogle(_toggle, onColor, Color.black.WithAlpha(0));

            IconImage.color = obj.TextColor;
        }
    }
}
