using System.Collections.Generic;

namespace Assets.Sudoku.Sudoku.Solver.Data
{
    /// <summary>
    /// The digits each cell may still take, one bit mask a cell (bit n-1 for digit n), addressed by row and column.
    /// </summary>
    public class Candidates
    {
        private readonly int _dimension;
        private readonly int _unit;
        private readonly int[] _masks;

        /// <summary>
        /// Every cell starts with every digit, or with none when empty is true.
        /// </summary>
        public Candidates(int dimension, bool empty)
        {
            _dimension = dimension;
            _unit = dimension * dimension;
            _masks = new int[_unit * _unit];
            var all = (1 << _unit) - 1;
            for (var i = 0; i < _masks.Length; i++)
            {
                _masks[i] = empty ? 0 : all;
            }
        }

        /// <summary>
        /// Candidates of a puzzle indexed [column][row]: a given cell has none, an empty one every digit its row,
        /// column and box don't hold.
        /// </summary>
        public Candidates(int dimension, int[][] puzzle) : this(dimension, false)
        {
            for (var row = 0; row < _unit; row++)
            {
                for (var col = 0; col < _unit; col++)
                {
                    var value = puzzle[col][row];
                    if (value > 0)
                    {
                        Clear(row, col);
                        RemoveFromAllRegions(value, row, col);
                    }
                }
            }
        }

        public int Count(int row, int col)
        {
            var mask = _masks[row * _unit + col];
            var count = 0;
            while (mask != 0)
            {
                mask &= mask - 1;
                count++;
            }
            return count;
        }

        public bool Contains(int value, int row, int col)
        {
            return (_masks[row * _unit + col] & (1 << (value - 1))) != 0;
        }

        public void Add(int value, int row, int col)
        {
            _masks[row * _unit + col] |= 1 << (value - 1);
        }

        /// <summary>
        /// Removes a digit from a cell; true when the cell held it.
        /// </summary>
        public bool Remove(int value, int row, int col)
        {
            if (!Contains(value, row, col))
            {
                return false;
            }
            _masks[row * _unit + col] &= ~(1 << (value - 1));
            return true;
        }

        public void Clear(int row, int col)
        {
            _masks[row * _unit + col] = 0;
        }

        /// <summary>
        /// Removes a digit from every cell of the row, column and box of the given cell.
        /// </summary>
        public void RemoveFromAllRegions(int value, int row, int col)
        {
            var boxRow = row - row % _dimension;
            var boxCol = col - col % _dimension;
            for (var i = 0; i < _unit; i++)
            {
                Remove(value, row, i);
                Remove(value, i, col);
                Remove(value, boxRow + i / _dimension, boxCol + i % _dimension);
            }
        }

        /// <summary>
        /// The lowest digit of a cell, or 0 when it has none.
        /// </summary>
        public int GetFirst(int row, int col)
        {
            for (var value = 1; value <= _unit; value++)
            {
                if (Contains(value, row, col))
                {
                    return value;
                }
            }
            return 0;
        }

        /// <summary>
        /// The digits of a cell in ascending order.
        /// </summary>
        public int[] GetAsArray(int row, int col)
        {
            var values = new int[Count(row, col)];
            var index = 0;
            for (var value = 1; value <= _unit; value++)
            {
                if (Contains(value, row, col))
                {
                    values[index++] = value;
                }
            }
            return values;
        }

        public HashSet<int> GetAsSet(int row, int col)
        {
            return new HashSet<int>(GetAsArray(row, col));
        }
    }
}
