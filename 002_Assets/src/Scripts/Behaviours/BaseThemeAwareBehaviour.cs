/*
 * Base for components that colour themselves from the current theme. Awake subscribes to the theme
 * change event and applies the colour for Value at once, and OnDestroy unsubscribes. Subclasses
 * decide in ProcessColor how the colour is used.
 */
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
    public abstract class BaseThemeAwareBehaviour : BrareNia.Views.IoView<ThemeService>
    {
        public ThemeValue Value;

        protected override void Awake()
        {
            base.Awake();

            DataContext.ThemeChanged += DataContext_ThemeChanged;
            DataContext_ThemeChanged(DataContext.CurrentTheme);
        }

        private void DataContext_ThemeChanged(Theme obj)
        {
            // The theme argument is not used. The colour always comes from DataContext for Value,
            // so TriggerChange gives the same result whatever theme it passes.
            ProcessColor(DataContext.GetThemeColor(Value));
        }

        protected abstract void ProcessColor(Color color);

        protected override void OnDestroy()
        {
            base.OnDestroy();

            DataContext.ThemeChanged -= DataContext_ThemeChanged;
        }

        public void TriggerChange()
        {
            DataContext_ThemeChanged(ThemeService.Current.CurrentTheme);
        }
    }
}
