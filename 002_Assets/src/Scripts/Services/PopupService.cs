/*
 * Drives a single modal popup. Show fills in the description and button text, stores the callback,
 * fades the background to its configured alpha and slides the content to x = 0. Dismiss slides the
 * content three screen widths to the right, fades the background to transparent, and deactivates
 * the object when the fade ends. Background.raycastTarget also serves as the flag for whether the
 * popup is shown; the screen-size handler reads it to re-place the popup instantly.
 */
using System;
using Assets.BrareNia.Ioc;
using Assets.BrareNia.Views;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Services
{
	public class PopupService : IoView, IPopupService
	{
		public Image Background;

		public GameObject PopupContent;

		public Text OptionText;

		public Text Description;

		public float AnimationTime = 1.0f;

		private float _bgAlpha = 0.0f;
		
	    protected override void Start()
	    {
            Awake();

	        // The alpha set in the inspector is captured before Dismiss(0) makes the background
	        // transparent, so Show can restore it later.
	        _bgAlpha = Background.color.a;
            Dismiss(0);

            var screenService = GetService<IScreenService>();
	        screenService.ScreenSizeChanged += ScreenService_ScreenSizeChanged;
            gameObject.SetActive(false);
        }

        void ScreenService_ScreenSizeChanged(object sender, EventArgs e)
        {
            if (Background.raycastTarget)
                Show(0.0f);
            else
                Dismiss(0.0f);
        }

        private Action<bool> _callback;

		public void Show(string description, string actionButton, Action<bool> onComplete)
		{
			OptionText.text = actionButton;
			Description.text = description;
		    _callback = onComplete;

            Show();
		}

		void Show(float animTime = -1.0f)
		{
            gameObject.SetActive(true);

			// -1 is the default and means "use AnimationTime"; any other value, including 0, is
			// used as given.
			animTime = animTime == -1.0f ? AnimationTime : animTime;

			Background.raycastTarget = true;
			Background.DOColor(new Color(Background.color.r, Background.color.g, Background.color.b, _bgAlpha), animTime);
			PopupContent.transform.DOLocalMoveX(0.0f, animTime);
		}

		public void Dismiss(float time = 0.0f)
		{
			// The off-screen position depends on Screen.width, which is why a screen-size change
			// runs Dismiss again.
			PopupContent.transform.DOLocalMoveX(Screen.width * 3.0f, time);
			Background.raycastTarget = false;
			Background.DOColor(new Color(Background.color.r, Background.color.g, Background.color.b, 0.0f), time).OnComplete(() => gameObject.SetActive(false));
		}

		public void PositiveOption()
		{
			// The default time of 0 hides the popup at once, while Cancel animates over
			// AnimationTime. The callback stays stored after either call.
			Dismiss();

		    if (_callback != null)
		        _callback(true);
		}

		public void Cancel()
		{
            Dismiss(AnimationTime);

            if (_callback != null)
                _callback(false);
        }
	}
}
