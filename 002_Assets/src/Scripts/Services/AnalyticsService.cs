/*
 * Wraps a GameAnalyticsClient and turns game, store and meta actions into analytics events. Each
 * event id is a colon-joined string that BuildId makes from a category and one to three more
 * parts. The client is created in the constructor with the application version, and Start and End
 * bracket a session. Most reports send the value 1 as a count. Completion and give-up reports send
 * the time in puzzles instead, and several reports add daily or remote variants in the same
 * SendEvents batch.
 */
using System;
using System.Collections.Generic;
using Assets.BrareNia.Analytics.GameAnalytics;
using Assets.BrareNia.Core;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Data;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine;

namespace Assets.Scripts.Services
{
	public class AnalyticsService
	{
		private GameAnalyticsClient _cli;
		private const string GameAnalyticsKey = @"YOUR_GAMEANALYTICS_KEY";
		private const string GameAnalyticsSecret = @"YOUR_GAMEANALYTICS_SECRET";

		/// <summary>
		/// BuildId chooses one of these formats by how many parts it receives.
		/// </summary>
		private const string Event2Format = "{0}:{1}";
		private const string Event3Format = "{0}:{1}:{2}";
		private const string Event4Format = "{0}:{1}:{2}:{3}";

		/// <summary>
		/// These categories form the first segment of the event ids built below.
		/// </summary>
		public const string AchievementsCategory = "achievements";
		public const string GameCategory = "game";
		public const string StoreCategory = "store";
		public const string MetaCategory = "meta";

		public AnalyticsService()
		{
			var version = Application.version;
			_cli = new GameAnalyticsClient(false,
			                               GameAnalyticsKey,
			                               GameAnalyticsSecret,
			                               version);
		}

		public void Start(int sessionNr)
		{
			_cli.StartSession(sessionNr);
		}

		public IoTaskCompletionSource End()
		{
			return _cli.EndSession();
		}

		public void SendError(string error, LogType type)
		{
			// Only LogType.Exception maps to Error severity. Every other LogType passed in is sent
			// as Critical.
			_cli.SendError(error, type == LogType.Exception ? GameAnalyticsErrorSeverity.Error : GameAnalyticsErrorSeverity.Critical);
		}

		public void SendIap(string prodId, string currency, int amount)
		{
			_cli.SendTransaction(prodId, 1, amount, currency, null);
		}

		public void ReportGameStart(SudokuGame game)
		{
			// For a difficulty that prints as X, this sends "game:Plays:X" with value 1. A daily
			// challenge also sends "game:PlaysDaily:X".
			var events = new List<KeyValuePair<string, float>> {new KeyValuePair<string, float>(BuildId(GameCategory, "Plays", game.Puzzle.Difficulty.ToString()), 1)};
			if (game.IsDailyChallenge)
			{
				events.Add(new KeyValuePair<string, float>(BuildId(GameCategory, "PlaysDaily", game.Puzzle.Difficulty.ToString()), 1));
			}

			_cli.SendEvents(events);
		}

		public void ReportGameEnd(long totalTimeInPuzzles, Grading grading, bool isDailyChallenge)
		{
			// The long time is converted to a float for the event value, so very large totals lose
			// precision.
			var events = new List<KeyValuePair<string, float>>
			{
				new KeyValuePair<string, float>(BuildId(GameCategory, "Completes", grading.ToString()), totalTimeInPuzzles)
			};

			if (isDailyChallenge)
			{
				events.Add(new KeyValuePair<string, float>(BuildId(GameCategory, "CompletesDaily", grading.ToString()), totalTimeInPuzzles));
			}

			_cli.SendEvents(events);
		}

		public void ReportGiveUp(Grading grading, long totalTimeInPuzzles, bool dailyChallenge, bool wasRemote)
		{
			// Up to three events go out in one batch: the base give-up, plus the daily and remote
			// variants when their flags are set.
			var events = new List<KeyValuePair<string, float>>
			{
				new KeyValuePair<string, float>(BuildId(GameCategory, "GiveUp", grading.ToString()), totalTimeInPuzzles)
			};

			if (dailyChallenge)
			{
				events.Add(new KeyValuePair<string, float>(BuildId(GameCategory, "GiveUpDaily", grading.ToString()), totalTimeInPuzzles));
			}

			if (wasRemote)
			{
				events.Add(new KeyValuePair<string, float>(BuildId(GameCategory, "GiveUpRemote", grading.ToString()), totalTimeInPuzzles));
			}

			_cli.SendEvents(events);
		}

		public void ReportHelpUsed(SudokuHelpType help, Grading grading)
		{
			// This is the only four-part id: "game:Assistances:<help>:<grading>".
			_cli.SendEvent(BuildId(GameCategory, "Assistances", help.ToString(), grading.ToString()), 1);
		}

