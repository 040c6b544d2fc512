namespace Assets.Sudoku.Sudoku.Generator
{
    /// <summary>
    /// Symetry used in sudoku
    /// </summary>
    public enum Symmetry
    {
        /// <summary>
        /// None is first, so the default Symmetry is None.
        /// </summary>
        None,
        Rotational180,
        VerticalMirroring,
        HorizontalMirroring,
        Diagonal,
        AntiDiagonal,
        Random
    }
}
