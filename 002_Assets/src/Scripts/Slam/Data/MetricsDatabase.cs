/*
 * Aggregated player metrics that the logger writes and achievements watch. GamesCompleted, Shares,
 * RemoteGamesCompleted and CurrentRemoteGame go through the base class's Set with their name
 * constants, the names achievements subscribe to; the other properties are plain. The constructor
 * creates every counter and collection, so a new database has no null members for the logger to
 * hit. Properties marked JsonIgnore are not read or written by Newtonsoft.Json.
 */
using System.Linq;
using Assets.BrareNia.Helpers;
using Assets.BrareNia.Slam;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Slam.Achievements;
using Assets.Sudoku.Sudoku.Solver.Data;
using Newtonsoft.Json;

namespace Assets.Scripts.Slam.Data
{
    public class MetricsDatabase : BaseMetricsDatabase
    {
        private int _gamesCompleted;
        /// <summary>
        /// Must equal the property name, since Set passes it as the changed property.
        /// </summary>
        public const string GamesCompletedPropertyName = "GamesCompleted";

        private int _shares;
        /// <summary>
        /// ShareAGameAchievement subscribes with the literal "Shares", so this constant and that
        /// string must stay equal.
        /// </summary>
        public const string SharesPropertyName = "Shares";

        private int _remoteGames;
        public const string RemoteGamesCompletedPropertyName = "RemoteGamesCompleted";

        private RemoteGameMetrics _remoteGameMetrics;
        /// <summary>
        /// RemoteGameTypeAchievement subscribes with the literal "CurrentRemoteGame", so both must
        /// stay equal.
        /// </summary>
        public const string CurrentRemoteGamePropertyName = "CurrentRemoteGame";

        public MetricsDatabase()
        {
            CurrentGameMetrics = new GameMetrics();
            OverallGameMetrics = new GameMetrics();
            ThemesUsedInGames = new EventCounter();
            EmblemsUsedInGames = new EventCounter();
            GradingTimes = new GradingMetricsCollection();
        }

        public int Openings { get; set; }

        /// <summary>
        /// Logger recreates this if a loaded database leaves it null.
        /// </summary>
        public GameMetrics OverallGameMetrics { get; set; }

        /// <summary>
        /// Points at the running game's own metrics object, set by StartGame and ContinueGame.
        /// </summary>
        public GameMetrics CurrentGameMetrics { get; set; }

        public int LongestStreak { get; set; }

        /// <summary>
        /// Reset to zero on give-up; LongestStreak keeps the highest value reached.
        /// </summary>
        public int CurrentGameCompletedStreak { get; set; }

        /// <summary>
        /// Copied from the game in InitGame.
        /// </summary>
        public long CurrentSeed { get; set; }

        public GradingMetricsCollection GradingTimes { get; set; }

        public int GamesCompleted
        {
            get { return _gamesCompleted; }
            set
            {
                Set(ref _gamesCompleted, value, GamesCompletedPropertyName);
            }
        }

        public int Shares
        {
            get { return _shares; }
            set
            {
                Set(ref _shares, value, SharesPropertyName);
            }
        }

        public int RemoteGamesCompleted
        {
            get { return _remoteGames; }
            set
            {
                Set(ref _remoteGames, value, RemoteGamesCompletedPropertyName);
            }
        }

        public RemoteGameMetrics CurrentRemoteGame
        {
            get { return _remoteGameMetrics; }
            set
            {
                Set(ref _remoteGameMetrics, value, CurrentRemoteGamePropertyName);
            }
        }

        public long GamesStarted { get; set; }

        public int DailyChallengesStarted { get; set; }

        public int DailyChallengesCompleted { get; set; }

        public EventCounter ThemesUsedInGames { get; set; }

        public EventCounter EmblemsUsedInGames { get; set; }

        public SudokuEmblemsType CurrentEmblem { get; set; }

        public string CurrentTheme { get; set; }

        /// <summary>
        /// InitGame adds the puzzle's difficulty to this counter, so for a started game its first
        /// key is that grading, converted back from its key. First throws on an empty counter.
        /// </summary>
        public Grading GetCurrentGameUniqueGrading()
        {
            return EnumHelpers.GetValue<Grading>(CurrentGameMetrics.PlaysPerGrading.Keys.First());
        }

        /// <summary>
        /// Static and ignored by JSON, so it is never saved with the database.
        /// </summary>
        [JsonIgnore]
        public static int TotalThemes { get; set; }

        /// <summary>
        /// Not serialized, so it has no value after a load until code assigns it.
        /// </summary>
        [JsonIgnore]
        public PlayerData PlayData { get; set; }
    }
}
