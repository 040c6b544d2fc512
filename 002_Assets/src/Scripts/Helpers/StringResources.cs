/*
 * Builds resource keys from ids and enum names and looks them up in ResourceManager, such as
 * "Emblem_" plus the emblem name, or an id plus "_Title", "_Desc" or "_Name".
 */
using Assets.BrareNia.Resources;
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Achievements;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Helpers
{
    public static class StringResources
	{
		public static string GetLocalisedString(string resId)
		{
			return ResourceManager.GetString (resId);
		}

		public static string GetLocalisedString(this SudokuEmblemsType emblem)
		{
			return ResourceManager.GetString ("Emblem_" + emblem);
		}

		public static string GetLocalisedString(this Grading grading)
		{
			return ResourceManager.GetString (grading.GetLocalisedId ());
		}

		/// <summary>
		/// Gives "Grading_" plus the enum name, the key that GetLocalisedString(Grading) looks up.
		/// </summary>
		public static string GetLocalisedId(this Grading grading)
		{
			return "Grading_" + grading;
		}

        public static string GetTitle(this string resId)
	    {
	        return ResourceManager.GetString(resId + "_Title");
	    }
        public static string GetDescription(this string resId)
        {
            return ResourceManager.GetString(resId + "_Desc");
        }

		public static string GetOnOff(this bool v)
	    {
	        return ResourceManager.GetString(v ? "Set_On" : "Set_Off");
	    }

		public static string LocalizedAchievementName(this IAchievement ach)
	    {
	        return ResourceManager.GetString(ach.Id + "_Name");
	    }
		public static string LocalizedAchievementDesc(this IAchievement ach)
	    {
	        var id = ach.Id + "_Desc";
	        var desc = ResourceManager.GetString(id);
            // When the lookup returns the key unchanged, the achievement's ToString text is used
            // instead.
            return (desc == id) ? ach.ToString() : desc;
	    }
	}
}
