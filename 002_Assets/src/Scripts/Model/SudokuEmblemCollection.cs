using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// How one emblem set shows the digits 1 to 9: item n-1 pairs digit n with its text. An icon set shows the
    /// sprites Emblems/&lt;type&gt;/&lt;n&gt; instead, and its texts are the digits.
    /// </summary>
    public class SudokuEmblemCollection : List<KeyValuePair<int, string>>
    {
        public SudokuEmblemCollection(SudokuEmblemsType type, bool isIcon, params string[] texts)
        {
            Type = type;
            IsIcon = isIcon;
            for (var digit = 1; digit <= 9; digit++)
            {
                Add(new KeyValuePair<int, string>(digit, isIcon ? digit.ToString() : texts[digit - 1]));
            }
        }

        public SudokuEmblemsType Type { get; private set; }

        public bool IsIcon { get; private set; }
    }
}
