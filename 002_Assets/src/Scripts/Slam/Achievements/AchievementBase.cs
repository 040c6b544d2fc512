/*
 * Base class for achievements identified by a list of parameters. The constructor appends the
 * string form of each parameter to Id. ToString fills in a localized format named after the
 * concrete class, using those parameters and localizing any Grading value.
 */
using System;
using System.Text;
using Assets.BrareNia.Resources;
using Assets.BrareNia.Slam.Milestones;
using Assets.Scripts.Helpers;
using Assets.Scripts.Slam.Data;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Slam.Achievements
{
    public abstract class AchievementBase : GenericGameMilestoneBase<MetricsDatabase>, IAchievement
	{
        private readonly object[] _ids;

        protected AchievementBase(params object[] ids)
        {
            _ids = ids;
            var s = new StringBuilder();
            foreach(var id in ids)
                s.Append(id);

            // Example: parameters (10, Grading.Diabolic) append "10Diabolic" to the existing Id.
            Id += s;
        }

	    public override string ToString()
	    {
            var formatArgs = new object[_ids.Length];

	        for (var i = 0; i < formatArgs.Length; i++)
	        {
                var current = _ids[i];
	            if (current is Grading)
	            {
	                current = StringResources.GetLocalisedString((Grading) current);
	            }

	            formatArgs[i] = current;
	        }

	        // For CompleteGameCountAchievement the resource key is
	        // "CompleteGameCountAchievement_Format", and {0} receives its count.
	        var format = ResourceManager.GetString(GetType().Name + "_Format");

            return String.Format(format, formatArgs);
	    }
	}
}
