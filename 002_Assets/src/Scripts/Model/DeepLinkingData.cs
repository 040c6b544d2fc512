/*
 * Plain property bag for a coop match code, a seed kept as text, a Grading and a daily-challenge
 * flag.
 */
using Assets.Sudoku.Sudoku.Solver.Data;

namespace Assets.Scripts.Model
{
    public class DeepLinkingData
    {
        public DeepLinkingData()
        {
        }

        public string CoopMatchCode { get; set; }
        public string Seed { get; set; }
        public Grading Grading { get; set; }
        public bool IsDailyChallenge { get; set; }
    }
}
