/*
 * One row in the lobby list: Init stores the room and owning lobby and shows the room's grading,
 * and OnClicked hands the room back to the lobby.
 */
using System;
using Assets.BrareNia.Views;
using Assets.BrareNiaSparks.Responses.Match;
using Assets.Scripts.Helpers;
using Assets.Sudoku.Sudoku.Solver.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Components
{
    /// <summary>
    /// View created at runtime by the <see cref="LobbyView"/>
    /// </summary>
    public class RoomView : IoView
    {
        public Text GradingText;

        public void Init(SudokuRoom room, LobbyView lobby)
        {
            _lobby = lobby;
            _room = room;

            // The room's grading string is parsed by enum name, and Enum.Parse throws when it
            // matches no Grading member.
            GradingText.text = StringResources.GetLocalisedString((Grading)Enum.Parse(typeof(Grading), room.Grading));
        }


        private LobbyView _lobby;
        private SudokuRoom _room;


        /// <summary>
        /// Init must have run first, since _lobby is only assigned there.
        /// </summary>
        public void OnClicked()
        {
            _lobby.RoomSelected(_room);
        }
    }
}
