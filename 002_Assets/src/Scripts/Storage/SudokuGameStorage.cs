/*
 * Persists the current SudokuGame through the injected IStorage as "currSudoku.dat".
 */
using Assets.BrareNia.Storage;
using Assets.Scripts.Model;

namespace Assets.Scripts.Storage
{
    public class SudokuGameStorage : ApplicationDataPathGenericStorage<SudokuGame>
    {
        public SudokuGameStorage(IStorage storage) : base("currSudoku.dat", storage)
        {
        }
    }
}
