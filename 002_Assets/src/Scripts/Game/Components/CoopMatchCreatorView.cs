/*
 * Runs the host side of a co-op match. It asks the MultiplayerViewModel for a match code, shows
 * it, and waits for a player. When someone joins, it sends either the game already in progress or
 * a freshly generated one and opens the game page. In switch-device mode it instead hands the
 * current game over and cancels. Errors and back presses return to the pause menu when a game was
 * in progress, otherwise to level selection. _onView keeps error handling to one response.
 */
using Assets.BrareNia.Resources;
using Assets.BrareNia.Threading;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Pages;
using Assets.Scripts.Services;
using Assets.Scripts.Slam.Data;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views;
using Assets.Sudoku.Sudoku.Solver.Data;
using DG.Tweening;
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.BrareNia.Ioc;

namespace Assets.Scripts.Game.Components
{
    using Slam = Assets.Scripts.Slam.Log;

    public class CoopMatchCreatorView : BaseGameView<MultiplayerViewModel>
    {
        public Text MatchCode;
        public Text LoadingText;
        public GameObject CodeInfo;
        public Text CopiedToClipboard;
        public LevelSelectionPage LevelSelectionPage;

        /// <summary>
        /// Returned by WaitForPlayer and cancelled on menu back.
        /// </summary>
        private CancellationTokenSlim _token;
        /// <summary>
        /// Non-null only when hosting started from a game in progress through CreateCoopWithGame.
        /// </summary>
        private SudokuGame _currGame;
        /// <summary>
        /// True while a match creation started from this view is pending; GenericError does nothing
        /// when it is false.
        /// </summary>
        private bool _onView;
        /// <summary>
        /// Counts CreateCoopWithGame calls not yet matched by a pause-page return; it decides when
        /// the level selection page is hidden.
        /// </summary>
        private int _apperanceCount;
        private bool _switchDevice;

        protected override void Start()
        {
            base.Start();

            // Not invoked at bind time, so the code text updates only when MatchCode changes.
            Binder.Bind<MultiplayerViewModel>(DataContext, "MatchCode", _ =>
            {
                MatchCode.text = DataContext.MatchCode;
            }, false);
        }

        public void LaunchCoopGame(Grading lvl)
        {
            _onView = true;
            DataContext.LevelSelected = lvl;
            LoadingText.text = ResourceManager.GetString("CreatingRoom");
            DataContext.RequestMatchCode(CodeCreated, GenericError, lvl);
        }

        

        public void Reset()
        {
            CodeInfo.SetActive(false);
        }

        /// <summary>
        /// Called once the room exists. The join callback sends the game with hints set to zero and
        /// logs GoCoop for a resumed game or CreatedCoop for a new one. In switch-device mode it
        /// returns before _currGame is cleared, so SendMatchToOtherDevice can still read it.
        /// </summary>
        void CodeCreated()
        {
            LoadingText.text = ResourceManager.GetString("WaitingForPlayer");
            CodeInfo.SetActive(true);
            _token = DataContext.WaitForPlayer(() =>
            {
                var copied = _currGame ?? DataContext.GenerateAndSendSudoku();
                if (_switchDevice)
                {
                    StartCoroutine(SendMatchToOtherDevice());
                    return;
                }
                copied.Hints = 0;
                GetService<GameViewModel>().InitRemoteGame(copied, true, DataContext.IsPublic);
                GetService<PageNavigationService>().ShowGamePage();
                LevelSelectionPage.Disappear();

                if (_currGame != null)
                {
                    Slam.Instance.RemoteGameStart(SudokuRemoteGameType.GoCoop, copied.Puzzle.Difficulty);
                }
                else
                {
                    Slam.Instance.RemoteGameStart(SudokuRemoteGameType.CreatedCoop, copied.Puzzle.Difficulty);
                }
                _currGame = null;
                _onView = false;
            }, GenericError);
        }

        /// <summary>
        /// ContinueOffline is true only around SendGame, so the receiving side treats this game as
        /// one to continue locally. After one second the match is cancelled, and GenericError
        /// returns to the pause menu because _currGame is still set.
        /// </summary>
        IEnumerator SendMatchToOtherDevice()
        {
            Slam.Instance.RemoteGameStart(SudokuRemoteGameType.SwitchDevice, _currGame.Puzzle.Difficulty);
            _currGame.ContinueOffline = true;
            DataContext.SendGame(_currGame);
            _currGame.ContinueOffline = false;
            yield return new WaitForSeconds(1);
            DataContext.CancelMatch();
            GenericError();
        }

        void GenericError()
        {
            if (!_onView)
                return;
            if (_currGame != null)
                GoBackToPauseMenu();
            else
                LevelSelectionPage.BackPressed();
            _onView = false;
        }

        public void Share()
        {
            Debug.Log("Share");
            ShareService.ShareCoopMatch(DataContext.MatchCode);
            CopiedToClipboard.gameObject.SetActive(true);
            CopiedToClipboard.DOFade(1, 0);
            CopiedToClipboard.DOFade(0, 3);
        }

        /// <summary>
        /// Cancels the wait and the match. It goes to the pause menu only when a game was in
        /// progress and then clears _onView so later errors are ignored.
        /// </summary>
        public override void OnMenuBack()
        {
            base.OnMenuBack();
            if (_token != null)
                _token.Cancel();
            DataContext.CancelMatch();
            if(_currGame != null)
            {
                GoBackToPauseMenu();
            }
            _onView = false;
        }

        public void GoBackToPauseMenu()
        {
            /// If there is a current Game save, this is here because when the game pauses, the game view is positioned behind.
            /// To prevent flickering, theres this, because its too damn difícult (or i lack of knoledge) to do it the other way
            /// I have to come back to the pause page to come back with the message and code of the LevelSelectionPage
            _currGame = null;
            _switchDevice = false;

            StartCoroutine(PauseNavigation());
        }

        IEnumerator PauseNavigation()
        {
            var navService = GetService<PageNavigationService>();
            yield return navService.ShowPausePage();
            // The count is decremented and clamped at zero. From 1 it reaches 0 and the level
            // selection page is hidden; from 2 it drops to 1 and the page stays.
            if ((_apperanceCount = Math.Max(--_apperanceCount, 0)) == 0)
            {
                (navService.GetPage<LevelSelectionPage>()).Hide();
            }
            (navService.GetPage<GamePage>()).SetBehindCurrentView();
        }

        /// <summary>
        /// The mode and game must be stored before LaunchCoopGame, because the callbacks read them.
        /// </summary>
        public IEnumerator CreateCoopWithGame(SudokuGame currGame, bool switchDevice)
        {
            _switchDevice = switchDevice;
            _apperanceCount++;
            _currGame = currGame;
            LaunchCoopGame(currGame.Puzzle.Difficulty);
            YieldInstruction task = GetService<PageNavigationService>().ShowLevelSelection();
            LevelSelectionPage.ShowCoopCreate(true);
            yield return task;
        }
    }
}
