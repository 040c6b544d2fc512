/*
 * Picks a uniformly random element, or the default value when the sequence is empty. The sequence
 * is enumerated twice.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.BrareNia.Helpers
{
    public static  class CollectionExtensions
    {
        public static T Random<T>(this IEnumerable<T> elems)
        {
            var count = elems.Count();
            if (count == 0) return default(T);
            return elems.ElementAt(UnityEngine.Random.Range(0, count));
        }
    }
}
