/*
 * Applies theme colours to a Selectable's colour block. On each theme change it rebuilds the block
 * from the current one, supplying a theme colour only for states whose With flag is on. Start
 * applies the theme once so the control is coloured before any change arrives.
 */
using Assets.Scripts.Helpers;
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviours
{
    [RequireComponent(typeof (Selectable))]
    public class ButtonThemeAwareBehaviour : BaseGameView
    {
        public ThemeValue HighlightColor;
        public ThemeValue NormalColor;
        public ThemeValue PressedColor;
        public ThemeValue DisabledColor;

        private Selectable _but;

        public bool WithHighlightColor;
        public bool WithNormalColor;
        public bool WithPressedColor;
        public bool WithDisabledColor;

        protected override void Awake()
        {
            base.Awake();

            // Cached in Awake and used by ThemeChanged. RequireComponent ensures a Selectable is
            // present on this GameObject.
            _but = GetComponent<Selectable>();
        }

        protected override void Start()
        {
            base.Start();
            ThemeChanged();
        }

        protected override void ThemeChanged(Theme obj)
        {
            base.ThemeChanged(obj);
            _but.colors = ThemeHelpers.CreateColorBlock
                (
                    _but.colors,
                    GetC(HighlightColor, WithHighlightColor),
                    GetC(NormalColor, WithNormalColor),
                    GetC(PressedColor, WithPressedColor),
                    GetC(DisabledColor, WithDisabledColor)
                );
        }

        /// <summary>
        /// Returns null for a state whose flag is off, so CreateColorBlock gets no colour for it.
        /// Otherwise it returns the theme colour for that ThemeValue.
        /// </summary>
        private Color? GetC(ThemeValue c, bool active)
        {
            if (!active)
                return null;

            return ThemeService.GetThemeColor(c);
        }
    }
}
