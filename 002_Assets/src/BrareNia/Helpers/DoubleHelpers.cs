/*
 * Tells whether a number has no fractional part: 3.0 gives true, 2.5 gives false, and NaN gives
 * false.
 */
using System;

namespace Assets.BrareNia.Helpers
{
    public static class DoubleHelpers
    {
        public static bool IsInteger(this double d)
        {
            if (d == Math.Floor(d))
                return true;
            return false;
        }

        public static bool IsInteger(this float d)
        {
            if (d == Math.Floor(d))
                return true;
            return false;
        }
    }
}
