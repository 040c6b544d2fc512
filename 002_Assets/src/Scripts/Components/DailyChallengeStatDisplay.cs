/*
 * Shows the player's last daily challenge time and grading, and hides itself when there is no
 * player data.
 */
using Assets.BrareNia.Views;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
	public class DailyChallengeStatDisplay : IoView
	{
	    public Text Date;
	    public Text Time;
	    public Text Grading;

	    public void Configure(PlayerData data)
	    {
	        // Null data hides the whole object before returning.
	        gameObject.SetActive(data != null);
	        if (data == null)
	        {
	            return;
	        }
	        Time.text = BoardHelper.TimeToPrettyString(data.LastDailyChallengeTime);
	        Grading.text = StringResources.GetLocalisedString(data.LastDailyChallengeGrading);
	    }
	}

}
