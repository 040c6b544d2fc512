/*
 * Drives loading and saving of persisted data across the app's lifecycle. Awake loads every
 * controller and view model, then starts the ad service. Pausing saves state, and resuming reloads
 * player and metrics; quitting saves and then disconnects multiplayer. Multiplayer heartbeats are
 * turned off while paused and back on when resumed.
 */
using Assets.BrareNia.Views;
using Assets.Scripts.Ads;
using Assets.Scripts.Controllers;
using Assets.Scripts.ViewModels;
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
    public class DataLoaderBehaviour : IoView
    {
        private bool _quitting;
        private string _lastError;

        protected override void Awake()
        {
            base.Awake();

            // The boolean passed to player and metrics Load is false at start-up and true on
            // resume.
            this.GetService<BackgroundNotificationController>().Load();
            this.GetService<PlayerController>().Load(false);

            this.GetService<SudokuGeneratorController>().LoadPuzzles();
            this.GetService<SudokuController>().Load();
            this.GetService<MetricsController>().Load(false);
            this.GetService<MultiplayerController>().Load();

            this.GetService<AchievementController>().Load();

            this.GetService<AdContentViewModel>().Load();

            Application.logMessageReceivedThreaded += Application_logMessageReceived;

            // Ad setup is wrapped so an exception is logged instead of ending Awake.
            // InicializeAdService already requests ads, so this RequestAd is a second pass.
            try
            {
                var adService = this.GetService<IAdService>();
                adService.InicializeAdService();
                adService.RequestAd();
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }
        }

        void OnApplicationQuit()
        {
            // State is saved before the multiplayer connection is closed.
            Save();
            Debug.Log("Application ending after " + Time.time + " seconds");
            this.GetService<MultiplayerController>().Disconnect();
        }

        void Save(bool fromPause = false)
        {
            this.GetService<SudokuController>().Save();
            // Only metrics receive the pause flag; a quit calls Save with the default false.
            this.GetService<MetricsController>().Save(fromPause);
            this.GetService<SudokuGeneratorController>().SavePuzzles();
            this.GetService<PlayerController>().Save();

            this.GetService<BackgroundNotificationController>().Save();
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // A false pauseStatus means the app has resumed.
            if (!pauseStatus)
            {
                this.GetService<PlayerController>().Load(true);
                this.GetService<MetricsController>().Load(true);
                this.GetService<MultiplayerController>().CanSendHeartBeats = true;
            }
            else
            {
                this.GetService<MultiplayerController>().CanSendHeartBeats = false;
                Save(pauseStatus);
                Debug.Log("Application Paused at " + Time.time + " seconds");
            }
        }

        private void Application_logMessageReceived(string condition, string stackTrace, LogType type)
        {
        }
    }
}
