/*
 * Shows the elapsed game time and the puzzle's difficulty. Game start, end and pause events move a
 * three-value state. While running, FixedUpdate writes the elapsed time back into the current game
 * and formats it into the timer text. Elapsed time is Time.time minus the moment of the last start
 * or resume plus the game's time at that moment, so paused spans are not counted. A settings
 * binding shows or hides the timer text.
 */
using System;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Views;
using Assets.Scripts.ViewModels;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Components
{
    public class TimerContainerView : BaseGameView<GameViewModel>
    {
        public Text Timer;
        public Text LevelGrading;

        private float _startSecs;
        private float _secsCarry;

        /// <summary>
        /// States held in _currState; only GameRunning lets FixedUpdate advance the clock, apart
        /// from remote games.
        /// </summary>
        private const int GameEnd = 0;
        private const int GameRunning = 1;
        private const int GamePaused = 2;

        private int _currState;

        protected override void Start()
        {
            base.Start();
            DataContext.GameStart += DataContext_GameStart;
            DataContext.GameEnd += DataContext_GameEnd;
            DataContext.GamePauseStateChanged += DataContext_GamePauseStateChanged;

            Binder.Bind<PlayerSettings>(DataContext.Settings, "ShowTimer", setts =>
            {
                Timer.gameObject.SetActive(setts.ShowTimer);
            }, true);
        }

        private void DataContext_GamePauseStateChanged(bool paused)
        {
            if (paused)
            {
                _currState = GamePaused;
            }
            else
            {
                // On resume, the reference point restarts and the stored game time becomes the
                // carry. Example: paused at game time 65, resumed at Time.time 200; at Time.time
                // 210 the game time is 210 - 200 + 65 = 75.
                _startSecs = Time.time;
                _secsCarry = DataContext.CurrentGame.Time;
                _currState = GameRunning;
            }
        }

        private void DataContext_GameEnd(object sender, EventArgs e)
        {
            _currState = GameEnd;
        }

        private void DataContext_GameStart(object sender, EventArgs e)
        {
            _currState = GameRunning;
            _startSecs = Time.time;
            _secsCarry = DataContext.CurrentGame.Time;
            LevelGrading.text = StringResources.GetLocalisedString(DataContext.CurrentGame.Puzzle.Difficulty);
        }

        private void FixedUpdate()
        {
            // With a remote game present, the clock advances in every state, not only while
            // running.
            if (_currState != GameRunning && DataContext.RemoteGame == null)
                return;

            DataContext.CurrentGame.Time = Time.time - _startSecs + _secsCarry;
            Timer.text = BoardHelper.TimeToPrettyString(DataContext.CurrentGame.Time);
        }


        /// <summary>
        /// Removes the three handlers added in Start so the view model no longer calls into a
        /// destroyed view.
        /// </summary>
        protected override void OnDestroy()
        {
            DataContext.GameStart -= DataContext_GameStart;
            DataContext.GameEnd -= DataContext_GameEnd;
            DataContext.GamePauseStateChanged -= DataContext_GamePauseStateChanged;
            base.OnDestroy();
        }
    }
}
