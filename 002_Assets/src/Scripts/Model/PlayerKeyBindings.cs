using UnityEngine;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// The keys the player chose for the game's tools.
    /// </summary>
    public class PlayerKeyBindings
    {
        public PlayerKeyBindings()
        {
            Pencil = KeyCode.P;
            Hint = KeyCode.H;
            LastValidBoard = KeyCode.L;
            Eraser = KeyCode.E;
        }

        public KeyCode Pencil { get; set; }

        public KeyCode Hint { get; set; }

        public KeyCode LastValidBoard { get; set; }

        public KeyCode Eraser { get; set; }
    }
}
