/*
 * A list of leaderboard names fixed at construction. It holds three overall boards, followed by a
 * time board and a count board for each of six difficulties.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Services.GameServices
{
	public class LeaderboardCollection : List<string>
	{
		public LeaderboardCollection()
		{
			Add("DailyChallenges");
			Add("TotalPlays");
			Add("CoopPlays");
			Add("VeryEasy_Time");
			Add("VeryEasy_Count");
			Add("Easy_Time");
			Add("Easy_Count");
			Add("Moderate_Time");
			Add("Moderate_Count");
			Add("Hard_Time");
			Add("Hard_Count");
			Add("Expert_Time");
			Add("Expert_Count");
			Add("Diabolic_Time");
			Add("Diabolic_Count");
		}
	}
}
