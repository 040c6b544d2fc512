/*
 * Results screen for a finished game. Start hides the page and subscribes to the view model's
 * GameEnd event, whose handler starts a coroutine that keeps calling Appear. OnAppearing fills in
 * the time, plays, annotations, hints and difficulty from the current game. From here the player
 * can share the result or return to level selection, and that return may first show an ad.
 * OnDestroy removes the event subscription made in Start.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Pages
{
    public class GameEndPage : PageBase<GameViewModel>
    {
        public Text Time;
        public Text Plays;
        public Text Hints;
        public Text Annotations;
        public Text Difficulty;
        public Text CopiedToclipboard;
        public Canvas Canvas;
        public Button Button;
        public RectTransform Stats;
        public GameObject LogoForScreenshots;
        PageNavigationService _navService;
        MetricsController _metricsController;
        bool _share;

        protected override void Awake()
        {
            base.Awake();
            ThemeChanged();
        }

        protected override void Start()
        {
            base.Start();
            Hide();
            DataContext.GameEnd += GameEndPage_GameEnd;
            _navService = GetService<PageNavigationService>();
            _metricsController = GetService<MetricsController>();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The time string includes milliseconds.
            Time.text = BoardHelper.TimeToPrettyStringWithMilis(DataContext.CurrentGame.Time);
            Plays.text = DataContext.CurrentGame.Metrics.Plays.ToString();
            Annotations.text = DataContext.CurrentGame.Metrics.Annotations.ToString();
            Hints.text = DataContext.CurrentGame.Metrics.Hints.ToString();
            Difficulty.text = StringResources.GetLocalisedString(DataContext.CurrentGame.Puzzle.Difficulty);
            // An asterisk marks games in which helps were used or the game was paused.
            if (DataContext.UseSomeHelpsOrPaused)
            {
                Difficulty.text += " *";
            }
        }

        void GameEndPage_GameEnd(object sender, EventArgs e)
        {
            StartCoroutine(ForceAppear());
        }

        IEnumerator ForceAppear()
        {
            // Time is set to "." before each Appear, and OnAppearing overwrites it with the game
            // time. The loop therefore retries every two seconds until that text has been
            // replaced.
            do
            {
                Time.text = ".";
                Appear(true);
                yield return new WaitForSeconds(2);
            } while (Time.text == ".");
        }

        public void LaunchLevelSelection()
        {
            try
            {
                // Only players without SuperZenkaiAcquired get an ad. The request, display and
                // report are wrapped so that any exception is ignored, and the navigation below
                // starts in every case.
                if (this.GetService<PlayerController>().PlayerData.SuperZenkaiAcquired == false)
                {
                    var adService = this.GetService<Ads.IAdService>();
                    adService.RequestAd();
                    adService.ShowSkippabledAd(() => { });
                    GetService<AnalyticsService>().ReportAdView(true);
                }
            }
            catch (Exception)
            {
            }
            StartCoroutine(NavigateToLevelSelection());
        }

        public void LaunchShare()
        {
            CopiedToclipboard.gameObject.SetActive(true);
            // Alpha jumps to 1 at once and then fades to 0 over three seconds.
            CopiedToclipboard.DOFade(1, 0);
            CopiedToclipboard.DOFade(0, 3);
            var game = DataContext.CurrentGame;
            // Daily challenges and seeded games are shared in different formats, and both are
            // logged afterwards.
            if (game.IsDailyChallenge)
            {
                ShareService.ShareDaily(game);
            }
            else
            {
                ShareService.ShareSeedFormat(game);
            }
            Slam.Log.Instance.Share(game);
        }

        void LateUpdate()
        {
            // One-shot flag: the share work runs in a late update only while _share is set, and
            // the flag is cleared before the work starts.
            if (!_share)
                return;

            _share = false;
            var tex = TakeScreenshot(Stats);
            var game = DataContext.CurrentGame;
            Slam.Log.Instance.Share(game);
            if (game.IsDailyChallenge)
            {
                ShareService.ShareDaily(game, tex);
            }
            else
            {
                ShareService.ShareSeedFormat(game, tex);
            }
            // The logo is deactivated once the screenshot has been taken.
            LogoForScreenshots.SetActive(false);
        }

        /// <summary>
        /// Captures a full-width strip from the top edge of LogoForScreenshots down to the bottom
        /// edge of t. GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so
        /// index 1 is a top corner and index 0 a bottom corner.
        /// </summary>
        private Texture2D TakeScreenshot(RectTransform t)
        {
            var cam = Camera.main;

            var width = (int)t.rect.width;
            var height = t.rect.height;
            var x = 0;
            Vector3[] corners = new Vector3[4];
            t.GetWorldCorners(corners);
            Vector3 v3T = corners[1];
            Vector3 v3B = corners[0];
            Vector3 screenPosT = cam.WorldToScreenPoint(v3T);
            Vector3 screenPosB = cam.WorldToScreenPoint(v3B);
            var batRect = LogoForScreenshots.GetComponent<RectTransform>();
            batRect.GetWorldCorners(corners);
            Vector3 screenPosBat = cam.WorldToScreenPoint(corners[1]);
            var y = Screen.height - screenPosBat.y;
            // On a 1920-high screen, with the logo top at screen y 1500 and the stats bottom at
            // 300, height is 1200 and y is 420.
            height = (int)(screenPosBat.y - screenPosB.y);
            width = Screen.width;

            // The main camera renders once into a screen-sized render texture and the pixels are
            // read from it. The camera target and the active texture are then cleared and the
            // render texture destroyed.
            RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
            cam.targetTexture = rt;
            Texture2D screenShot = new Texture2D(width, (int)height, TextureFormat.RGB24, false);
            cam.Render();
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(x, y, width, height), 0, 0);
            cam.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            return screenShot;
        }

        public IEnumerator NavigateToLevelSelection()
        {
            // Hide runs only after the level selection navigation has finished.
            yield return _navService.ShowLevelSelection();
            Hide();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Removes the handler added in Start.
            DataContext.GameEnd -= GameEndPage_GameEnd;
        }
    }
}
