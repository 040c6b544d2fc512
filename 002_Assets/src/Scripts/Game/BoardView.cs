/*
 * Builds the 9x9 grid of CellView objects from a prefab and turns cell taps and directional moves
 * into selections on the GameViewController. It keeps the created cells in _board, so DrawBoard
 * has to run before SelectXY can move the selection. It also gives cells a way to act on the row,
 * column and square around a cell.
 */
using Assets.BrareNia.Views;
using Assets.Scripts.Game.ViewControllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Pages;
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.BrareNia.Resources;
using Assets.BrareNia.Ioc;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Game
{
    public class BoardView : IoView<GameViewModel>
    {        
        public GameObject CellPrefab;
        public GameObject Container;
        public GridLayoutGroup Parent;
        public GameViewController GameViewController;
        private IScreenService _screenService;
        private CellView[,] _board;

        /// <summary>
        /// Subscribes to screen size changes here; OnDestroy unsubscribes only when the service was
        /// obtained, since Start may not have run.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            _screenService = GetService<IScreenService>();
            _screenService.ScreenSizeChanged += BoardView_ScreenSizeChanged;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_screenService != null)
                _screenService.ScreenSizeChanged -= BoardView_ScreenSizeChanged;
        }

        /// <summary>
        /// Each cell is named "row column", given a back reference to this view and its
        /// coordinates, and then activated. The prefab itself is deactivated afterwards, so the
        /// template stays hidden while its clones stay visible.
        /// </summary>
        public CellView[,] DrawBoard()
        {
            var board = new CellView[9, 9];
            for (int row = 0; row < 9; row++)
            {
                for (int column = 0; column < 9; column++)
                {
                    var instance = Instantiate(CellPrefab, Parent.transform);
                    instance.name = row + " " + column;
                    var cell = instance.GetComponent<CellView>();
                    board[row, column] = cell;

                    cell.BoardView = this;
                    cell.Row = row;
                    cell.Column = column;
                    cell.gameObject.SetActive(true);
                }
            }

            CellPrefab.SetActive(false);

            _board = board;
            
            return board;
        }
        
        void BoardView_ScreenSizeChanged(object sender, EventArgs e)
        {
        }

        public void CellSelected(CellView cell)
        {
            // Compared before the controller call because that call can change SelectedCell. When
            // the tapped cell was already selected, the EventSystem focus is also cleared.
            var isUnselected = cell == GameViewController.SelectedCell;
            GameViewController.CellSelected(cell);

            if (isUnselected)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }

        public void ApplyToAdjacent(CellView cell, Action<CellView, CellView.ContextSelectType> doAction)
        {
            // Adapts the helper's isSquare flag to the cell highlight type: true gives Square and
            // false gives RowOrColumn.
            BoardHelper.ProcessAdjacent(GameViewController.CurrentBoard, (c, isSquare) => doAction(c, isSquare ? CellView.ContextSelectType.Square : CellView.ContextSelectType.RowOrColumn), cell.Row, cell.Column);
        }
        
        /// <summary>
        /// xinc moves along columns and yinc along rows. With nothing selected, cell [0,0] is
        /// picked whatever the increments are. A move off the grid does nothing; for example, from
        /// row 8 with yinc 1, row becomes 9 and the loop body never runs. The loop with break acts
        /// as a single bounds check.
        /// </summary>
        public void SelectXY(int xinc, int yinc)
        {
            if (GameViewController.SelectedCell == null)
            {
                CellSelected(_board[0, 0]);
                return;
            }
            var currSelected = GameViewController.SelectedCell;
            var row = currSelected.Row + yinc;
            var column = currSelected.Column + xinc;
            while(row >= 0 && row < 9 && column >= 0 && column < 9)
            {
                CellSelected(_board[row, column]);
                break;
            }
        }
    }
}
