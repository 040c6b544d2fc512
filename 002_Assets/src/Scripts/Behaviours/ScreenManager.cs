/*
 * Tracks the canvas size, raises ScreenSizeChanged when it changes, and exposes itself as the
 * static Instance after Awake. Width, height and orientation come from the canvas RectTransform's
 * sizeDelta, not from Screen.
 */
using System;
using Assets.BrareNia.Views;
using Assets.Scripts.Services;
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
    public class ScreenManager : IoView, IScreenService
    {
        public static ScreenManager Instance;

        public Canvas Canvas;

        private RectTransform _canvasRect;
        private Vector2 _lastSize;

        public event EventHandler ScreenSizeChanged;

        /// <summary>
        /// A square canvas counts as portrait.
        /// </summary>
        public bool IsPortrait => ScreenHeight >= ScreenWidth;

        public float ScreenWidth => _canvasRect.sizeDelta.x;

        public float ScreenHeight => _canvasRect.sizeDelta.y;

        protected override void Awake()
        {
            base.Awake();

            _canvasRect = Canvas.GetComponent<RectTransform>();
            _lastSize = _canvasRect.sizeDelta;
            Instance = this;
        }

        protected override void Start()
        {
            base.Start();
        }

        void FixedUpdate()
        {
            // The size is polled in FixedUpdate, so a resize is reported on the next physics step.
            // The stored size is updated first, so each change fires the event once.
            if (_lastSize != _canvasRect.sizeDelta)
            {
                _lastSize = _canvasRect.sizeDelta;
                OnScreenSizeChanged();
            }
        }

        protected virtual void OnScreenSizeChanged()
        {
            ScreenSizeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
