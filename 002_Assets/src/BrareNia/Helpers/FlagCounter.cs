/*
 * Counts outstanding disables; the flag is active only while the count is zero.
 */
using System;

namespace Assets.BrareNia.Helpers
{
    public class FlagCounter
    {
        private int _disableCount;

        public FlagCounter(bool value = true)
        {
            if (!value)
                _disableCount++;
        }

        public bool IsActive
        {
            get { return _disableCount == 0; }
            // Two false assignments need two true ones to reactivate, and extra true assignments
            // never push the count below zero.
            set
            {
                if (value)
                    _disableCount = Math.Max(0, _disableCount - 1);
                else
                    _disableCount++;
            }
        }


        public static implicit operator bool(FlagCounter d)
        {
            return d.IsActive;
        }
    }
}
