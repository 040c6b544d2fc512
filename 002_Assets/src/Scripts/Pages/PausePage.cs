/*
 * Runs the in-game pause popup, built on GameViewModel. Each time it opens, it fills in difficulty
 * and time and shows or hides controls depending on whether the game is remote. It also decides
 * whether the last-valid-board action is used directly or first unlocked through an ad. Its
 * buttons resume, restart, save or quit, switch to coop or another device, or take a remote game
 * offline. Quitting can show an ad, then slides this popup away while the level selection page
 * slides in.
 */
using System;
using System.Collections;
using Assets.Scripts.Ads;
using Assets.Scripts.Controllers;
using Assets.Scripts.Game.Components;
using Assets.Scripts.Helpers;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Pages
{
    public class PausePage : PopupPage<GameViewModel>
    {
        public Text Grading;
        public Text Time;

        public GameObject[] InactiveOnOfflineGame;
        public GameObject[] InactiveButtonsOnRemoteGame;
        public CoopMatchCreatorView CoopCreatorView;
        public GameObject LastValidBoardAdGo;
        public Button LastValidState;

        private IAdService _adService;

        /// <summary>
        /// Guards both coop coroutines so repeated taps cannot start a second switch before the
        /// first completes.
        /// </summary>
        private bool _switchingToCoop = false;

        protected override void Start()
        {
            base.Start();

            _adService = GetService<IAdService>();

            // The popup starts hidden. ScreenChanged then runs the hidden-page repositioning for
            // the current screen size.
            Hide();
            ScreenChanged();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Grading.text = StringResources.GetLocalisedString(DataContext.CurrentGame.Puzzle.Difficulty);
            Time.text = BoardHelper.TimeToPrettyString(DataContext.CurrentGame.Time);

            if (InactiveButtonsOnRemoteGame != null)
            {
                for (var i = 0; i < InactiveButtonsOnRemoteGame.Length; i++)
                {
                    // These buttons are active only for local games; InactiveOnOfflineGame below
                    // uses the opposite condition.
                    InactiveButtonsOnRemoteGame[i].SetActive(DataContext.RemoteGame == null);
                }
            }

            if (InactiveOnOfflineGame != null)
            {
                for (var i = 0; i < InactiveOnOfflineGame.Length; i++)
                {
                    InactiveOnOfflineGame[i].SetActive(DataContext.RemoteGame != null);
                }
            }
            
            // Example: with Hints = 0 and CanUnlockMoreHints true, the button stays clickable and
            // the ad marker is shown, so a press goes to the ad path. With Hints = 2 the marker is
            // hidden and the reset happens directly.
            LastValidState.interactable = DataContext.CurrentGame.Hints > 0 || DataContext.CanUnlockMoreHints;
            LastValidBoardAdGo.SetActive(DataContext.CurrentGame.Hints <= 0 && DataContext.CanUnlockMoreHints);
        }

        public void ResumeGame()
        {
            DataContext.TooglePauseState();
        }

        public void Restart()
        {
            DataContext.TooglePauseState();
            DataContext.RestartGame();
        }

        public void ResetToLastValidState()
        {
            // The ad marker's active state doubles as the flag for which path to take; after a
            // completed ad it is switched off, so the next press takes the direct path.
            if (LastValidBoardAdGo.activeSelf)
            {
                AdHelpers.ShowPopupOrAd(GetService<PlayerController>().PlayerData, GetService<IPopupService>(),
                    GetService<IAdService>(), GetService<AnalyticsService>(), () =>
                    {
                         DataContext.UpdateHintAfterAd();
                         LastValidBoardAdGo.SetActive(false);
                    }, true);
            }
            else
            {
                DataContext.ProcessToLastValidBoard();
                // Resuming toggles the pause state so play continues on the reset board.
                ResumeGame();
            }
        }

        public void SaveNQuit()
        {
            DataContext.SaveGame();
            StartCoroutine(DoQuit());
        }

        public void Quit()
        {
            DataContext.EndGame();
            StartCoroutine(DoQuit());
        }

        public void SwitchToCoop()
        {
            if (_switchingToCoop)
                return;

            _switchingToCoop = true;
            StartCoroutine(DoSwitchToCoop());
        }

        public void SwitchDevice()
        {
            if (_switchingToCoop)
                return;

            _switchingToCoop = true;
            StartCoroutine(DoSwitchToCoop(true));
        }

        public void ClearAnnotations()
        {
            DataContext.ClearAnnotations();
            DataContext.TooglePauseState();
        }

        public void SwitchToOffline()
        {
            StartCoroutine(StartSwitchingOffline());
        }

        private IEnumerator StartSwitchingOffline()
        {
            // The game is captured before EndGame, so it can still be cached and replayed as a
            // local saved game.
            var currentGame = DataContext.CurrentGame;
            DataContext.EndGame();

            GetService<SudokuController>().CachedSudoku = currentGame;

            yield return DataContext.PlaySavedGame();
        }

        private IEnumerator DoSwitchToCoop(bool switchDevice = false)
        {
            // Waits for the coop match to be created before hiding, then clears the guard so
            // switching can run again.
            yield return CoopCreatorView.CreateCoopWithGame(DataContext.CurrentGame, switchDevice);

            // base.Hide is the popup Hide, which keeps X at 0 and slides the page off vertically.
            base.Hide();

            _switchingToCoop = false;
        }

        protected override void OnBackPressed()
        {
            ResumeGame();
        }

        private IEnumerator DoQuit()
        {
            // The ad is shown only to players without SuperZenkaiAcquired; any exception from the
            // ad calls is caught so the quit continues.
            try
            {
                if (!GetService<PlayerController>().PlayerData.SuperZenkaiAcquired)
                {
                    _adService.RequestAd();
                
                    _adService.ShowSkippabledAd(() =>
                    {

                    });
                    GetService<AnalyticsService>().ReportAdView(true);
                }

            }
            catch (Exception)
            {
            }

            // Disappear(false) slides this popup right while the level page slides in from the
            // left.
            gameObject.Disappear(false);
            var page = GetService<PageNavigationService>().GetPage<LevelSelectionPage>();
            var appear = page.Appear(false);
            // page.Appear already made the level page last, so this popup is put back on top to
            // stay drawn over it during the slide.
            gameObject.transform.SetAsLastSibling();
            yield return appear;
            
            // After the slide, the level page is put on top and this popup is hidden vertically.
            page.transform.SetAsLastSibling();
            Hide();
        }
    }
}
