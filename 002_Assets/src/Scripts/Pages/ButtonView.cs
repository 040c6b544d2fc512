/*
 * Recolours the attached Button and its optional Outline from the current theme, with
 * AccentAsNormal flipping which theme colour is the resting one.
 */
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Helpers;

namespace Assets.Scripts.Pages
{
    [RequireComponent(typeof(Button))]
    public class ButtonView : BaseGameView
    {
        Button _but;
        Outline _outline;
        public bool AccentAsNormal = false;

        protected override void Start()
        {
            base.Start();
            // These lookups come before ThemeChanged runs, because the override below writes to
            // _but.
            _but = GetComponent<Button>();
            _outline = GetComponent<Outline>();
            ThemeChanged();
        }

        protected override void ThemeChanged(Theme obj)
        {
            base.ThemeChanged(obj);
            // By default the accent is the resting colour and the background the highlighted one.
            // With AccentAsNormal the inactive background rests and the accent highlights. The
            // three colours go in the order normal, high, disabled.
            var normal = AccentAsNormal ? obj.ButtonInactiveBackground : obj.Accent;
            var high = AccentAsNormal ? obj.Accent : obj.Background;
            var disabled = AccentAsNormal ? obj.ButtonInactiveBackground : obj.Accent;
            _but.colors = _but.colors.CreateColorBlock(normal, high, disabled);
            // The Outline is optional, and Unity's bool check skips it when the component is
            // absent.
            if (_outline)
            {
                _outline.effectColor = obj.Accent;
            }
        }
    }
}
