/*
 * A boolean player-setting row with a localized title and description and an on/off indicator. The
 * indicator follows the setting through a binding, is redrawn when the theme changes, and is
 * flipped through the configured setter.
 */
using Assets.BrareNia.Helpers;
using Assets.BrareNia.Views;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using System;
using UnityEngine.UI.Extensions;

namespace Assets.Scripts.Components
{
	/// <summary>
	/// Describes one setting row. PropId selects the localized texts, PropName is the property
	/// watched for changes, and Getter and Setter read and write the value.
	/// </summary>
	public class SettingViewConfig
	{
		public string PropId { get; set; }
        public Func<bool> Getter { get; set; }
		public Action<bool> Setter { get; set; }
		public string PropName { get; set; }
	}

	public class SettingView : BaseGameView
	{
		public UnityEngine.UI.Text Title;
		public UnityEngine.UI.Text Description;
		public UnityEngine.UI.Button Button;
		public UnityEngine.UI.Image OnOffImage;
		public UnityEngine.UI.Image CheckImage;
        private SettingViewConfig _config;
        public float OffOpacity = .6f;
		public bool _currValue;

		public SettingView()
		{
			UsesLocalizedResources = true;
		}

        public void Init(PlayerSettings settings, SettingViewConfig config)
        {
            _config = config;
            OnLanguageChanged();
            // Each change to the named property redraws the indicator from the getter and caches
            // the value.
            Binder.Bind(settings, config.PropName, setts =>
            {
                var value = config.Getter();
                UpdateCircle(value);
                _currValue = value;

            }, true);
            // Applies the current theme at once rather than waiting for the next theme change.
            ThemeChanged(ThemeService.CurrentTheme);
        }

	    void UpdateOpacity(bool value)
        {
            var op = 1f;

            if (!value)
            {
                op = 0.3f;
            }

            UpdateCircle(value);
        }

        /// <summary>
        /// Theme changes may come before Init, so the indicator is redrawn only once a config
        /// exists.
        /// </summary>
        protected override void ThemeChanged(Theme obj)
        {
            base.ThemeChanged(obj);
            if (_config != null)
            {
                UpdateCircle(_config.Getter());
            }
            CheckImage.color = ThemeService.CurrentTheme.ContrastTextColor;
        }

	    void UpdateCircle(bool value)
	    {
			// The accent colour is fully opaque when on and at half alpha when off. The check mark
			// appears only when on.
			OnOffImage.color = ColorHelpers.WithAlpha(Services.ThemeService.Current.CurrentTheme.Accent, value
				? 1f
				: 0.5f);
		    CheckImage.enabled = value;
	    }

	    public void ToogleValue()
		{
		    // Inverts the current value read through the getter, plays the matching on or off
		    // sound, writes the value back, and redraws immediately.
		    var value = !_config.Getter();
		    if (value)
		    {
			    Services.AudioService.Instance.On();
		    }
		    else
		    {
			    Services.AudioService.Instance.Off();
            }

	        _config.Setter(value);
            UpdateCircle(value);
		}

		protected override void OnLanguageChanged()
		{
			base.OnLanguageChanged();
		    // Texts cannot be set until Init supplies the config.
		    if (_config == null)
		    {
		        return;
		    }
            Title.text = StringResources.GetTitle(_config.PropId);
            Description.text = StringResources.GetDescription(_config.PropId);
        }
	}
}
