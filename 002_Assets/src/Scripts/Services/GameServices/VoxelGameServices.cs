/*
 * Wraps the native game-services plugin for sign-in, achievements and leaderboards. Login
 * authenticates the local user if needed, passes the result to the caller, and then loads the
 * server's achievement list. LoadAchievements raises AchievementCompleted for each achievement the
 * server already shows as completed, and stores the list. ReportCompletedAchievements holds a set
 * of locally completed ids until that list exists, then reports only the ones the server does not
 * show as completed. Single reports go to GameAchievementReporter when the service is unavailable
 * or no user is signed in; the leaderboard methods call the plugin without that check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Slam.Achievements;
using Assets.Sudoku.Sudoku.Solver.Data;
using VoxelBusters.NativePlugins;

namespace Assets.Scripts.Services.GameServices
{
    public class VoxelGameServices : IGameServices
    {
        public VoxelGameServices()
        {
            Leaderboards = new LeaderboardCollection();
        }

        public List<string> Leaderboards { get; private set; }

        /// <summary>
        /// Set from the plugin's authentication state in Login; both IsAvailable and
        /// DoLoadAchievements require it to be true.
        /// </summary>
        private bool _loggedIn;

        public event Action<string> AchievementCompleted;

        public bool IsServiceInstalled { get { return NPBinding.GameServices.IsAvailable(); } }

        public bool IsAvailable
        {
            get
            {
                return NPBinding.GameServices.IsAvailable() && _loggedIn;
            }
        }

        public List<IAchievement> AchievementList { get; set; }

        /// <summary>
        /// When the plugin is unavailable, this returns without calling onComplete and without
        /// loading achievements.
        /// </summary>
        public void Login(Action<bool> onComplete)
        {
            if (!NPBinding.GameServices.IsAvailable())
                return;


            // The assignment stores the current authentication state first, so an already
            // signed-in user skips Authenticate and takes the else branch.
            if (!(_loggedIn = NPBinding.GameServices.LocalUser.IsAuthenticated))
                NPBinding.GameServices.LocalUser.Authenticate((success, error) =>
                    {
                        _loggedIn = success;
                        if (onComplete != null)
                            onComplete(success);

                        // Runs after onComplete, and loads achievements only if authentication
                        // succeeded.
                        DoLoadAchievements();
                    });
            else
            {
                if (onComplete != null)
                    onComplete(true);
                DoLoadAchievements();
            }
        }

        void DoLoadAchievements()
        {
            if (_loggedIn)
                LoadAchievements();
        }

        /// <summary>
        /// If the service is not available or the user is not signed in, the achievement goes to
        /// GameAchievementReporter.Instance instead of the plugin.
        /// </summary>
        public void ReportAchievement(IAchievement a)
        {
            if (!IsAvailable)
            {
                GameAchievementReporter.Instance.ReportAchievement(a);
                return;
            }
            ReportGSAchievement(a.Id);
        }

        /// <summary>
        /// Reports 100 percent progress, so any id sent here is marked as fully unlocked.
        /// </summary>
        static void ReportGSAchievement(string achId)
        {
            NPBinding.GameServices.ReportProgressWithGlobalID(achId, 100.0f, (success, error) =>
                                                                              {

                                                                              });
        }

        public bool ShowAchievementsUi()
        {
            if (!IsAvailable)
                return false;

            NPBinding.GameServices.ShowAchievementsUI(error =>
                                                          {
                                                              
                                                          });
            return true;

        }

        /// <summary>
        /// Null until the first LoadAchievements callback runs. After that it is never null,
        /// because a failed load stores an empty array.
        /// </summary>
        private VoxelBusters.NativePlugins.Achievement[] _lodadedAchievements;

        /// <summary>
        /// Holds at most one pending set; a second call made before achievements load replaces the
        /// first.
        /// </summary>
        private ICollection<string> _toProcessAchievements;
        public void ReportCompletedAchievements(ICollection<string> completedAchs)
        {
            // If the server list has not loaded yet, the set waits here and is processed at the
            // end of the LoadAchievements callback.
            _toProcessAchievements = completedAchs;
            if (_lodadedAchievements != null)
                ProcessCompletedAchievements();
        }

        private const string TimeLeaderboardFormat = "{0}_Time";
        private const string CountLeaderboardFormat = "{0}_Count";
        private const string DailyId = "DailyChallenges";
        private const string CoopPlays = "CoopPlays";
        private const string TotalPlays = "TotalPlays";

        public void ReportTime(Grading g, float time)
        {
            // Formatting an enum gives the member name, so Grading.Diabolic reports to the
            // leaderboard id "Diabolic_Time".
            var leaderboardId = String.Format(TimeLeaderboardFormat, g);

            // The cast truncates toward zero, so a time of 83.9 is submitted as 83.
            NPBinding.GameServices.ReportScoreWithGlobalID(leaderboardId, (long)time,
                (success, error) =>
                {

                });

        }

        public void ReportComplete(Grading g, int count)
        {
            var leaderboardId = String.Format(CountLeaderboardFormat, g);

            NPBinding.GameServices.ReportScoreWithGlobalID(leaderboardId, count,
                (success, error) =>
                {

                });
        }

        public void ReportDaily(int count)
        {
            NPBinding.GameServices.ReportScoreWithGlobalID(DailyId, count,
                (success, error) =>
                {

                });
        }

        public void ReportPlays(long plays, bool coop = false)
        {
            // The flag chooses between two separate leaderboards, one for coop plays and one for
            // total plays.
            var leaderBoard = coop ? CoopPlays : TotalPlays;

            NPBinding.GameServices.ReportScoreWithGlobalID(leaderBoard, plays,
                (success, error) =>
                {

                });
        }

        public void ShowLeaderboardUi(string leaderboard)
        {
            NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(leaderboard, eLeaderboardTimeScope.ALL_TIME, error =>
                                                           {
                                                               
                                                           });
        }

        public void LoadAchievements()
        {
            NPBinding.GameServices.LoadAchievements((achievements, error) =>
                                                        {
                                                            if (achievements != null)
                                                            {
                                                                // Raises AchievementCompleted once for each
                                                                // achievement completed on the server, and does so
                                                                // again on every load.
                                                                foreach (var a in achievements.Where(a => a.Completed))
                                                                    OnAchievementCompleted(a.GlobalIdentifier);

                                                                _lodadedAchievements = achievements;
                                                            }
                                                            else
                                                            {
                                                                // An empty array marks the load as finished, so
                                                                // pending and later sets are processed with every id
                                                                // treated as not completed.
                                                                _lodadedAchievements = new VoxelBusters.NativePlugins.Achievement[0];
                                                            }


                                                            ProcessCompletedAchievements();
                                                        });
        }

        private void ProcessCompletedAchievements()
        {
            var toProc = _toProcessAchievements;
            // The pending set is cleared before the work starts, so each set is processed only
            // once even though two methods call this.
            _toProcessAchievements = null;

            if (toProc == null || _lodadedAchievements == null)
                return;


            foreach (var achievement in toProc)
            {
                // Example: the server has A completed and B not completed. A pending set {A, B, C}
                // reports B and C; C is reported because the server list does not contain it.
                var existing = _lodadedAchievements.FirstOrDefault(a => a.GlobalIdentifier == achievement);
                if (existing == null || !existing.Completed)
                    ReportGSAchievement(achievement);
            }
        }

        protected virtual void OnAchievementCompleted(string obj)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            var handler = AchievementCompleted;
            if (handler != null) handler(obj);
        }
    }
}
