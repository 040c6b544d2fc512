/*
 * Main menu page. Start collects services, builds a MenuOptionTree of the menu panels, creates one
 * button per Grading value and hooks up deep links. The menu handlers then move between panels
 * through the tree, and OnDisappeared resets it to the root. The same difficulty list serves both
 * solo and coop play: StartGame checks the tree's current node to choose between starting a local
 * game and creating a coop match. Coop joining leads to the lobby or to code entry, depending on
 * the public or private choice stored in MultiplayerViewModel.
 */
using Assets.BrareNia.Behaviours;
using Assets.BrareNia.Helpers;
using Assets.BrareNia.Resources;
using Assets.Scripts.Components;
using Assets.Scripts.Controllers;
using Assets.Scripts.Game.Components;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Services.GameServices;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views;
using Assets.Sudoku.Sudoku.Solver.Data;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Pages
{
    public class LevelSelectionPage : PageBase<GameViewModel>
    {
        public GameObject ButtonPrefab;
        public GameObject LevelsContainer;
        public GameObject ResumeGameObject;
        public GameObject DailyChallengeGameObject;

        public GameObject MenuContainer;
        public GameObject LevelSelectionContainer;
        public GameObject OnlineOptions;
        public GameObject CoopOptions;
        public GameObject CoopJoinOptions;
        public GameObject CoopCreateOptions;
        public GameObject ContinueCoopButton;
        public GameObject Lobby;
        public GameObject PublicPrivateSelection;

        public GameObject QuitButton;
        public GameObject BackButton;

        public CoopMatchCreatorView CoopCreatorView;
        public CoopMatchJoinView CoopJoinView;

        public GameObject LeaderboardButton;
        public GameObject SuperZenkaiButton;

        PageNavigationService _navigationService;
        MenuOptionTree _menus;
        MultiplayerController _multiplayerService;
        PlayerController _playerController;
        SettingsViewModel _settingsViewModel;
        IGameServices _gameServices;


        protected override void Start()
        {
            base.Start();
            _navigationService = GetService<PageNavigationService>();
            _multiplayerService = GetService<MultiplayerController>();
            _playerController = GetService<PlayerController>();
            _settingsViewModel = GetService<SettingsViewModel>();
            _gameServices = GetService<IGameServices>();
            ConfigureMenus();
            // The bound callback shows the super zenkai button only while SuperZenkaiAcquired is
            // false.
            Binder.Bind(_playerController.PlayerData, nameof(PlayerData.SuperZenkaiAcquired),
                data => SuperZenkaiButton.SetActive(!data.SuperZenkaiAcquired));

            // Creates one button per Grading enum name, in declaration order. Each click starts
            // that grading, and locked gradings get a locked overlay on their button.
            var solveLevels = Enum.GetNames(typeof(Grading));
            foreach (var s in solveLevels)
            {
                var localGrading = s.GetValue<Grading>();
                var obj = Instantiate(ButtonPrefab, LevelsContainer.transform);
                obj.GetComponentInChildren<StringResourceSetter>().ResourceId = StringResources.GetLocalisedId(s.GetValue<Grading>());
                var button = obj.GetComponent<Button>();
                button.onClick.AddListener(() => StartGame(localGrading));
                obj.SetActive(true);
                obj.AddLockedPrefab((LockedFeatures.IsOnLockFeature(localGrading)), button);
            }
            // The prefab is only a template, so it is hidden once the copies exist.
            ButtonPrefab.SetActive(false);

            // Called directly so that the resume, daily challenge, coop and leaderboard buttons
            // are set on the first display.
            OnAppearing();
            ScreenChanged();
            var linking = GetService<IDeepLinkingService>();
            linking.OnDeepLinking += LevelSelectionPage_OnDeepLinking;
            // A link that arrived before this page started is kept in LastData. It is handled here
            // once and then cleared, so it is not replayed.
            if (linking.LastData != null)
            {
                LevelSelectionPage_OnDeepLinking(linking.LastData);
                linking.LastData = null;
            }
        }

        void LevelSelectionPage_OnDeepLinking(DeepLinkingData obj)
        {
            try
            {
                var ld = obj;
                if (ld == null)
                    return;
                // A coop match code takes precedence over a seed when both are present.
                if (!string.IsNullOrEmpty(ld.CoopMatchCode))
                {
                    JoinGame(ld.CoopMatchCode);
                }
                else if (!string.IsNullOrEmpty(ld.Seed))
                {
                    StartCoroutine(LaunchGame(ld));
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public void JoinGame(string matchCode)
        {
            {
                // Passing true skips the public/private check, so the code-entry view always
                // opens.
                CoopJoinPressedInternal(true);
                CoopJoinOptions.GetComponent<CoopMatchJoinView>().JoinMatch(matchCode);
            }
        }

        IEnumerator LaunchGame(DeepLinkingData data)
        {
            bool goAway = false;
            yield return new WaitForSeconds(0.1f);
            try
            {
                if (data.IsDailyChallenge)
                {
                    goAway = DataContext.StartDailyChallenge(data.Seed);
                }
                else
                {
                    goAway = DataContext.StartGame(data.Grading, data.Seed);
                }

                // The page leaves only when the start call reports success.
                if (goAway)
                {
                    Disappear();
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        void ConfigureMenus()
        {
            // Tree shape: the root MenuContainer has LevelSelectionContainer and OnlineOptions as
            // children. OnlineOptions leads to PublicPrivateSelection and then to CoopOptions,
            // whose children are Lobby, CoopJoinOptions and a second LevelSelectionContainer node
            // that leads to CoopCreateOptions.
            _menus = new MenuOptionTree(BackButton, new MenuOptionTree.MenuOption
            {
                Option = MenuContainer
            });

            _menus.AddOption(LevelSelectionContainer, _menus.FirstOption);
            var onlineOption = _menus.AddOption(OnlineOptions, _menus.FirstOption);
            var publicVisibility = _menus.AddOption(PublicPrivateSelection, onlineOption);
            var coopOption = _menus.AddOption(CoopOptions, publicVisibility);
            _menus.AddOption(Lobby, coopOption);
            _menus.AddOption(CoopJoinOptions, coopOption);

            // This is the same GameObject as the solo level list. Show must be given CoopOptions
            // as the parent to reach this node, because a lookup without a parent returns the
            // earlier solo node.
            var levelSelectionCoop = _menus.AddOption(LevelSelectionContainer, coopOption);
            _menus.AddOption(CoopCreateOptions, levelSelectionCoop);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetupDailyChallenge();
            // Resume is offered only when a cached game exists.
            ResumeGameObject.SetActive(GetService<SudokuController>().CachedSudoku != null);

            // The continue button is updated whenever the validity check reports back through the
            // callback.
            _multiplayerService.CheckIfLastMatchIsValid((res) =>
            {
                ContinueCoopButton.SetActive(res);
            });
            LeaderboardButton.SetActive(_gameServices.IsAvailable);
        }

        void SetupDailyChallenge()
        {
            var but = DailyChallengeGameObject.GetComponent<Button>();
            // The button is disabled once the player has played the challenge. In that case the
            // stat display receives the player data, and null otherwise.
            but.interactable = !DataContext.PlayerAlreadyPlayChallenge();
            DailyChallengeGameObject.GetComponentInChildren<DailyChallengeStatDisplay>(true)
                .Configure(but.interactable ? null : _playerController.PlayerData);
        }

        protected override void OnDisappeared()
        {
            base.OnDisappeared();
            // Returns the menus to the root, so the next visit starts there.
            _menus.Reset();
            ContinueCoopButton.gameObject.SetActive(false);
        }

        public void ResumeGame()
        {
            DataContext.PlaySavedGame();
            Disappear();
        }

        public void PrivateRoomSelected()
        {
            RoomVisibilitySelection(false);
        }

        public void PublicRoomSelected()
        {
            RoomVisibilitySelection(true);
        }

        void RoomVisibilitySelection(bool ispublic)
        {
            // Stored for CoopJoinPressedInternal, which sends public players to the lobby and
            // private ones to code entry.
            GetService<MultiplayerViewModel>().IsPublic = ispublic;
            _menus.Show(CoopOptions);
        }

        public void ContinueCoop()
        {
            // Goes through the same public/private routing as a manual join, then joins the last
            // stored match key.
            CoopJoinPressed();
            var join = CoopJoinOptions.GetComponent<CoopMatchJoinView>();
            join.JoinMatch(_playerController.PlayerData.LastMatchKey);
            ContinueCoopButton.SetActive(false);
        }

        public void StartGame(Grading lvl)
        {
            // At the root Parent is null, so the root itself is checked. The solo level list
            // node's parent is MenuContainer, which starts a local game. The coop level list's
            // parent is CoopOptions, so the grading goes to the coop creator instead.
            if ((_menus.CurrentState.Parent ?? _menus.CurrentState).Option == MenuContainer)
            {
                if (DataContext.StartGame(lvl))
                {
                    Disappear();
                }
            }
            else
            {
                ShowCoopCreate();
                CoopCreatorView.LaunchCoopGame(lvl);
            }
        }

        public void ShowCoopCreate(bool immediate = false)
        {
            // With immediate set, the transition skips the animation.
            _menus.Show(CoopCreateOptions, null, immediate);
        }

        public void OpenSuperZenkaiInfo()
        {
            var analiticsService = GetService<AnalyticsService>();
            analiticsService.ReportBuyView();
            // Buying is attempted only when the popup callback reports success.
            GetService<IPopupService>().Show(ResourceManager.GetString("SuperZenkaiDescription"), ResourceManager.GetString("LockedSSZAction"), (success) =>
            {
                if (success)
                {
                    GetService<Purchaser>().BuyFullVersion();
                    analiticsService.ReportBuyAdView(false);
                }
            });
        }

        public void Rate()
        {
            RateService.LaunchRate();
            // Marks the rate button as clicked and reports the opening count held by the metrics
            // controller.
            _playerController.PlayerData.RateClicked = true;
            GetService<AnalyticsService>().ReportRate(GetService<MetricsController>().Metrics.Openings);
        }

        public void Quit()
        {
            Application.Quit();
        }

        protected override void OnBackPressed()
        {
            base.OnBackPressed();
            BackPressed();
        }

        public void DailyChallenge()
        {
            // The button is disabled only when the challenge actually started.
            if (DataContext.StartDailyChallenge())
            {
                Disappear();
                var but = DailyChallengeGameObject.GetComponent<Button>();
                but.interactable = false;
            }
        }

        public void OpenSettings()
        {
            _navigationService.Navigate<SettingsPage>();
        }

        public void OpenAbout()
        {
            _navigationService.Navigate<AboutPage>();
        }

        public void OpenAchievements()
        {
            // ShowAchievementsUi is called only when services are available. The in-app page is
            // the fallback when they are not, or when that call returns false.
            if (!_gameServices.IsAvailable || !_gameServices.ShowAchievementsUi())
            {
                _navigationService.Navigate<AchievementsPage>();
            }
        }

        public void OpenLeaderboards()
        {
            // Without game services this does nothing.
            if (_gameServices.IsAvailable)
            {
                _navigationService.Navigate<LeaderboardPage>();
            }
        }

        public void OpenStats()
        {
            _navigationService.Navigate<StatisticsPage>();
        }

        public void BackPressed()
        {
            // At the root, Back returns false and the application quits.
            if (_menus.Back())
            {
                return;
            }
            Application.Quit();
        }

        public void OpenEmail()
        {
            Debug.Log("Open");
            // Opens the default mail client through a mailto URL.
            Application.OpenURL("mailto:contact@fenririo.com");
        }

        protected override void ScreenChanged()
        {
            base.ScreenChanged();
            // Keeps every panel except the current one hidden after a screen change.
            _menus.ScreenChanged();
        }

        public void NewPressed()
        {
            _menus.Show(LevelSelectionContainer);
        }

        public void OnlinePressed()
        {
            _menus.Show(OnlineOptions);
        }

        public void CoopPressed()
        {
            _menus.Show(PublicPrivateSelection);
        }

        public void CoopCreatePressed()
        {
            // Passes CoopOptions as the parent to reach the coop copy of the level list.
            _menus.Show(LevelSelectionContainer, CoopOptions);
        }

        public void CoopJoinPressed()
        {
            CoopJoinPressedInternal();
        }

        void CoopJoinPressedInternal(bool ignoreVisibility = false)
        {
            // Public rooms go to the lobby. Private rooms, or calls with ignoreVisibility, prepare
            // the join view and show code entry.
            if (!ignoreVisibility && GetService<MultiplayerViewModel>().IsPublic)
            {
                _menus.Show(Lobby);
            }
            else
            {
                CoopJoinView.Prepare();
                _menus.Show(CoopJoinOptions);
            }
        }
    }
}
