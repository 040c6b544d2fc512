/*
 * Completes when the database's current remote game has one remote game type. It listens for
 * CurrentRemoteGame property changes and reports no progress count.
 */
using System.ComponentModel;
using Assets.BrareNia.Slam.Milestones;
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam.Achievements
{
    public class RemoteGameTypeAchievement : AchievementBase
    {
        private readonly SudokuRemoteGameType _remoteType;

        public RemoteGameTypeAchievement(SudokuRemoteGameType remoteType) : base(remoteType)
        {
            _remoteType = remoteType;
        }

        public override void SetupMilestone()
        {
            Configure(Metrics, OnNewRemoteGame, "CurrentRemoteGame");    
        }

        private void OnNewRemoteGame(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
        {
            // Logger sets CurrentRemoteGame to null when a local game starts; that change is
            // ignored, leaving the flag as it was.
            if (Metrics.CurrentRemoteGame == null)
                return;
            IsCompleted = Metrics.CurrentRemoteGame.RemoteType == _remoteType;
        }
    }
}
