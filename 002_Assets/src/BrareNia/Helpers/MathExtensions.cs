/*
 * Remainder that is never negative for positive m: -1 mod 3 gives 2.
 */
namespace Assets.BrareNia.Helpers
{
    public static class MathExtensions
    {
        public static int Mod(this int x, int m)
        {
            var r = x%m;
            return r < 0 ? r + m : r;
        }
    }
}
