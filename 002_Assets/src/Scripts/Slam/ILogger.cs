/*
 * Analytics logging contract covering a game's life: starting, pausing, resuming, continuing,
 * completing or giving up a SudokuGame. It also logs number and annotation entries, help use,
 * sharing, remote and public remote games by difficulty, and theme and emblem choices. It shares
 * its name with UnityEngine.ILogger, so a file that imports both namespaces must qualify the name.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Slam.Data;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Slam
{
    public interface ILogger
    {
        void StartGame(SudokuGame game);
        void GameComplete();
        void Giveup();
        void PauseGame();
        void ContinueGame(SudokuGame game);
        void ResumeGame();
        void ReportNumber();
        void ReportAnnotation();
        void ReportHelpUse(SudokuHelpType help);
        void Share(SudokuGame game);
        void RemoteGameComplete(Grading puzzleDifficulty, bool isDaily);
        void RemoteGameStart(SudokuRemoteGameType remoteGameType, Grading puzzleDifficulty);
        void SetTheme(string theme);
        void SetEmblem(SudokuEmblemsType emblem);
        void PublicRemoteGameStart(Grading levelSelected);
        void PublicRemoteGamePublished(Grading levelSelected);
        void PublicRemoteGameEnd(Grading puzzleDifficulty);
    }
}
