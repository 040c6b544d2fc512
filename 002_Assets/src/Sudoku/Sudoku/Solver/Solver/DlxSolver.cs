/*
 * Tells whether a puzzle, given as a flat array of cells row by row, has no, one or several
 * solutions, using an exact-cover search over dancing links. The constructor builds the matrix
 * once, and each Solve call reuses it. Each call covers the givens, runs Search, then uncovers the
 * givens in reverse so the links end as they began.
 */
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Sudoku.Sudoku.Solver.Solver
{
    /// <summary>
    /// Brute-force solver: the puzzle as an exact-cover problem (every cell, and every digit in every row, column and
    /// box, exactly once) searched with dancing links. Counts solutions up to maxSolutions.
    /// </summary>
    public class DlxSolver : IBruteForceSolver
    {
        private readonly int _dimension;
        private readonly int _unit;
        private readonly int _grid;
        private readonly int _maxSolutions;

        // Node links; node 0 is the root, nodes 1..columns the column headers, then four nodes a candidate row.
        private readonly int[] _left, _right, _up, _down, _column, _rowOf;
        /// <summary>
        /// Live rows in each column, read by Search to branch on the most constrained column; Cover
        /// and Uncover keep it current.
        /// </summary>
        private readonly int[] _size;
        /// <summary>
        /// True while a column header is unlinked; Solve checks it to catch a given whose
        /// constraint an earlier given already filled.
        /// </summary>
        private readonly bool[] _covered;
        /// <summary>
        /// First node of each candidate row; its four nodes are contiguous, in the order cell,
        /// row-digit, column-digit, box-digit.
        /// </summary>
        private readonly int[] _rowFirstNode;

        /// <summary>
        /// Node chosen at each depth; each choice fills one cell, so grid slots are enough.
        /// </summary>
        private readonly int[] _chosen;
        /// <summary>
        /// First solution found, as digits by cell; cells that were given stay 0 here.
        /// </summary>
        private int[] _solution;
        private int _solutions;

        public DlxSolver(int dimension, int maxSolutions)
        {
            _dimension = dimension;
            _unit = dimension * dimension;
            _grid = _unit * _unit;
            _maxSolutions = maxSolutions;

            // For 9x9 (dimension 3) this gives 324 constraint columns, 729 candidate rows and 1 +
            // 324 + 2916 = 3241 nodes.
            var columns = 4 * _grid;
            var rows = _grid * _unit;
            var nodes = 1 + columns + 4 * rows;
            _left = new int[nodes];
            _right = new int[nodes];
            _up = new int[nodes];
            _down = new int[nodes];
            _column = new int[nodes];
            _rowOf = new int[nodes];
            _size = new int[columns + 1];
            _covered = new bool[columns + 1];
            _rowFirstNode = new int[rows];
            _chosen = new int[_grid];

            for (var c = 0; c <= columns; c++)
            {
                _left[c] = c == 0 ? columns : c - 1;
                _right[c] = c == columns ? 0 : c + 1;
                _up[c] = c;
                _down[c] = c;
                _column[c] = c;
            }

            var node = columns + 1;
            for (var row = 0; row < rows; row++)
            {
                // The candidate row index is cell * unit + digit, with digit 0-based. In 9x9, row
                // 94 is cell 10 with digit 5, at r 1, c 1, box 0, and it gets nodes in columns 11,
                // 95, 176 and 248.
                var cell = row / _unit;
                var digit = row % _unit;
                var r = cell / _unit;
                var c = cell % _unit;
                var box = (r / _dimension) * _dimension + c / _dimension;
                var first = node;
                _rowFirstNode[row] = first;
                AddNode(node++, 1 + cell, row);
                AddNode(node++, 1 + _grid + r * _unit + digit, row);
                AddNode(node++, 1 + 2 * _grid + c * _unit + digit, row);
                AddNode(node++, 1 + 3 * _grid + box * _unit + digit, row);
                for (var i = 0; i < 4; i++)
                {
                    // Closes the four nodes into a ring: for i = 0, left is first + 3 and right is
                    // first + 1.
                    _left[first + i] = first + (i + 3) % 4;
                    _right[first + i] = first + (i + 1) % 4;
                }
            }
        }

        /// <summary>
        /// Answers 0 (no solution), 1 (one, written into puzzle) or 2 (several). A board whose givens clash has none.
        /// </summary>
        public int Solve(int[] puzzle)
        {
            _solutions = 0;
            _solution = null;
            var givens = new int[_grid];
            var givenCount = 0;
            var clash = false;
            // A given whose column is already covered clashes with an earlier given in its cell,
            // row, column or box. A value outside 1 to unit also counts as a clash.
            for (var cell = 0; cell < _grid && !clash; cell++)
            {
                var value = puzzle[cell];
                if (value == 0)
                {
                    continue;
                }
                if (value < 0 || value > _unit)
                {
                    clash = true;
                    break;
                }
                var row = cell * _unit + value - 1;
                var first = _rowFirstNode[row];
                for (var i = 0; i < 4; i++)
                {
                    if (_covered[_column[first + i]])
                    {
                        clash = true;
                    }
                }
                // Only rows actually selected are recorded, so the unwinding below undoes exactly
                // those, even when a clash ends the loop early.
                if (!clash)
                {
                    SelectRow(first);
                    givens[givenCount++] = first;
                }
            }

            if (!clash)
            {
                Search(0);
            }

            // Reverse order matters: dancing links restore only when covers are undone last first,
            // and the next call relies on the restored matrix.
            for (var i = givenCount - 1; i >= 0; i--)
            {
                UnselectRow(givens[i]);
            }

            if (clash || _solutions == 0)
            {
                return SudokuSolverConstants.NoSolution;
            }
            if (_solutions == 1)
            {
                for (var cell = 0; cell < _grid; cell++)
                {
                    // Givens keep their values, so the 0 entries _solution holds for them are
                    // never copied.
                    if (puzzle[cell] == 0)
                    {
                        puzzle[cell] = _solution[cell];
                    }
                }
                return SudokuSolverConstants.UniqueSolution;
            }
            return SudokuSolverConstants.MultipleSolutions;
        }

        private void AddNode(int node, int column, int row)
        {
            _column[node] = column;
            _rowOf[node] = row;
            // Appends the node at the bottom of the column's ring. Rows are added in ascending
            // order, so Search tries a cell's digits lowest first.
            _up[node] = _up[column];
            _down[node] = column;
            _down[_up[column]] = node;
            _up[column] = node;
            _size[column]++;
        }

        private void Search(int depth)
        {
            if (_right[0] == 0)
            {
                _solutions++;
                if (_solution == null)
                {
                    _solution = new int[_grid];
                    // Only the first solution is kept. Decoding row 94 in 9x9 writes digit 5 into
                    // cell 10.
                    for (var i = 0; i < depth; i++)
                    {
                        var row = _rowOf[_chosen[i]];
                        _solution[row / _unit] = row % _unit + 1;
                    }
                }
                return;
            }

            // Picks the column with the fewest live rows, keeping the first on ties; an empty
            // column is a dead end.
            var best = _right[0];
            for (var c = _right[best]; c != 0; c = _right[c])
            {
                if (_size[c] < _size[best])
                {
                    best = c;
                }
            }
            if (_size[best] == 0)
            {
                return;
            }

            Cover(best);
            // Stops trying rows once the count reaches _maxSolutions, so with 2 the search ends at
            // a second solution.
            for (var node = _down[best]; node != best && _solutions < _maxSolutions; node = _down[node])
            {
                _chosen[depth] = node;
                for (var other = _right[node]; other != node; other = _right[other])
                {
                    Cover(_column[other]);
                }
                Search(depth + 1);
                for (var other = _left[node]; other != node; other = _left[other])
                {
                    Uncover(_column[other]);
                }
            }
            Uncover(best);
        }

        private void SelectRow(int first)
        {
            for (var i = 0; i < 4; i++)
            {
                Cover(_column[first + i]);
            }
        }

        private void UnselectRow(int first)
        {
            for (var i = 3; i >= 0; i--)
            {
                Uncover(_column[first + i]);
            }
        }

        private void Cover(int column)
        {
            // Unlinks the header from the header ring, then drops every row through this column
            // from its other columns and lowers their sizes. The dropped nodes keep their own
            // links, which Uncover uses to put them back.
            _covered[column] = true;
            _right[_left[column]] = _right[column];
            _left[_right[column]] = _left[column];
            for (var row = _down[column]; row != column; row = _down[row])
            {
                for (var node = _right[row]; node != row; node = _right[node])
                {
                    _up[_down[node]] = _up[node];
                    _down[_up[node]] = _down[node];
                    _size[_column[node]]--;
                }
            }
        }

        private void Uncover(int column)
        {
            // Walks up and left, the exact reverse of Cover's down and right, restoring sizes and
            // vertical links before relinking the header.
            for (var row = _up[column]; row != column; row = _up[row])
            {
                for (var node = _left[row]; node != row; node = _left[node])
                {
                    _size[_column[node]]++;
                    _up[_down[node]] = node;
                    _down[_up[node]] = node;
                }
            }
            _right[_left[column]] = column;
            _left[_right[column]] = column;
            _covered[column] = false;
        }
    }
}
