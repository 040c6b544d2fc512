/*
 * Adds popup presentation to PageBase<T>: Start marks the page as a popup and hides it, so it uses
 * the vertical animations. When it appears, the header, close button and footer frame are reset
 * first and then played in after the slide finishes. When it disappears, they are reset again, and
 * afterwards the popup moves to the first sibling slot behind all other pages.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Pages
{
    public class PopupPage<T> : PageBase<T>
    {
        public GameObject Header;
        public GameObject CloseButton;
        public Image FrameFooter;
        
        /// <summary>
        /// The header's resting Y, recorded on each appearance so OnVisible can animate back to it.
        /// </summary>
        float _yPos;

        protected override void Start()
        {
            base.Start();

            IsPopup = true;

            Hide();
        }

        public override YieldInstruction Hide()
        {
            // Resets X to 0 in case a horizontal page transition moved the popup sideways, then
            // hides it vertically.
            transform.localPosition = new Vector3(0, transform.localPosition.y);
            return base.Hide();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _yPos = Header.transform.localPosition.y;
            Header.SetActive(true);
            // Example: a header resting at y = 100 jumps to -200 and later tweens back to 100.
            Header.transform.DOLocalMoveY(-_yPos * 2, 0);
            if (CloseButton)
                CloseButton.transform.localScale = new Vector3();
            FrameFooter.DOFade(1, 0);
        }

        protected override void OnBackPressed()
        {
            base.OnBackPressed();
            Dismiss();

        }


        protected override void OnVisible()
        {
            base.OnVisible();

            // The close button grows in and the footer fades out only after the 0.25 s header move
            // completes.
            Header.transform.DOLocalMoveY(_yPos, 0.25f).onComplete = () =>
            {
                if (CloseButton)
                    CloseButton.transform.DOScale(1, 0.25f);
                FrameFooter.DOFade(0, 0.5f / 3);
            };
        }

        public void Dismiss()
        {
            Disappear();
        }

        public override YieldInstruction Disappear()
        {
            FrameFooter.DOFade(1, 0);
            if (CloseButton)
                CloseButton.transform.localScale = new Vector3();
            Header.SetActive(false);

            return StartCoroutine(PopupDisappear());
        }

        System.Collections.IEnumerator PopupDisappear()
        {
            yield return base.Disappear();
            FrameFooter.DOFade(0, 0.5f / 3);
            // Moving it to the first sibling puts it behind every other page and keeps IsVisible
            // false.
            transform.SetAsFirstSibling();
        }
    }
}
