using System;
using System.Collections.Generic;
using System.Linq;
using Assets.BrareNia.Core;
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Sudoku.Sudoku.Solver.Util
{
	public class Algorithms
	{
		public Algorithms()
		{
		}

		/// <summary>
		/// One per thread, so that puzzles made in the background don't draw from the one a seeded puzzle is made
		/// with; seeded from the clock at first use. ChangeRandom replaces the generator when results must be repeatable.
		/// </summary>
		[ThreadStatic]
		private static IoRandom _randomInstance;

		private static IoRandom RandomInstance
		{
			get { return _randomInstance ?? (_randomInstance = new IoRandom((int)DateTime.Now.Ticks)); }
		}
		private static readonly Pair EmptyPair = new Pair(0, 0);

		public static void ChangeRandom(int seed)
		{
			_randomInstance = new IoRandom(seed);
		}
		
		public static void InitRandom()
		{
			// Only the low 16 bits of the ticks are kept, so the seed ranges from 0 to 65535.
			var seed = (int)DateTime.Now.Ticks & 0x0000FFFF;
			_randomInstance = new IoRandom(seed);
		}

		/// <summary>
		/// Draws a new seed from the shared generator and reseeds the generator with it, so the seed remakes what follows.
		/// </summary>
		public static int GenerateNewSeedAndResetRandom()
        {
			var seed = RandomInstance.Next();
			ChangeRandom(seed);
			return seed;
		}

		/// <summary>
		/// In place. Every position is swapped with a random position anywhere in the array.
		/// </summary>
		public static void Shuffle(int[] array)
		{
			for (var x = 0; x < array.Length; x++)
			{
				var swap = RandomInstance.Next(array.Length);
				var temp = array[swap];
				array[swap] = array[x];
				array[x] = temp;
			}
		}

		/// <summary>
		/// board needs at least unit * unit entries. Entry k goes to ret[k % unit][k / unit], so
		/// each run of unit values fills one row of a [column][row] grid. With unit 9, entry 11
		/// lands at ret[2][1].
		/// </summary>
		public static int[][] FromIntArrayBoard(int[] board, int unit)
		{
			int[][] ret = new int[unit][];
			for (int i = 0; i < unit; i++)
			{
				ret[i] = new int[unit];
			}

			int boardIndex = 0;
			for (int column = 0; column < unit; column++)
			{
				for (int row = 0; row < unit; row++)
				{
					ret[row][column] = board[boardIndex++];
				}
			}

			return ret;
		}

        public const int NakedSubsetStrategy = 0;
		public const int HiddenSubsetStrategy = 1;
		
		/// <summary>
		/// Returns every combination of subsetSize pairs in ascending index order. For example, 4
		/// cells taken 2 at a time give 6 lists. A size larger than the count gives an empty
		/// result.
		/// </summary>
		public static List<List<Pair>> FindAllSubsets(List<Pair> pairs, int subsetSize)
		{
			List<List<Pair>> subsets = new List<List<Pair>>();
			
			// Scratch buffer of placeholder entries, overwritten slot by slot during the
			// recursion.
			var buffer = EmptyPairs(pairs.Count);
			FindSubsets(subsets, pairs, buffer, subsetSize, 0, 0);

			return subsets;
		}

		private static List<Pair> EmptyPairs(int size)
		{
			var ret = new List<Pair>(size);
			for (var i = 0; i < size; i++)
			{
				ret.Add(EmptyPair);
			}

			return ret;
		}
		
		/// <summary>
		/// filledCount counts the slots filled so far and startIndex is the next index allowed. Passing j + 1 keeps
		/// indices increasing, so no combination repeats in another order.
		/// </summary>
		private static void FindSubsets(List<List<Pair>> subsets, List<Pair> pairs, List<Pair> buffer, int subsetSize, 
			int filledCount, int startIndex)
		{
			if (filledCount == subsetSize)
			{
				// The buffer is copied because later branches overwrite it.
				var subset = EmptyPairs(subsetSize);
				for (var i = 0; i < subsetSize; i++)
				{
					subset[i] = buffer.ElementAt(i);
				}
				subsets.Add(subset);
			}
			else
			{
				for (var j = startIndex; j < pairs.Count; j++)
				{
					buffer[filledCount] = pairs.ElementAt(j);
					FindSubsets(subsets, pairs, buffer, subsetSize, filledCount + 1, j + 1);
				}
			}
		}
	}
}
