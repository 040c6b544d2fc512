/*
 * Checks that a milestone attached to a metrics database follows a counter through the callbacks
 * it binds in SetupMilestone: the value a progress callback returns becomes Progress, and the
 * callback itself sets IsCompleted. The first test counts plays by key toward a goal of 3. The
 * second binds two callbacks to one counter and checks that each runs once per increment while
 * progress is still kept.
 */
using System.ComponentModel;
using Assets.BrareNia.Slam;
using Assets.BrareNia.Slam.Milestones;
using Xunit;

namespace Assets.Tests.Framework
{
    public class MilestoneTests
    {
        private class Metrics : BaseMetricsDatabase
        {
            public Metrics()
            {
                Plays = new EventCounter();
            }

            public EventCounter Plays { get; private set; }
        }

        private class PlayHardGames : GenericGameMilestoneBase<Metrics>
        {
            public PlayHardGames(int goal)
            {
                Goal = goal;
            }

            public override void SetupMilestone()
            {
                ConfigureForProgress(Metrics.Plays, OnPlaysChanged);
            }

            private float OnPlaysChanged(PropertyChangedEventArgs args, INotifyPropertyChanged instance)
            {
                // Only the "Hard" count matters: after Hard, Easy, Hard the value is 2, short of a
                // goal of 3, so the milestone stays open until the third Hard.
                var value = Metrics.Plays.Get("Hard");
                if (value >= Goal)
                {
                    IsCompleted = true;
                }
                return value;
            }
        }

        [Fact]
        public void Milestone_CompletesWhenCounterReachesGoal()
        {
            var metrics = new Metrics();
            var milestone = new PlayHardGames(3);
            milestone.Attach(metrics);

            metrics.Plays.Increment("Hard");
            metrics.Plays.Increment("Easy");
            metrics.Plays.Increment("Hard");
            Assert.Equal(2f, milestone.Progress);
            Assert.False(milestone.IsCompleted);

            metrics.Plays.Increment("Hard");
            Assert.Equal(3f, milestone.Progress);
            Assert.True(milestone.IsCompleted);
        }

        private class CountHardGames : GenericGameMilestoneBase<Metrics>
        {
            public int Calls;

            public override void SetupMilestone()
            {
                ConfigureForProgress(Metrics.Plays, (a, o) => Metrics.Plays.Get("Hard"));
                // A second binding on the same counter; the test checks that it neither replaces
                // the progress binding nor makes either callback run twice.
                Configure(Metrics.Plays, (a, o) => Calls++);
            }
        }

        [Fact]
        public void Milestone_WithTwoBindingsOnOneObject_CallsEachOnceAndKeepsProgress()
        {
            var metrics = new Metrics();
            var milestone = new CountHardGames();
            milestone.Attach(metrics);

            metrics.Plays.Increment("Hard");
            Assert.Equal(1, milestone.Calls);
            Assert.Equal(1f, milestone.Progress);
        }
    }
}
