/*
 * Keeps this rect placed under the board and as wide as it. ScreenChanged derives the position and
 * height from the screen height and the board's size and local position. FixedUpdate reruns that
 * layout whenever the board height differs by more than 0.01 from the height recorded on the last
 * pass.
 */
using System;
using Assets.BrareNia.Helpers;
using Assets.Scripts.Views;
using UnityEngine;

namespace Assets.Scripts.Game.Components
{
    public class InputContainerView : BaseGameView
    {

        public GameObject Board;

        public float MarginTopPercentage = 0.01f;

        private RectTransform _boardRect;
        private RectTransform _contentRect;

        private double _currentSize;

        protected override void Start()
        {
            base.Start();
            _boardRect = Board.GetComponent<RectTransform>();
            _contentRect = GetComponent<RectTransform>();
        }

        protected override void ScreenChanged()
        {
            base.ScreenChanged();


            // Worked example: screen 1000, board height 600, board local y 0. Then w = 400 and
            // currPosY = 200, and margin = 200 + 0 - 0.01*600 = 194. The anchored y is -(1000-194)
            // = -806, and the height below becomes 1000 - 806 = 194.
            float w = Screen.height - _boardRect.sizeDelta.y;
            float currPosY = Screen.height - _boardRect.sizeDelta.y - w / 2;

            float margin = currPosY + _boardRect.localPosition.y - MarginTopPercentage * _boardRect.sizeDelta.y;

            _contentRect.anchoredPosition = new Vector3(0, -(Screen.height - margin));

            // The recorded height is what FixedUpdate compares against, so the layout is redone
            // only when the board actually resizes.
            _currentSize = _boardRect.sizeDelta.y;
            TransformHelpers.SetSize(_contentRect, _boardRect.sizeDelta.x, Screen.height + _contentRect.anchoredPosition.y);
        }

        private void FixedUpdate()
        {
            if(Math.Abs(_boardRect.sizeDelta.y - _currentSize) > 0.01)
                ScreenChanged();
        }
    }
}
