/*
 * A number pad button for one value, with 0 turning it into an eraser. A settings binding keeps
 * its emblem set current. SetRemainingCounter and ConfigureSettings decide whether the counter
 * shows and whether the button is disabled and struck through when the count reaches zero. Pointer
 * handlers separate a tap, which enters the number into the selected cell, from a press held past
 * HoldTime, which makes this number the view model's HoldNumber with a highlight. The hold ends on
 * the next release of this button, when another number becomes held, or when this button is
 * disabled.
 */
using System;
using System.Collections;
using Assets.BrareNia.Helpers;
using Assets.BrareNia.Threading;
using Assets.Scripts.Behaviours;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Game.ViewControllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using Assets.Scripts.ViewModels;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game
{
    public class NumberView : BaseGameView<GameViewModel>
    {
        public Text CounterText;
        public Image StrikeThrough;
        public CellValueView CellValue;
        public GameViewController GameViewController;

        /// <summary>
        /// Inset of the value text on each side as a fraction of button width. Example: width 100
        /// gives a 15-unit inset.
        /// </summary>
        public float TextMarginPercentage = 0.15f;
        public float HighlightOpacity = 0.6f;

        public GameObject NumberCircle;
        /// <summary>
        /// Seconds a press must last to count as a hold.
        /// </summary>
        public float HoldTime = 2f;

        protected Button _button;
        private bool _canShowNumbersLeft;
        private bool _canDisableButtonOnComplete;
        private int _lastCount;

        private SudokuEmblemCollection _currEmblems;

        /// <summary>
        /// -1 means Initialize has not run yet; the settings binding only re-initialises once a
        /// value is set.
        /// </summary>
        private int _numberValue = -1;
        /// <summary>
        /// Reset to -1 on release; AnimateHold compares against it to detect whether its press is
        /// still down.
        /// </summary>
        private float _pointerDownStartTime;

        private ColorBlock _buttonOriginalColors;

        /// <summary>
        /// True only on the button that became the held number, so only it reacts to HoldNumber
        /// changes.
        /// </summary>
        private bool _hold;

        public virtual void Initialize(int val)
        {
            _numberValue = val;
            // Eraser setup: hides the text, shows the eraser sprite from Resources, clears
            // emblems, enables theme tinting on the emblem, and hides the counter and circle.
            if (val == 0)
            {
                CellValue.SetValue(0);
                CellValue.Text.enabled = false;
                CellValue.Emblem.sprite = Resources.Load<Sprite>("Sprites/Icons/eraser");
                CellValue.Emblem.enabled = true;
                CellValue.SetEmblems(null);
                CellValue.Emblem.GetComponent<ImageThemeAwareBehaviour>().enabled = true;
                CounterText.gameObject.SetActive(false);
                NumberCircle.SetActive(false);
            }
            else
                CellValue.SetValue(val);
        }
        
        protected override void Awake()
        {
            base.Awake();
            _button = GetComponent<Button>();
            // Captured before any theme highlight is applied, so ClearHoldHighlight can restore
            // the original normal and pressed colours.
            _buttonOriginalColors = _button.colors;

            // Each settings change looks up the emblem set by set.Emblem. Non-eraser buttons
            // receive it, and the emblem's theme tint is turned off for the Colorblocks type. The
            // value is then re-applied through Initialize.
            Binder.Bind<PlayerSettings>(GetService<PlayerController>().PlayerData.Settings, (set) =>
            {
                _currEmblems = SudokuEmblems.Instance[set.Emblem];
                if (CellValue != null && _numberValue != 0)
                {
                    CellValue.SetEmblems(_currEmblems);
                    var image = CellValue.Emblem.GetComponent<ImageThemeAwareBehaviour>();
                    if (image)
                        image.enabled = _currEmblems.Type != SudokuEmblemsType.Colorblocks;
                }
                if (_numberValue != -1)
                    Initialize(_numberValue); 

            }, true);

            // When HoldNumber moves to another value, a button that was held drops its highlight.
            Binder.Bind<GameViewModel>(DataContext, "HoldNumber", _ =>
            {
                if (!_hold)
                    return;
                if (DataContext.HoldNumber == _numberValue) return;
                ClearHoldHighlight();
            }, false);
        }

        protected override void Start()
        {
            base.Start();
            ScreenChanged();
            ThemeChanged();

        }

        public virtual void Clicked()
        {
            // Tapping a different number while another is held releases that hold and clears the
            // selected cell first.
            if(DataContext.HoldNumber != -1 && DataContext.HoldNumber != _numberValue)
            {
                DataContext.HoldNumber = -1;
                GameViewController.ClearSelectedCell();
            }

            if (DataContext.SelectedCell != null)
            {
                DataContext.SetNumber(_numberValue, -1, -1, true, false, true);
            }
            else
            {
                // With no selected cell, the start time is set 2*HoldTime in the past so PointerUp
                // treats the tap as a hold. Example: HoldTime 2 and now 10 give a start of 6, and
                // 6 + 2 < 10 holds.
                _pointerDownStartTime = Time.time - HoldTime*2;
            }
        }

        protected override void ScreenChanged()
        {
            base.ScreenChanged();
            var rect = GetComponent<RectTransform>();
            float margin = rect.sizeDelta.x * TextMarginPercentage;

            // The margin is computed before this check, but without a CellValue there is no text
            // rect to inset.
            if (CellValue == null)
                return;


            var textRect = CellValue.Text.GetComponent<RectTransform>();
            textRect.offsetMax = new Vector2(-margin, -margin);
            textRect.offsetMin = new Vector2(margin, margin);
        }

        protected override void ThemeChanged(Theme obj)
        {
            base.ThemeChanged(obj);
            // The button's highlight uses the theme accent at HighlightOpacity; the text colour
            // then follows the current interactable state.
            ThemeHelpers.ApplyHighlightColorToButton(_button, ThemeService.CurrentTheme.Accent.WithAlpha(HighlightOpacity));
            ApplyTextColor(_button.interactable);
        }

        public void SetButtonState(bool isActive)
        {
            CounterText.gameObject.SetActive(isActive && _canShowNumbersLeft);
            // Without disable-on-complete, the button stays interactable and unstruck whatever
            // isActive is; only the counter visibility follows it.
            if(!_canDisableButtonOnComplete)
            {
                _button.interactable = true;
                StrikeThrough.enabled = false;
                ApplyTextColor(true);
                return;
            }
            _button.interactable = isActive;
            StrikeThrough.enabled = !isActive;

            ApplyTextColor(isActive);
            // Disabling the currently held number's button also releases the hold.
            if(!isActive && DataContext.HoldNumber == _numberValue)
            {
                DataContext.HoldNumber = -1;
            }
        }

        protected virtual void ApplyTextColor(bool isActive)
        {
            // Colour changes are queued through UnityThreadContext rather than applied
            // immediately. Active uses the theme text colour and restores emblems, except on the
            // eraser. Inactive gives text, strike-through and emblem the secondary text colour
            // with WithAlphaPercentage(0.5f).
            UnityThreadContext.Instance.QueueOnMainThread(() =>
            {
                if (isActive)
                {
                    var txt = CellValue.Text;
                    Color c;
                    StrikeThrough.color = c = ThemeService.CurrentTheme.TextColor;
                    txt.color = c;
                    if(_numberValue != 0)
                     CellValue.SetEmblems(_currEmblems);
                }
                else
                {
                    var emblem = CellValue.Emblem;
                    Color c;
                    CellValue.Text.color = c = ThemeService.CurrentTheme.TextSecundaryColor.WithAlphaPercentage(0.5f);
                    StrikeThrough.color = c;

                    emblem.color = c;
                }
            });
        }

        public void SetRemainingCounter(int counter)
        {
            _lastCount = counter;
            CounterText.text = counter.ToString();
            // A count of zero or less marks the button inactive.
            SetButtonState(counter > 0);
        }

        public void ConfigureSettings(bool disableButtonOnComplete, bool showNumberCounter)
        {
            _canShowNumbersLeft = showNumberCounter;
            _canDisableButtonOnComplete = disableButtonOnComplete;
            // Re-applying the last count makes the new settings visible without waiting for the
            // next counter update.
            SetRemainingCounter(_lastCount);
        }

        public void PointerDown()
        {
            if (!_button.interactable)
                return;

            // Each press stamps its start time and starts a coroutine carrying that stamp.
            _pointerDownStartTime = Time.time;
            StartCoroutine(AnimateHold(_pointerDownStartTime));
        }

        private IEnumerator AnimateHold(float pointerDownStartTime)
        {
            yield return new WaitForSeconds(HoldTime);

            // The highlight appears only if the same press is still down after HoldTime. Example:
            // pressed at 5.0 and released at 5.5 (stamp reset to -1), the coroutine at 7.0 sees -1
            // and does nothing. A newer press also changes the stamp and silences older
            // coroutines.
            if (_pointerDownStartTime > 0 && Math.Abs(_pointerDownStartTime - pointerDownStartTime) < 0.001f)
            {
                SetHoldHighlight();
            }
        }

        private void SetHoldHighlight()
        {
            var highlightColor = ThemeService.CurrentTheme.Accent.WithAlpha(HighlightOpacity);
            // The highlight colour is also passed for the other colour slots used here, so the
            // button keeps looking pressed while held.
            ThemeHelpers.ApplyHighlightColorToButton(_button, highlightColor, highlightColor, null, highlightColor);
        }

        private void ClearHoldHighlight()
        {
            var highlightColor = ThemeService.CurrentTheme.Accent.WithAlpha(HighlightOpacity);
            ThemeHelpers.ApplyHighlightColorToButton(_button, highlightColor, _buttonOriginalColors.normalColor, null,
                _buttonOriginalColors.pressedColor);
            _hold = false;
        }

        public void PointerUp()
        {
            if (!_button.interactable)
                return;

            // Releasing the button of the held number ends the hold instead of acting as a tap.
            if (DataContext.HoldNumber == _numberValue)
            {
                DataContext.HoldNumber = -1;
                ClearHoldHighlight();
                _pointerDownStartTime = -1;
                return;
            }

            // Clicked runs first, so a long press with a cell selected both enters the number and
            // may then start a hold.
            Clicked();

            // Example with HoldTime 2: down at 3.0 and up at 5.5 gives 5.0 < 5.5, so this number
            // becomes HoldNumber; up at 4.0 stays a plain tap.
            if (_pointerDownStartTime +HoldTime < Time.time)
            {
                DataContext.HoldNumber = _numberValue;
                _hold = true;
                SetHoldHighlight();
            }

            // The reset stops any coroutine still pending for this press from adding the highlight
            // later.
            _pointerDownStartTime = -1;
        }

        public override void OnMenuLoaded()
        {
            base.OnMenuLoaded();
        }

        public override void OnMenuBack()
        {
            base.OnMenuBack();
        }

        private void Update()
        {
        }
    }
}
