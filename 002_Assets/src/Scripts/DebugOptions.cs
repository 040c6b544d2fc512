/*
 * Debug helper for the game scene: it can start a very easy game on its own, fill board cells from
 * the stored solution, mirror the pencil toggle into the view model and show the plays counter. It
 * reaches the shared GameViewModel through SimpleIoc and drives it directly.
 */
using Assets.Scripts.Helpers;
using System.Collections;
using Assets.Scripts.ViewModels;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine;
using Assets.Scripts.Model;
using UnityEngine.UI;
using Assets.BrareNia.Ioc;

namespace Assets.Scripts
{
    public class DebugOptions : MonoBehaviour
    {
        public bool AutoStart;
        public Text PlaysLeft;
        public Toggle toggle;
        private GameViewModel _vm;

        void Start()
        {
            _vm = SimpleIoc.Default.GetInstance<GameViewModel>();
            // With AutoStart set, the game starts from the level selection page a tenth of a
            // second later, so sibling pages have run their own Start first.
            if (AutoStart)
            {
                StartCoroutine(AutoStartAfterX());
            }
        }

        IEnumerator AutoStartAfterX()
        {
            yield return new WaitForSeconds(0.1f);
            // Looks up the LevelSelectionPage among the siblings under this object's parent, so
            // that page must be in the same hierarchy.
            transform.parent.GetComponentInChildren<Pages.LevelSelectionPage>().StartGame(Grading.VeryEasy);
        }

        public void StartGame()
        {
            _vm.StartGame(Grading.VeryEasy, null);
        }

        /// <summary>
        /// Start may not have run yet when this is invoked, so the view model is fetched lazily
        /// here.
        /// </summary>
        public void Autosolvegame()
        {
            if (_vm == null)
            {
                _vm = SimpleIoc.Default.GetInstance<GameViewModel>();
            }
            var game = _vm.CurrentGame;

            int boardLength = game.Board.GetLength(0);
            int firstEmptyRow = -1;
            int firstEmptyColumn = -1;
            // Walks the board row by row. Empty cells past the first one found get the puzzle's
            // stored solution value through SetNumber, so they go through the same view model path
            // as a played number.
            for (int r = 0; r < boardLength; r++)
            {
                for (int c = 0; c < boardLength; c++)
                {
                    if (firstEmptyColumn == -1 && game.Board[r, c].Value == 0)
                    {
                        firstEmptyColumn = c;
                        firstEmptyRow = r;
                    }
                    else if(game.Board[r, c].IsEmpty)
                    {
                        _vm.SetNumber(game.Puzzle.Solution[r, c], r, c, false, false, true);
                    }
                }
            }

            if (firstEmptyRow == -1)
                return;
            var missingValue = game.Puzzle.Solution[firstEmptyRow, firstEmptyColumn];
        }

        public void PencilChanged(bool b)
        {
            // The bool argument is unused; the toggle's own isOn state is what reaches the view
            // model.
            _vm.PencilEnabled = toggle.isOn;
        }

        void Update()
        {
            if (_vm.CurrentGame != null)
            {
                PlaysLeft.text = _vm.CurrentGame.NumberOfPlays.ToString();
            }
        }
    }
}
