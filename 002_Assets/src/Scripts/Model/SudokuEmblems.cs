/*
 * Builds a single shared lookup from each emblem type to its digit set, filled once when the class
 * is first used. Text sets pass nine strings in digit order. Icon sets pass none, because their
 * collection stores the digits' own strings instead.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// Every emblem set, by its type.
    /// </summary>
    public class SudokuEmblems : Dictionary<SudokuEmblemsType, SudokuEmblemCollection>
    {
        /// <summary>
        /// Initialised with the class; the private constructor makes this the only instance.
        /// </summary>
        public static readonly SudokuEmblems Instance = new SudokuEmblems();

        private SudokuEmblems()
        {
            // Each type can be added only once: Dictionary.Add throws on a repeated key, and here
            // that would fail the class's initialisation.
            AddText(SudokuEmblemsType.Numbers, "1", "2", "3", "4", "5", "6", "7", "8", "9");
            AddText(SudokuEmblemsType.Letters, "A", "B", "C", "D", "E", "F", "G", "H", "I");
            AddText(SudokuEmblemsType.CommonLetters, "a", "b", "c", "d", "e", "f", "g", "h", "i");
            AddText(SudokuEmblemsType.Greek, "α", "β", "γ", "δ", "ε", "ζ", "η", "θ", "ι");
            AddText(SudokuEmblemsType.Japanese, "あ", "い", "う", "え", "お", "か", "き", "く", "け");
            AddText(SudokuEmblemsType.Chinese, "一", "二", "三", "四", "五", "六", "七", "八", "九");
            AddIcons(SudokuEmblemsType.StellarInterface);
            AddText(SudokuEmblemsType.Roman, "I", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX");
            AddIcons(SudokuEmblemsType.Elements);
            AddIcons(SudokuEmblemsType.Signos);
            AddIcons(SudokuEmblemsType.Mahjong);
            AddIcons(SudokuEmblemsType.Easter);
            AddIcons(SudokuEmblemsType.Fruits);
            AddIcons(SudokuEmblemsType.Flowers);
            AddIcons(SudokuEmblemsType.Colorblocks);
            AddText(SudokuEmblemsType.Thai, "๑", "๒", "๓", "๔", "๕", "๖", "๗", "๘", "๙");
            AddIcons(SudokuEmblemsType.Space);
        }

        /// <summary>
        /// Exactly nine texts are needed: the collection reads texts[0] to texts[8], so fewer makes
        /// it throw.
        /// </summary>
        private void AddText(SudokuEmblemsType type, params string[] texts)
        {
            Add(type, new SudokuEmblemCollection(type, false, texts));
        }

        private void AddIcons(SudokuEmblemsType type)
        {
            Add(type, new SudokuEmblemCollection(type, true));
        }
    }
}
