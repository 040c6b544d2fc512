using UnityEngine;

namespace Assets.BrareNia.Helpers
{
    public static class RandomHelpers
    {
        public static bool Get5050()
        {
            // The integer Range excludes 100, so 50 of the 100 values (50 to 99) give true.
            return UnityEngine.Random.Range(0, 100) >= 50;
        }
    }
}
