/*
 * Analytics categories for the help a player used and for how a remote game began, as taken by
 * ILogger.ReportHelpUse and ILogger.RemoteGameStart.
 */
using Assets.Scripts.Slam.Data;

namespace Assets.Scripts.Slam.Data
{
    public enum SudokuHelpType
    {
        Hint, LastValidBoard
    }

    public enum SudokuRemoteGameType
    {
        GoCoop, CreatedCoop, Joined, JoinedToHelp,SwitchDevice
    }
}
