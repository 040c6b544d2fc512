/*
 * Drives the 9x9 board of cell views from the game view model's events: game start binds each view
 * to its model cell, a new number updates a cell and the highlights around it, game end locks
 * every cell, and pause changes screen sleep. Selection lives in SelectedCell, mirrored into the
 * view model, and old highlights are cleared before new ones are drawn.
 */
using System;
using Assets.BrareNia.Views;
using Assets.Scripts.Helpers;
using Assets.Scripts.ViewModels;
using UnityEngine;

namespace Assets.Scripts.Game.ViewControllers
{
    public class GameViewController : IoView<GameViewModel>
	{
		public GameObject DailyChallenge;

		public BoardView Board;
		public NumbersView Numbers;


		public CellView[,] CurrentBoard { get; private set; }
		public CellView SelectedCell { get; set; }

		/// <summary>
		/// Handlers are attached before the board is drawn; GameStart reuses this board and only
		/// redraws when CurrentBoard is null.
		/// </summary>
		protected override void Awake()
		{
		    base.Awake();

		    DataContext.GameStart += DataContext_GameStart;
			DataContext.NewNumber += DataContext_NewNumber;
			DataContext.GameEnd += DataContext_GameEnd;
            DataContext.GamePauseStateChanged += DataContext_GamePauseStateChanged;


			CurrentBoard = Board.DrawBoard ();
			Numbers.Show();
		}

        private void DataContext_GamePauseStateChanged(bool paused)
        {
            UpdateScreenTimeout(!paused);
        }

        /// <summary>
        /// The screen is kept awake only when the BlockScreenLock setting is on and the game is
        /// running; otherwise the system sleep setting is restored.
        /// </summary>
        private void UpdateScreenTimeout(bool gameRunning)
        {
            var to = SleepTimeout.SystemSetting;
            if (DataContext.Settings.BlockScreenLock && gameRunning)
            {
                to = SleepTimeout.NeverSleep;
            }
            Screen.sleepTimeout = to;
        }

        private void DataContext_GameEnd(object sender, EventArgs e)
		{
			Board.CellSelected(SelectedCell);

			for (int i = 0; i < 9; i++)
			{
				for (int j = 0; j < 9; j++)
				{
					CurrentBoard [i, j].Lock ();
				}
			}
            UpdateScreenTimeout(false);
		}

		private void DataContext_NewNumber(object sender, SetNumberEventArgs e)
		{
			// Out-of-range coordinates, such as a row of -1, make GetCell return null, so the
			// number goes to the selected cell instead; the old value is read before SetValue so
			// the highlight pass below can find cells showing it.
			var cell = GetCell (e.Row, e.Column) ?? SelectedCell;
		    var oldValue = cell.CurrentValue;
            if (cell)
			    cell.SetValue (e.Value, e.Local);
            e.Local = e.Local || cell == SelectedCell;
            if (e.Local && DataContext.Settings.HighlightSameValues && oldValue != cell.CurrentValue)
            {
                // Example: a cell going from 5 to 7 clears highlights on other 5s and highlights
                // the 7s; 0 counts as empty and is skipped on both sides.
                CurrentBoard.ProcessBoard((c, _, __) =>
                {
                    if (c == cell) return;
                    if (c.CurrentValue == oldValue && oldValue != 0)
                        c.Unselect();

                    // order of events can mess the current cell up, so just checking value isn't enough.
                    if (c.CurrentValue == cell.CurrentValue && c.CurrentValue != 0)
                        c.ContextSelect(CellView.ContextSelectType.Highlight);
                });
            }

			ProcessNewValue (cell, e.Local);
		}

        private void ProcessNewValue(CellView cell, bool isLocal)
	    {
            // Visits the cell's square, then its row and column; error and context highlights are
            // drawn only for local changes, while annotation clearing runs for every change, after
            // which the pad's counters are refreshed.
            CurrentBoard.ProcessAdjacent((c, isInSquare) =>
			{
                if (isLocal)
                {
                    HighlightErrorIfSameValue(cell, c);
                    ContextSelectCell(c, isInSquare);
                }

                if (DataContext.Settings.AutoDeleteAnnotations)
                    DataContext.CheckIfAnnotationClearIsNeeded(cell.SudokuCell, c.SudokuCell);
			}, cell.Row, cell.Column);
            Numbers.CheckForNumberCompletation();
        }

