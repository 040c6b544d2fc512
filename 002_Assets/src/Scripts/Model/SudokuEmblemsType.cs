/*
 * Symbol set choices for the board. Numbers is first, so it is the default value 0, and
 * ILogger.SetEmblem takes one of these choices.
 */
namespace Assets.Scripts.Model
{
    public enum SudokuEmblemsType
    {
        Numbers,
        Letters,
        CommonLetters,
        Greek,
        Japanese,
        Chinese,
        StellarInterface,
        Roman,
        Elements,
        Signos,
        Mahjong, 
        Easter,
        Fruits, 
        Flowers,
        Colorblocks,
        Thai,
        Space
    }
}
