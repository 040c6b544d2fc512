/*
 * Forwards theme and screen-size events to virtual hooks that subclasses override. Start
 * subscribes to ThemeService.Current.ThemeChanged and to the IScreenService.ScreenSizeChanged
 * event, routing them to ThemeChanged(Theme) and ScreenChanged. OnDestroy removes both handlers.
 * OnMenuLoaded and OnMenuBack set and clear IsActive. The generic subclass also resolves a
 * DataContext of type T in Awake.
 */
namespace Assets.Scripts.Views {
    using Assets.BrareNia.Views;
    using Assets.Scripts.Services;
    using System;
    using UnityEngine;

    /// <summary>
    /// IO View with utilities for handling Screen Size changes
    /// </summary>
    public class BaseGameView : IoView {
        /// <summary>
        /// Screen Service to retreive current screen size
        /// </summary>
        protected IScreenService ScreenService;

        protected bool IsActive;
        private bool _start;

        /// <summary>
        /// Always reads the static ThemeService.Current at call time, so it returns whichever
        /// instance is current.
        /// </summary>
        protected ThemeService ThemeService {
            get { return ThemeService.Current; }
        }

        protected override void Start() {
            base.Start();
            ThemeService.Current.ThemeChanged += Current_ThemeChanged;
            ScreenService = this.GetService<IScreenService>();
            ScreenService.ScreenSizeChanged += GameView_ScreenSizeChanged;
            _start = true;
        }

        private void Current_ThemeChanged(Theme obj) {
            this.ThemeChanged(obj);
        }

        /// <summary>
        /// Re-applies the current theme through the virtual overload, so a subclass can refresh its
        /// theme-dependent state without waiting for an event.
        /// </summary>
        protected void ThemeChanged() {
            ThemeChanged(ThemeService.CurrentTheme);
        }

        protected virtual void ThemeChanged(Theme obj) {
        }

        void GameView_ScreenSizeChanged(object sender, EventArgs e) {
            ScreenChanged();
        }

        /// <summary>
        /// The screen changed - Called when screen width/height changes 
        /// </summary>
        protected virtual void ScreenChanged() {
        }

        protected override void OnDestroy() {
            base.OnDestroy();
            ThemeService.Current.ThemeChanged -= Current_ThemeChanged;
            // ScreenService is only assigned in Start, so it is still null if the view is
            // destroyed before Start ran.
            if (ScreenService != null) {
                ScreenService.ScreenSizeChanged -= GameView_ScreenSizeChanged;
            }
        }

        public virtual void OnMenuBack() {
            IsActive = false;
        }

        public virtual void OnMenuLoaded() {
            IsActive = true;
        }
    }

    public class BaseGameView<T> : BaseGameView {
        public T DataContext { get; set; }

        protected override void Awake() {
            base.Awake();
            // Resolved in Awake, so DataContext is already set when this view's Start runs.
            DataContext = this.GetService<T>();
        }
    }
}