        public void HighlightErrorIfSameValue(CellView activeCell, CellView c)
        {
            if (!DataContext.Settings.ShowBoardErrors)
                return;

            // Compares model values rather than the views' CurrentValue, and clears the error mark
            // when the values differ or are 0.
            if (c.SudokuCell.Value == activeCell.SudokuCell.Value && c.SudokuCell.Value != 0)
                c.ContextSelect(CellView.ContextSelectType.Error);
            else
                c.ClearError();
        }

        private CellView GetCell(int row, int col)
		{
		    if (row < 0 || col < 0) return null;
            if (row >= 9 || col >= 9) return null;

			return CurrentBoard [row, col];
		}

	    private void DataContext_GameStart(object sender, EventArgs e)
		{
			DailyChallenge.SetActive (DataContext.CurrentGame.IsDailyChallenge);

            // We need to box game in an if because restart needs to create a new board
            if (CurrentBoard == null)
                CurrentBoard = Board.DrawBoard();

            // Clears the previous selection's highlights while SelectedCell still points at it.
            if (SelectedCell != null)
            {
                 UnselectCurrentCellAdjacent();
                 SelectedCell = null;
            }

            CurrentBoard.ProcessBoard((cell, r, c) => 
			{
				cell.SetSudokuCell (DataContext.CurrentGame.Board [r, c]);
			});
			Numbers.Show ();
		    Numbers.CheckForNumberCompletation();
            UpdateScreenTimeout(true);
		}

        private void DestroyBoard()
        {
              foreach (var cell in CurrentBoard)
            {
                Destroy(cell.gameObject);
            }
            CurrentBoard = null;
            SelectedCell = null;
        }

        /// <summary>
        /// Works as a toggle: picking the selected cell again clears the selection here and in the
        /// view model; any other cell becomes selected, its square, row and column are
        /// context-selected and error-checked, and for a nonzero value every same-value cell is
        /// highlighted.
        /// </summary>
        public void CellSelected(CellView cell)
        {
            var isAlreadySelected = cell == SelectedCell;

            if (SelectedCell != null)
                UnselectCurrentCellAdjacent();

            if (isAlreadySelected)
            {
                SelectedCell = null;
                DataContext.SelectedCell = null;
                return;
            }

            SelectedCell = cell;
            DataContext.SelectedCell = cell.SudokuCell;

            CurrentBoard.ProcessAdjacent((c, isInSquare) =>
            {
                ContextSelectCell(c, isInSquare);
                HighlightErrorIfSameValue(cell, c);
            }, cell.Row, cell.Column);

            if (cell.CurrentValue != 0 && DataContext.Settings.HighlightSameValues)
            {
                CurrentBoard.ProcessBoard((cel, row, col) =>
                {
                    if (cel == cell)
                        return;
                    if (cel.CurrentValue == cell.CurrentValue)
                        cel.ContextSelect(CellView.ContextSelectType.Highlight);
                });
            }

            cell.Select();
        }

        private void ContextSelectCell(CellView c, bool isInSquare)
        {
            if (DataContext.Settings.HighlightBoard)
                c.ContextSelect(isInSquare ? CellView.ContextSelectType.Square : CellView.ContextSelectType.RowOrColumn);
        }

        /// <summary>
        /// Reads SelectedCell's value and position, so it must run before SelectedCell is replaced
        /// or nulled; the same-value pass also reaches the selected cell itself.
        /// </summary>
        private void UnselectCurrentCellAdjacent()
        {
             SelectedCell.Unselect();
            if (SelectedCell.CurrentValue != 0)
            {
                CurrentBoard.ProcessBoard((cel, row, col) =>
                {
                    if (cel.CurrentValue == SelectedCell.CurrentValue)
                        cel.Unselect();
                });
            }

             CurrentBoard.ProcessAdjacent((c, isInSquare) => c.Unselect(), SelectedCell.Row, SelectedCell.Column);
        }

        /// <summary>
        /// Resets the held number, then reuses CellSelected's toggle path to deselect the current
        /// cell.
        /// </summary>
        public void ClearSelectedCell()
        {
            DataContext.HoldNumber = -1;
            if (SelectedCell != null)
                CellSelected(SelectedCell);
        }
    }
}