		public void ReportShare(Grading puzzleDifficulty)
		{
			_cli.SendEvent(BuildId(MetaCategory, "Shares", puzzleDifficulty.ToString()), 1);
		}

		public void ReportRemoteGameEnd(long totalTimeInPuzzles, Grading grading, bool isDaily)
		{
			var events = new List<KeyValuePair<string, float>>
			{
				new KeyValuePair<string, float>(BuildId(GameCategory, "CompletesRemote", grading.ToString()), totalTimeInPuzzles)
			};

			if (isDaily)
			{
				events.Add(new KeyValuePair<string, float>(BuildId(GameCategory, "CompletesDailyRemote", grading.ToString()), totalTimeInPuzzles));
			}

			_cli.SendEvents(events);
		}

		public void ReportRemoteGameStart(SudokuRemoteGameType remoteGameType, Grading grading, bool isDailyChallenge)
		{
			// A remote start always sends two events, one counting plays per grading and one
			// counting the remote game type. Daily games add a third event.
			var events = new List<KeyValuePair<string, float>>
			{
				new KeyValuePair<string, float>(BuildId(GameCategory, "PlaysRemote", grading.ToString()), 1),
				new KeyValuePair<string, float>(BuildId(GameCategory, "RemoteTypes", remoteGameType.ToString()), 1)
			};

			if (isDailyChallenge)
			{
				events.Add(new KeyValuePair<string, float>(BuildId(GameCategory, "PlaysDailyRemote", grading.ToString()), 1));
			}

			_cli.SendEvents(events);
		}

		public void ReportTheme(string theme)
		{
			_cli.SendEvent(BuildId(MetaCategory, "Theme", theme), 1);
		}

		public void ReportEmblem(SudokuEmblemsType emblem)
		{
			_cli.SendEvent(BuildId(MetaCategory, "Emblem", emblem.ToString()), 1);
		}

		/// <summary>
		/// Takes 2 to 4 parts and throws ArgumentException for any other count. The string array is
		/// passed as the format's argument array, so each element fills one placeholder. For
		/// example, ("meta", "Rate") gives "meta:Rate".
		/// </summary>
		private string BuildId(params string[] args)
		{
			if (args.Length == 2)
			{
				return string.Format(Event2Format, args);
			}

			if (args.Length == 3)
			{
				return string.Format(Event3Format, args);
			}

			if (args.Length == 4)
			{
				return string.Format(Event4Format, args);
			}

			throw new ArgumentException("args need to be 2 - 4");
		}

		public void ReportAdView(bool forced = false)
		{
			// A forced ad is counted under "store:AdForced", and any other ad view under
			// "store:Ad".
			_cli.SendEvent(forced ? BuildId(StoreCategory, "AdForced") : BuildId(StoreCategory, "Ad"), 1);
		}

		public void ReportBuyAdView(bool fromLockedFeature)
		{
			_cli.SendEvent(fromLockedFeature ? BuildId(StoreCategory, "LockedBuy") : BuildId(StoreCategory, "Buy"), 1);
		}

		public void ReportDeepLinking(string shareType)
		{
			_cli.SendEvent(BuildId(MetaCategory, "DeepLinking", shareType), 1);
		}

		public void ReportAchievement(string achId)
		{
			// This builds a two-part id, "achievements:<achId>".
			_cli.SendEvent(BuildId(AchievementsCategory, achId), 1);
		}

		public void ReportPropValue(string propName, bool value)
		{
			// bool.ToString gives "True" or "False", so this produces ids like
			// "meta:<propName>:True".
			_cli.SendEvent(BuildId(MetaCategory, propName, value.ToString()), 1);
		}

		public void ReportBuyView()
		{
			_cli.SendEvent(BuildId(StoreCategory, "BuyView"), 1);
		}

		public void ReportRate(int openings)
		{
			// Unlike the other meta events, the value sent here is the openings count, not 1.
			_cli.SendEvent(BuildId(MetaCategory, "Rate"), openings);
		}

		public void ReportLanguage(string langName)
		{
			_cli.SendEvent(BuildId(MetaCategory, "Language", langName), 1);
		}

		public void PublicRemoteGameStart(Grading grading)
		{
			// The id segment differs from the method name. A start is sent as PublicRemoteInit,
			// and publishing is sent as PublicRemoteStart.
			_cli.SendEvent(BuildId(GameCategory, "PublicRemoteInit", grading.ToString()), 1);
		}

		public void PublicRemoteGamePublished(Grading grading)
		{
			_cli.SendEvent(BuildId(GameCategory, "PublicRemoteStart", grading.ToString()), 1);
		}

		public void PublicRemoteGameEnd(Grading grading)
		{
			_cli.SendEvent(BuildId(GameCategory, "PublicRemoteEnd", grading.ToString()), 1);
		}
	}
}
