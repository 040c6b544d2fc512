/*
 * Stretches this rect to the full screen size and doubles its horizontal scale, redoing both in
 * Start and on every screen change.
 */
using Assets.Scripts.Behaviours;
using Assets.Scripts.Views;
using UnityEngine;

namespace Assets.Scripts.Components
{
    public class TopAccentBackgroundView : BaseGameView
    {
        private RectTransform _rect;

        public float PortraitDiv = 2;
        public float LandscapeDiv = 1.5f;

        protected override void Start()
        {
            base.Start();
            _rect = GetComponent<RectTransform>();

            ScreenChanged();
        }

        protected override void ScreenChanged()
        {
            _rect.sizeDelta = new Vector2(Screen.width, Screen.height); //full screen
            // With a canvas scale factor below 1 the x scale becomes 2 divided by that factor (0.5
            // gives 4); at 1 or above it stays at 2.
            if (ScreenManager.Instance.Canvas.scaleFactor < 1)
            {
                _rect.localScale = new Vector3(1f / ScreenManager.Instance.Canvas.scaleFactor * 2, 1, 1);
            }
            else
            {
                _rect.localScale = new Vector3(2, 1, 1);
            }

            base.ScreenChanged();
        }
    }
}
