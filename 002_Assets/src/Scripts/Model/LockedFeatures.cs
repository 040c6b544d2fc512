/*
 * Classifies a theme name, Grading or emblem by which unlock group lists it: the static Ads and
 * SuperZenkai instances each hold arrays of the three kinds, and the IsOnLockFeature overloads
 * return the matching instance, or null when neither lists the value.
 */
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Model
{
    public class LockedFeatures
    {
        public LockedFeatures()
        {
        }

        public SudokuEmblemsType[] Emblems { get; set; }
        public string[] Themes { get; set; }
        public Grading[] Gradings { get; set; }

        public static LockedFeatures IsOnLockFeature(string theme)
        {
            return Process(Ads.Themes, SuperZenkai.Themes, theme);
        }

        public static LockedFeatures IsOnLockFeature(Grading grading)
        {           
            return Process(Ads.Gradings, SuperZenkai.Gradings, grading);
        }

        public static LockedFeatures IsOnLockFeature(SudokuEmblemsType emblem)
        {
            return Process(Ads.Emblems, SuperZenkai.Emblems, emblem);
        }

        /// <summary>
        /// Ads is searched before SuperZenkai, so a value in both resolves to Ads. Matching uses
        /// Equals, which for strings is ordinal and case-sensitive: "Pink" matches, while "pink"
        /// returns null.
        /// </summary>
        private static LockedFeatures Process<T>(T[] ads, T[] zenkai, T data)
        {
            for (int i = 0; i < ads.Length; i++)
            {
                if (data.Equals(ads[i]))
                {
                    return Ads;
                }
            }
            for (int j = 0; j < zenkai.Length; j++)
            {
                if (data.Equals(zenkai[j]))
                {
                    return SuperZenkai;
                }
            }
            return null;
        }
        /// <summary>
        /// Ads lists no gradings, so the Grading overload can only return SuperZenkai, for
        /// Diabolic, or null.
        /// </summary>
        public static readonly LockedFeatures Ads = new LockedFeatures
        {
            Gradings = new Grading[]{},

            Themes = new[]
            {
                "Pink",
                "Green",
                "Ice",
                "Dark",
                "Hacker"
            },

            Emblems = new[]
            {
                SudokuEmblemsType.Greek,
                SudokuEmblemsType.Roman,
                SudokuEmblemsType.Easter,
                SudokuEmblemsType.Flowers,
                SudokuEmblemsType.Colorblocks
            }
        };

        public static readonly LockedFeatures SuperZenkai = new LockedFeatures
        {
            Gradings = new[]
            {
                Grading.Diabolic,
            },


            Themes = new[]
            {
                "Midnight",
                "Winter",
                "SteamPunk"
            },

            Emblems = new[]
            {
                SudokuEmblemsType.Japanese,
                SudokuEmblemsType.Signos,
                SudokuEmblemsType.Fruits
            },
        };
    }
}
