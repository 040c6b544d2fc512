/*
 * Runs one sudoku game for the game page. It starts new, daily, restarted, saved and co-op games
 * through SudokuController, and it routes every digit or annotation entry through SetNumber.
 * SetNumber records the move in the controller's backlog, relays it to a remote partner, updates
 * the per-digit counters and checks for completion. Undo and redo replay backlog entries through
 * SetNumber with backlog registration turned off. Hints, pause and hold-a-digit input share
 * CurrentGame, PencilEnabled and HoldNumber. ResetGameData must run before StartGame so that the
 * counters are fresh before the board is counted into them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.BrareNia.ViewModels;
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Model.Multiplayer;
using Assets.Scripts.Services;
using Assets.Scripts.Slam;
using Assets.Scripts.Slam.Data;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.ViewModels
{
    public class GameViewModel : GameViewModelBase
    {
        /// <summary>
        /// Hints granted when a game starts or restarts; a player with SuperZenkaiAcquired gets
        /// SuperZenkaiHintAdditive more, so 3 + 3 = 6.
        /// </summary>
        private const int StartHintCount = 3;

        private const int SuperZenkaiHintAdditive = 3;

        private readonly SudokuController _sudokuController;

        private readonly PageNavigationService _navigationService;

        private readonly PlayerController _playerController;

        private readonly MultiplayerController _multiplayerController;

        /// <summary>
        /// Remaining placements per digit: index 0 is digit 1 and index 8 is digit 9. InitCounters
        /// sets each to 9, and UpdateNumberCounters moves them as cells change.
        /// </summary>
        public int[] NumberCounters;

        private int _hintCount = 0;

        public const string HintCountPropertyName = "HintCount";

        private bool _canGoBack;

        public const string CanGoBackPropertyName = "CanGoBack";

        private bool _canGoForward;

        public const string CanGoForwardPropertyName = "CanGoForward";

        private bool _pencilEnabled;

        public const string PencilEnabledPropertyName = "PencilEnabled";

        /// <summary>
        /// -1 means no digit is held; while a digit is held, each new SelectedCell gets it written
        /// at once.
        /// </summary>
        private int _holdNumber = -1;

        public const string HoldNumberPropertyName = "HoldNumber";

        /// <summary>
        /// Stored inverted by the CanUnlockMoreHints setter; true blocks unlocking more hints.
        /// </summary>
        private bool _seenAd;

        /// <summary>
        /// Frame number of the last pause toggle, used by TooglePauseState to ignore repeats in the
        /// same frame.
        /// </summary>
        private int lastStateSwapFrame;

        private SudokuCell _selectedCell;

        public GameViewModel(
            SudokuController sudokuController,
            PageNavigationService navigationService,
            PlayerController playerController,
            MultiplayerController multiplayerController)
        {
            _sudokuController = sudokuController;
            _navigationService = navigationService;
            _playerController = playerController;
            _multiplayerController = multiplayerController;
            Settings = _playerController.PlayerData.Settings;
        }

        public int HintCount
        {
            get => _hintCount;
            set
            {
                Set(ref _hintCount, value, HintCountPropertyName);
                // Keeps the game object's own hint count in step with the view model, so
                // RestartGame and ResetGameData read the current value from CurrentGame.
                if (CurrentGame != null)
                {
                    CurrentGame.Hints = value;
                }
            }
        }

        public bool CanGoBack
        {
            get => _canGoBack;
            set => Set(ref _canGoBack, value, CanGoBackPropertyName);
        }

        public bool CanGoForward
        {
            get => _canGoForward;
            set => Set(ref _canGoForward, value, CanGoForwardPropertyName);
        }

        public bool PencilEnabled
        {
            get => _pencilEnabled;
            set => Set(ref _pencilEnabled, value, PencilEnabledPropertyName);
        }

        public int HoldNumber
        {
            get => _holdNumber;
            set => Set(ref _holdNumber, value, HoldNumberPropertyName);
        }

        public event EventHandler GameStart;
        public event EventHandler GameEnd;
        public event Action<bool> GamePauseStateChanged;
        public event EventHandler<SetNumberEventArgs> NewNumber;

        /// <summary>
        /// SafeRun yields null when creation fails; in that case the page is not switched and false
        /// tells the caller nothing started.
        /// </summary>
        public bool StartGame(Grading difficulty, string seed = null)
        {
            var game = SafeRun(() => _sudokuController.CreateGame(difficulty, seed));
            if (game == null)
            {
                return false;
            }

            _navigationService.ShowGamePage();
            InitGame(game);
            ResetHints(game);
            return true;
        }

        public bool StartDailyChallenge(string seed = null)
        {
            var game = SafeRun(() => _sudokuController.CreateDailyChallengeGame(seed));
            if (game == null)
            {
                return false;
            }

            _navigationService.ShowGamePage();
            InitGame(game);
            ResetHints(game);
            return true;
        }

        /// <summary>
        /// ResetGameData has to come first, because StartGame counts the board into the counters
        /// that ResetGameData has just set to 9.
        /// </summary>
        public void InitGame(SudokuGame game)
        {
            ResetGameData(game);
            StartGame(game);
        }

        private void StartGame(SudokuGame game)
        {
            // A game with no elapsed time is logged as new, and any other game as continued.
            // RestartGame copies the old time over, so a restart is logged as continued.
            if (game.Time == 0)
            {
                Log.Instance.StartGame(game);
            }
            else
            {
                Log.Instance.ContinueGame(game);
            }

            // Each filled cell lowers its digit's counter, and a nonzero PreviousValue raises that
            // digit's counter.
            BoardHelper.ProcessBoard(game.Board, (c, x, y) => { UpdateNumberCounters(c); });
            OnGameStart();
            _multiplayerController.NewRemoteMove -= OnNewRemoteMove;
        }

        private void ResetGameData(SudokuGame game)
        {
            // CurrentGame is set first because the HintCount setter and UpdateNextPrevFlags both
            // read it.
            CurrentGame = game;
            HintCount = game.Hints;
            CanGoForward = CanGoBack = false;
            UpdateNextPrevFlags();
            InitCounters();
            GamePaused = false;
            GameOngoing = true;
            SelectedCell = null;
            RemoteGame = null;
            HoldNumber = -1;
            UseSomeHelpsOrPaused = false;
        }

        /// <summary>
        /// Central entry point for writing a digit or annotation. row and col of -1 target
        /// SelectedCell. local is false for undo, redo and remote moves. ignorePencil forces a
        /// plain value write. registerOnBacklog false skips sounds, backlog, remote relay and error
        /// checking, which is how replays and hints avoid recording themselves.
        /// </summary>
        public void SetNumber(int numberValue, int row = -1, int col = -1, bool local = true,
            bool ignorePencil = false,
            bool registerOnBacklog = true)
        {
            var cell = GetActivateCell(row, col);

            if (local)
            {
                // Typing a different digit on the device ends hold mode. Writing the held digit
                // itself keeps it held.
                if (HoldNumber != numberValue)
                {
                    HoldNumber = -1;
                }
            }

            if (cell == null || cell.IsPartOfPuzzle)
            {
                return;
            }

            EventSystem.current.SetSelectedGameObject(null);

            var pencilSelected = !ignorePencil && PencilEnabled;

            // Sounds play only for moves that are recorded, so replays and remote moves stay
            // silent.
            if (registerOnBacklog && cell != null)
            {
                if (pencilSelected)
                {
                    AudioService.Instance.Annotation();
                }
                else if (numberValue == 0)
                {
                    AudioService.Instance.Off();
                }
                else
                {
                    AudioService.Instance.Number();
                }
            }

            if (numberValue != 0)
            {
                if (pencilSelected)
                {
                    Log.Instance.ReportAnnotation();
                }
                else
                {
                    Log.Instance.ReportNumber();
                }
            }

            if (cell == null)
            {
                return;
            }

            //Clearing an already empty cell clears its annotations
            if (numberValue == cell.Value && !pencilSelected && numberValue == 0)
            {
                cell.Annotations = 0;
            }

            if (registerOnBacklog)
            {
                // Pushed before the cell is changed, so the controller receives the cell with its
                // old value and annotations.
                var remoteMove = _sudokuController.PushToBacklog(CurrentGame, cell, numberValue, pencilSelected);
                PushToRemoteBacklog(remoteMove);
            }

            UpdateNextPrevFlags();

            // In pencil mode, 0 wipes all annotations and any other digit toggles that one
            // annotation.
            if (pencilSelected)
            {
                if (numberValue == 0)
                {
                    cell.Annotations = 0;
                }
                else
                {
                    cell.ToogleAnnotation(numberValue);
                }

                // On an empty cell a pencil entry only touches annotations and stops here.
                if (cell.IsEmpty)
                {
                    return;
                }

                numberValue = 0;
            }

            // Paired with the increment below, NumberOfPlays drops by 1 when an empty cell gets a
            // digit and rises by 1 when a filled cell is cleared. If the cell is empty both before
            // and after, there is no net change.
            if (cell.IsEmpty)
            {
                CurrentGame.NumberOfPlays--;
            }

            cell.Value = numberValue;

            // Annotations are dropped when a digit now fills the cell or on an explicit non-pencil
            // clear.
            if (!cell.IsEmpty || (numberValue == 0 && !pencilSelected))
            {
                cell.Annotations = 0;
            }

            if (registerOnBacklog)
            {
                // Only recorded moves are checked here; ApplyPrevState and ApplyNextState call
                // CheckForErrors themselves.
                _sudokuController.CheckForErrors(CurrentGame, cell);
            }

            if (cell.IsEmpty)
            {
                CurrentGame.NumberOfPlays++;
            }

            UpdateNumberCounters(cell);
            OnNewNumber(new SetNumberEventArgs {Value = numberValue, Row = cell.Row, Column = cell.Column, Local = local});

            if (CurrentGame.IsFinished)
            {
                // IsFinished is followed by a full rule check, so a board that is full but wrong
                // does not end the game.
                if (CheckIfItsCompleted())
                {
                    TriggerGameCompleted();
                }
            }
        }

        /// <summary>
        /// Every column, line and 3x3 square must hold distinct values, none of them 0. The shared
        /// flag is ANDed across all groups, so one failing group makes the result false.
        /// </summary>
        private bool CheckIfItsCompleted()
        {
            var allDifferent = true;
            Action<IEnumerable<SudokuCell>> action = col =>
            {
                var set = col.ToList();
                var isValidGroup = set.Count == set.Select(c => c.Value).Distinct().Count()
                        && set.All(c => c.Value > 0);
                allDifferent &= isValidGroup;
            };

            BoardHelper.ProcessColumns(CurrentGame.Board, action);
            BoardHelper.ProcessLines(CurrentGame.Board, action);
            BoardHelper.ProcessSquares(CurrentGame.Board, action);
            return allDifferent;
        }

        private void TriggerGameCompleted()
        {
            Log.Instance.GameComplete();
            _sudokuController.EndGame();
            OnGameEnd();
            EndRemoteGame(true);
            GameOngoing = false;
        }

        /// <summary>
        /// PopCount counts undone moves. For example, 5 moves with PopCount 2 allows both undo and
        /// redo, while PopCount 5 allows only redo.
        /// </summary>
        private void UpdateNextPrevFlags()
        {
            CanGoBack = CurrentGame.PopCount < CurrentGame.Moves.Count;
            CanGoForward = CurrentGame.PopCount > 0;
        }

        private SudokuCell GetActivateCell(int row, int col)
        {
            // Uses the board cell at row and col, and falls back to SelectedCell when GetCell
            // yields no cell.
            return BoardHelper.GetCell(CurrentGame.Board, row, col) ?? SelectedCell;
        }

        public void ProcessToLastValidBoard()
        {
            // Set even when no hint is spent, so the attempt alone counts as help use.
            UseSomeHelpsOrPaused = true;
            if (HintCount <= 0)
            {
                return;
            }

            if (!CanGoBack)
            {
                return;
            }

            HintCount--;
            // The controller is handed ApplyPrevState as a callback, so it can roll back the board
            // through the normal undo path.
            _sudokuController.SetLastValidBoard(CurrentGame, () => { ApplyPrevState(); });
            Log.Instance.ReportHelpUse(SudokuHelpType.LastValidBoard);
            UpdateNextPrevFlags();
        }

        public void ClearCell(int row = -1, int col = -1, bool local = true)
        {
            SetNumber(0, row, col, local);
        }

        public void ShowHint()
        {
            UseSomeHelpsOrPaused = true;
            if (HintCount == 0)
            {
                return;
            }

            if (SelectedCell == null)
            {
                return;
            }

            var cell = GetActivateCell(SelectedCell.Row, SelectedCell.Column);

            if (cell.IsPartOfPuzzle)
            {
                return;
            }

            HintCount--;
            Log.Instance.ReportHelpUse(SudokuHelpType.Hint);
            // Writes the solution digit with pencil ignored and without backlog, sound or error
            // check.
            SetNumber(CurrentGame.Puzzle.Solution[SelectedCell.Row, SelectedCell.Column], -1, -1, true, true, false);
            // Locking the cell as a puzzle cell makes SetNumber refuse later edits and makes undo
            // skip it.
            cell.IsPartOfPuzzle = true;
        }

        protected virtual void OnGameStart()
        {
            GameStart?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnNewNumber(SetNumberEventArgs e)
        {
            NewNumber?.Invoke(this, e);
        }

        protected virtual void OnGameEnd()
        {
            GameEnd?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Undoes one backlog entry by restoring its old value and annotations. The restore goes
        /// through SetNumber as a non-local, non-recorded write.
        /// </summary>
        public void ApplyPrevState()
        {
            var nodeValue = _sudokuController.GetFromBacklog(CurrentGame);
            var cell = CurrentGame.Board[nodeValue.Row, nodeValue.Column];
            // Entries for puzzle cells, such as hint-locked ones, cannot be restored, so they are
            // passed over and the next earlier entry is tried while any remain.
            if (cell.IsPartOfPuzzle)
            {
                UpdateNextPrevFlags();
                if (CanGoBack)
                {
                    ApplyPrevState();
                }

                return;
            }

            // An annotation entry that had old annotations only needs its annotation bits put back
            // below. Any other entry also has its old value rewritten.
            if (!nodeValue.IsAnnotation || nodeValue.OldAnnotations == 0)
            {
                SetNumber(nodeValue.OldValue, nodeValue.Row, nodeValue.Column, false, true, false);
            }

            _sudokuController.CheckForErrors(CurrentGame, cell);

            cell.PreviousValue = nodeValue.OldValue;
            cell.Annotations = nodeValue.OldAnnotations;
            UpdateNextPrevFlags();
            // An IsSystemGenerated entry is undone together with the entry before it, so one undo
            // call rolls back the whole chain.
            if (nodeValue.IsSystemGenerated)
            {
                ApplyPrevState();
            }
        }

        /// <summary>
        /// Redoes one backlog entry. PencilEnabled is switched to the entry's type so that
        /// SetNumber toggles an annotation or writes a value as originally done, and the user's
        /// setting is put back afterwards.
        /// </summary>
        public void ApplyNextState()
        {
            if (!CanGoForward)
            {
                return;
            }

            var nodeValue = _sudokuController.NextFromBacklog(CurrentGame);
            var currPencilEnabled = PencilEnabled;
            PencilEnabled = nodeValue.IsAnnotation;
            SetNumber(nodeValue.Value, nodeValue.Row, nodeValue.Column, false, false, false);
            _sudokuController.CheckForErrors(CurrentGame, CurrentGame.Board[nodeValue.Row, nodeValue.Column]);
            PencilEnabled = currPencilEnabled;
            UpdateNextPrevFlags();

            // Following IsSystemGenerated entries are replayed too, mirroring the chaining in
            // ApplyPrevState.
            var nextValue = _sudokuController.PeekFromBacklog(CurrentGame);
            if (nextValue != null && nextValue.IsSystemGenerated)
            {
                ApplyNextState();
            }
        }

        public void PauseGame()
        {
            if (GamePaused)
            {
                return;
            }

            UseSomeHelpsOrPaused = true;
            Log.Instance.PauseGame();
            GamePaused = true;
            OnGamePauseStateChanged(GamePaused);
            _navigationService.ShowPausePage();
        }

        public void TooglePauseState()
        {
            //Just to avoid multiples calls on same frame
            if (lastStateSwapFrame == Time.frameCount)
            {
                return;
            }

            // Stored before the GameOngoing check, so an ignored toggle still uses up the frame.
            lastStateSwapFrame = Time.frameCount;

            if (!GameOngoing)
            {
                return;
            }

            if (GamePaused)
            {
                ResumeGame();
            }
            else
            {
                PauseGame();
            }
        }

        public void ResumeGame()
        {
            if (!GamePaused)
            {
                return;
            }

            Log.Instance.ResumeGame();
            _navigationService.HidePausePage();
            GamePaused = false;
            OnGamePauseStateChanged(GamePaused);
        }

        protected virtual void OnGamePauseStateChanged(bool obj)
        {
            GamePauseStateChanged?.Invoke(obj);
        }

        public void RestartGame()
        {
            // The controller returns a new game that gets fresh hints, but the elapsed time
            // carries over from the current one.
            var game = _sudokuController.ResetGame(CurrentGame);
            ResetHints(game);
            game.Time = CurrentGame.Time;
            InitGame(game);
        }

        /// <summary>
        /// With hints disabled, the count is 0 and unlocking is blocked. Otherwise, for example, a
        /// player without SuperZenkaiAcquired gets 3 hints and can still unlock more, and a player
        /// with it gets 6 and cannot.
        /// </summary>
        private void ResetHints(SudokuGame game)
        {
            if (_playerController.PlayerData.Settings.DisableHints)
            {
                HintCount = 0;
                CanUnlockMoreHints = false;
                RaisePropertyChanged(HintCountPropertyName);
            }
            else
            {
                HintCount = StartHintCount + (_playerController.PlayerData.SuperZenkaiAcquired
                    ? SuperZenkaiHintAdditive
                    : 0);
                CanUnlockMoreHints = !_playerController.PlayerData.SuperZenkaiAcquired;
            }

            game.Hints = HintCount;
        }

        /// <summary>
        /// True only while the player lacks SuperZenkaiAcquired and no ad unlock has been used. The
        /// setter stores the inverse in _seenAd.
        /// </summary>
        public bool CanUnlockMoreHints
        {
            get => !_playerController.PlayerData.SuperZenkaiAcquired && !_seenAd;
            set => _seenAd = !value;
        }
        public bool UseSomeHelpsOrPaused { get; set; }

        public void SaveGame()
        {
            GameOngoing = false;
            _sudokuController.Save();
        }

        public void EndGame()
        {
            GameOngoing = false;
            _sudokuController.EndGame();
            Log.Instance.Giveup();

            EndRemoteGame();
        }

        /// <summary>
        /// Does nothing for single-player games. For co-op it reports completion if needed,
        /// detaches the state handler and lets the controller close the session.
        /// </summary>
        private void EndRemoteGame(bool wasCompleted = false)
        {
            if (RemoteGame != null)
            {
                if (wasCompleted)
                {
                    RemoteGame.GameComplete();
                }

                RemoteGame.RemoteGameStateChanged -= RemoteGame_RemoteGameStateChanged;
                _multiplayerController.EndRemoteGame(RemoteGame);
            }
        }

        /// <summary>
        /// With no cached game, a plain YieldInstruction is returned and nothing is shown.
        /// Otherwise the page's own instruction is returned so the caller can wait on it.
        /// </summary>
        public YieldInstruction PlaySavedGame()
        {
            if (_sudokuController.CachedSudoku == null)
            {
                return new YieldInstruction();
            }

            var output = _navigationService.ShowGamePage();
            InitGame(_sudokuController.CachedSudoku);
            Log.Instance.ContinueGame(_sudokuController.CachedSudoku);
            // A saved game that was already finished completes immediately, without the full rule
            // check.
            if (CurrentGame.IsFinished)
            {
                TriggerGameCompleted();
            }

            return output;
        }

        /// <summary>
        /// Uses PreviousValue as the digit being replaced. For example, a cell changing from 4 to 7
        /// decrements counter 6 and increments counter 3.
        /// </summary>
        private void UpdateNumberCounters(SudokuCell c)
        {
            if (c.Value != 0)
            {
                NumberCounters[c.Value - 1]--;
            }

            if (c.PreviousValue != 0)
            {
                NumberCounters[c.PreviousValue - 1]++;
            }
        }

        private void InitCounters()
        {
            NumberCounters = new int[9];

            for (var i = 0; i < NumberCounters.Length; i++)
            {
                NumberCounters[i] = 9;
            }
        }

        public SudokuGame CurrentGame { get; set; }

        public SudokuCell SelectedCell
        {
            get => _selectedCell;
            set
            {
                _selectedCell = value;
                // While a digit is held, selecting a cell writes that digit into it as a local
                // move.
                if (HoldNumber != -1)
                {
                    SetNumber(HoldNumber);
                }
            }
        }

        public bool GamePaused { get; set; }

        public bool GameOngoing { get; set; }

        public SudokuRemoteGame RemoteGame { get; set; }

        public PlayerSettings Settings { get; private set; }

        /// <summary>
        /// When newCell receives a digit, the same annotation on other is removed. The removal is
        /// recorded with the trailing backlog flag set to true.
        /// </summary>
        public void CheckIfAnnotationClearIsNeeded(SudokuCell newCell, SudokuCell other)
        {
            var nValue = newCell.Value;
            if (nValue == 0)
            {
                return;
            }

            if (other.HasAnnotation(nValue))
            {
                _sudokuController.PushToBacklog(CurrentGame, other, nValue, true, true);
                other.ClearAnnotation(newCell.Value);
            }
        }

        /// <summary>
        /// The hint count comes from the received game through ResetGameData, not from ResetHints,
        /// and ad unlocks are turned off for co-op.
        /// </summary>
        public void InitRemoteGame(SudokuGame game, bool created, bool isPublic)
        {
            ResetGameData(game);
            // Registers OnNewRemoteMove as the receiver of the partner's moves.
            RemoteGame = _multiplayerController.StartRemoteGame(OnNewRemoteMove, game, created, isPublic);
            StartGame(game);
            RemoteGame.RemoteGameStateChanged += RemoteGame_RemoteGameStateChanged;
            CanUnlockMoreHints = false;
            RaisePropertyChanged(HintCountPropertyName);
        }

        private void RemoteGame_RemoteGameStateChanged(RemoteGameState obj)
        {
            if (obj == RemoteGameState.Ended)
            {
                TriggerGameCompleted();
            }
        }

        /// <summary>
        /// Replays a partner move without recording or relaying it again. PencilEnabled is forced
        /// to the move's type for the duration.
        /// </summary>
        private void OnNewRemoteMove(SudokuMove mv)
        {
            var pencil = PencilEnabled;
            PencilEnabled = false;
            if (mv.IsAnnotation)
            {
                PencilEnabled = mv.IsAnnotation;
                var cell = GetActivateCell(mv.Row, mv.Column);
                if (cell == null)
                {
                    return;
                }

                // The bit is first set to the sender's old state so that the toggle in SetNumber
                // ends on the opposite. For example, if old annotations had 5, clear and re-set
                // it, and SetNumber then clears 5. If they lacked 5, it stays clear and SetNumber
                // sets it.
                cell.ClearAnnotation(mv.Value);

                if (cell.IsSet(mv.OldAnnotations, mv.Value))
                {
                    cell.ToogleAnnotation(mv.Value);
                }
            }

            SetNumber(mv.Value, mv.Row, mv.Column, false, false, false);
            PencilEnabled = pencil;
        }

        private void PushToRemoteBacklog(SudokuMove mv)
        {
            // A move is sent only in co-op games and only when the controller returned one for the
            // push.
            if (RemoteGame != null && mv != null)
            {
                RemoteGame.SendMove(mv);
            }
        }

        public bool PlayerAlreadyPlayChallenge()
        {
            return _playerController.PlayerAlreadyPlayDailyChallenge();
        }

        public void UpdateHintAfterAd()
        {
            // Adds three hints and blocks any further unlock by setting _seenAd.
            HintCount += 3;
            CanUnlockMoreHints = false;
        }

        public void ClearAnnotations()
        {
            var first = false;
            BoardHelper.ProcessBoard(CurrentGame.Board, (c, _, __) =>
            {
                if (c.Annotations != 0)
                {
                    // The first cell with annotations is pushed with the flag false, and every
                    // later one with true.
                    _sudokuController.PushToBacklog(CurrentGame, c, 0, true, first);
                    first = true;
                    c.Annotations = 0;
                }
            });
        }
    }
}
