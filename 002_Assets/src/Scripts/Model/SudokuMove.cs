namespace Assets.Scripts.Model
{
    /// <summary>
    /// A change of one cell, kept in the game's backlog for undo and redo and sent to the other player in coop.
    /// </summary>
    public class SudokuMove
    {
        public int MoveId { get; set; }

        public int Row { get; set; }

        public int Column { get; set; }

        public int Value { get; set; }

        public int OldValue { get; set; }

        public int OldAnnotations { get; set; }

        public bool IsAnnotation { get; set; }

        /// <summary>
        /// Made by the game on the player's behalf (annotations cleared after a move); undo and redo skip over it.
        /// </summary>
        public bool IsSystemGenerated { get; set; }
    }
}
