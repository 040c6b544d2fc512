/*
 * Settable record of unlocked theme names and the Diabolic flag; a new instance starts with "pink"
 * unlocked and set as LastTheme.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    public class AdUnlockableContent
    {
        public AdUnlockableContent()
        {
            UnlockedThemes = new List<string>();
            LastTheme = "pink";
            UnlockedThemes.Add(LastTheme);
        }

        public List<string> UnlockedThemes { get; set; }
        public bool Diabolic { get; set; }
        public string LastTheme { get; set; }
    }
}
