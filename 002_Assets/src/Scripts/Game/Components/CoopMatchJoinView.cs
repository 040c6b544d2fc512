/*
 * Collects a numeric match code and joins a co-op match with it. Digits come from on-screen
 * buttons, from the keyboard in Update, or from a whole string passed to JoinMatch. Join hands the
 * code to MultiplayerViewModel. Its callback either continues the received game locally or starts
 * it as a remote game, opens the game page and logs how the match was joined. Reset clears the
 * code, hides the popups and cancels any pending join.
 */
using Assets.BrareNia.Ioc;
using Assets.BrareNia.Resources;
using Assets.BrareNia.Threading;
using Assets.Scripts.Helpers;
using Assets.Scripts.Pages;
using Assets.Scripts.Services;
using Assets.Scripts.Slam.Data;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Components
{
    using Slam = Assets.Scripts.Slam.Log;

    public class CoopMatchJoinView : BaseGameView<MultiplayerViewModel>
    {
        public GameObject NumberContainer;
        public GameObject ButtonPrefab;
        public LevelSelectionPage LevelSelectionPage;
        public Button JoinButton;
        public Button ClearButton;
        public Text HelpText;
        public Text MatchCode;
        public GameObject ErrorGo;
        public GameObject LoadingPopup;
        private CancellationTokenSlim _token;

        protected override void Start()
        {
            base.Start();
            // Creates the buttons for digits 0 to 9. Each closure captures its own copy of the
            // index, so each button adds its own digit.
            for (int i = 0; i < 10; i++)
            {
                var go = Instantiate(ButtonPrefab, NumberContainer.transform);
                var index = i;
                go.GetComponent<Button>().onClick.AddListener(() =>
                {
                    NumberPicked(index, playSound: true);
                    EventSystem.current.SetSelectedGameObject(null);
                });
                go.GetComponentInChildren<Text>().text = index.ToString();
            }
            ButtonPrefab.SetActive(false);
        }

        /// <summary>
        /// Expects a string of digits; each character goes through int.Parse and is appended
        /// without sound before joining.
        /// </summary>
        public void JoinMatch(string matchCode)
        {
            for (int i = 0; i < matchCode.Length; i++)
            {
                NumberPicked(int.Parse(matchCode[i] + string.Empty), false);
            }
            Join();
        }

        void NumberPicked(int idx, bool playSound = true)
        {
            MatchCode.text += idx;
            UpdateButtons();

            if (playSound)
                AudioService.Instance.Number();
        }

        public void DeleteLast()
        {
            if (MatchCode.text.Length == 0)
                return;

            MatchCode.text = MatchCode.text.Substring(0, MatchCode.text.Length - 1);
            UpdateButtons();
        }

        public void Prepare()
        {
            Reset();
        }

        public void Cancel()
        {
            Reset();
            // For a public match, cancelling also leaves the level selection page.
            if (DataContext.IsPublic)
                LevelSelectionPage.BackPressed();
        }

        public void Join()
        {
            if (String.IsNullOrEmpty(MatchCode.text))
                return;
            Debug.Log("JOIN");
            // A game flagged ContinueOffline comes from a switch-device handoff and goes through
            // InitGame; other games start as remote games without hosting or public mode. A
            // non-zero Time means the host had already played, so the join is logged as
            // JoinedToHelp. The loading popup stays until Reset hides it.
            _token = DataContext.Join(MatchCode.text, game =>
            {
                if (game.ContinueOffline)
                {
                    //Sobreescribo la puntuación actual
                    GetService<GameViewModel>().InitGame(game);
                }
                else
                    GetService<GameViewModel>().InitRemoteGame(game, false, false);
                GetService<PageNavigationService>().ShowGamePage();
                LevelSelectionPage.Disappear();
                IsActive = false;
                if (game.ContinueOffline)
                    Slam.Instance.RemoteGameStart(SudokuRemoteGameType.SwitchDevice, game.Puzzle.Difficulty);
                else if (game.Time != 0)
                {
                    Slam.Instance.RemoteGameStart(SudokuRemoteGameType.JoinedToHelp, game.Puzzle.Difficulty);
                }
                else
                {
                    Slam.Instance.RemoteGameStart(SudokuRemoteGameType.Joined, game.Puzzle.Difficulty);
                }
            }, DisplayError);
            LoadingPopup.SetActive(true);
        }

        public void Clear()
        {
            Reset();
        }

        void UpdateButtons()
        {
            // Join and Clear are enabled only while a code is typed, and the help text shows only
            // while it is empty.
            ClearButton.interactable = JoinButton.interactable = MatchCode.text.Length > 0;
            HelpText.gameObject.SetActive(!ClearButton.interactable);
            ErrorGo.SetActive(false);
        }

        void Reset()
        {
            MatchCode.text = string.Empty;
            UpdateButtons();
            LoadingPopup.SetActive(false);
            ErrorGo.SetActive(false);
            // Cancelling the stored token stops a pending join, so its callback and loading state
            // do not outlive a reset.
            if (_token != null)
                _token.Cancel();
            _token = null;
        }

        /// <summary>
        /// Cancel runs Reset, which hides the error, so the error object has to be shown after it.
        /// </summary>
        void DisplayError()
        {
            Cancel();
            ErrorGo.SetActive(true);
        }

        private void Update()
        {
            bool isLoading = LoadingPopup.activeSelf;
            // Focus is cleared every frame so Submit and typed keys are not also taken by a
            // focused button. Input is ignored while inactive or while a join is loading.
            EventSystem.current.SetSelectedGameObject(null);
            if (!IsActive || isLoading)
                return;

            char key;
            if (InputHelper.TryGetCharFromKeyboard(out key) && key >= '0' && key <= '9')
            {
                // The character code minus '0' gives the digit; for example, '7' gives 7.
                NumberPicked(key - '0', playSound: false);
                AudioService.Instance.Number();
            }
            else if (Input.GetButtonUp("Submit"))
            {
                Join();
                AudioService.Instance.Click();
            }
            else if (Input.GetKeyUp(KeyCode.Backspace))
            {
                DeleteLast();
                AudioService.Instance.Pencil();
            }
        }
    }
}
