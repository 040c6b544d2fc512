/*
 * Turns keyboard input into game view model actions each frame while a game is ongoing. Every key
 * action is skipped while the game is paused. Backspace and Escape are checked first and end the
 * frame's handling. Next come the player's configurable pencil, hint, last-valid-board and eraser
 * keys, read in Start, then arrow/WASD movement on the board, and finally the last typed digit
 * 1–9. ClearCell, GoToLastValidBoard and ProvideHint expose matching actions for UI callbacks.
 */
using Assets.BrareNia.Views;
using Assets.Scripts.Controllers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using Assets.Scripts.ViewModels;
using UnityEngine;

namespace Assets.Scripts.Game
{
    public class GameInputManager : IoView<GameViewModel>
    {
        private PlayerKeyBindings _keys;

        public BoardView Board;

        protected override void Start()
        {
            base.Start();
            // Update reads these bindings every frame, so this lookup must run before the first
            // Update.
            _keys = GetService<PlayerController>().PlayerData.KeyBindings;
        }

        public void ClearCell()
        {
            DataContext.ClearCell(-1,-1,true);
        }

        public void GoToLastValidBoard()
        {
            DataContext.ProcessToLastValidBoard();
        }

        public void ProvideHint()
        {
           DataContext.ShowHint();
        }

        private void Update()
        {
            if (!DataContext.GameOngoing)
                return;

            // Backspace acts on key press (GetKeyDown), while the other keys act on release, and
            // it returns so nothing else is handled that frame.
            if (Input.GetKeyDown(KeyCode.Backspace) && !DataContext.GamePaused)
            {
                // Entering 0 is the same call the eraser key makes further down.
                DataContext.SetNumber(0,-1,-1,true, false, true);
                return;
            }
            // Escape only pauses here, since it is ignored when the game is already paused.
            if(Input.GetKeyUp(KeyCode.Escape) && !DataContext.GamePaused)
            {
                DataContext.TooglePauseState();
                AudioService.Instance.Click();
                return;
            }
            if(Input.GetKeyUp(_keys.Pencil) && !DataContext.GamePaused)
            {
                DataContext.PencilEnabled = !DataContext.PencilEnabled;

                if(DataContext.PencilEnabled)
                {
                    AudioService.Instance.Pencil();
                }else
                {
                    AudioService.Instance.Click();
                }
            }
            if (Input.GetKeyUp(_keys.Hint) && !DataContext.GamePaused)
            {
                DataContext.ShowHint();
            }
             
            if (Input.GetKeyUp(_keys.LastValidBoard) && !DataContext.GamePaused)
            {
                DataContext.ProcessToLastValidBoard();
            }

            if (Input.GetKeyUp(_keys.Eraser) && !DataContext.GamePaused)
            {
                DataContext.SetNumber(0, -1, -1, true, false, true);
            } 

            CheckForMovementKeys();

            // Input.inputString holds the characters typed this frame, and only the last one is
            // used. Example: "37" in one frame enters 7.
            if (!Input.anyKeyDown || string.IsNullOrEmpty(Input.inputString))
                return;

            char value = Input.inputString[Input.inputString.Length - 1];
            if(value >= '1' && value <= '9' && !DataContext.GamePaused)
            {
                // Subtracting '0' turns the character into its digit, so '7' gives 7. With
                // DisableNumberButtonOnComplete on, NumberCounters[number - 1] (index 6 for 7) at
                // zero or less blocks the key.
                int number = value - '0';
                if (number != 0 && DataContext.Settings.DisableNumberButtonOnComplete &&
                    DataContext.NumberCounters[number - 1] <= 0)
                    return ;
                DataContext.SetNumber(number,-1,-1,true,false,true);
            }
        }

        private void CheckForMovementKeys()
        {
            if (DataContext.GamePaused) return;
            bool upKey = Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W);
            bool downKey = Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.S);
            bool leftKey = Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.A);
            bool rightKey = Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.D);
            if (upKey || downKey || leftKey || rightKey)
            {
                // Opposite keys cancel out, and up is negative y. Example: up with right gives x
                // 1, y -1; up with down gives y 0.
                int y = (upKey ? -1 : 0) + (downKey ? 1 : 0);
                int x = (leftKey ? -1 : 0) + (rightKey ? 1 : 0);

                Board.SelectXY(x, y);
            }
        }
    }
}
