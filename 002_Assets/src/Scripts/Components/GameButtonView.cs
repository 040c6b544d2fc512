/*
 * Press feedback for a themed button: on pointer down it saves the text and image colours and
 * applies the pressed theme colour, and on exit it restores them.
 */
using Assets.BrareNia.Views;
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
	[RequireComponent(typeof(Button))]
	public class GameButtonView : BaseGameView
	{  
		public ThemeValue ColorOnClicked;
		public Text ButtonText;
		public Image Image;
        public Button Button;
        Color? _textColor;
        Color? _imgColor;

		public void OnPointerDown()
        {
            // The Unity object test skips a missing or destroyed text.
            if (ButtonText)
            {
                // The colour is saved so OnExit can put it back.
                _textColor = ButtonText.color;
                ButtonText.color = ThemeService.GetThemeColor(ColorOnClicked);
            }
            if (Image)
            {
                _imgColor = Image.color;
                Image.color = ThemeService.GetThemeColor(ColorOnClicked);
            }
            AudioService.Instance.Click();
        }

        /// <summary>
        /// Deselects the button and restores only the colours that were saved.
        /// </summary>
        public void OnExit()
	    {
	        Button.OnDeselect(new BaseEventData(EventSystem.current));
            if (ButtonText)
            {
                if (_textColor != null)
                    ButtonText.color = _textColor.Value;
            }
            if (Image)
            {
                if (_imgColor != null)
                    Image.color = _imgColor.Value;
            }
	        // Cleared so that a later exit without a press restores nothing.
	        _textColor = _imgColor = null;
        }
	}
}
