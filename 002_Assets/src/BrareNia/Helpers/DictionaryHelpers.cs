/*
 * Counting and lookup helpers for dictionaries, including observable ones.
 */
using System.Collections.Generic;
using Assets.BrareNia.ComponentModel;

namespace Assets.BrareNia.Helpers
{
    public static class DictionaryHelpers
    {
        /// <summary>
        /// A missing key is first stored as startValue and then incremented, so the first call with
        /// the default stores 1.
        /// </summary>
        public static void AddAndIncrement<Key>(this Dictionary<Key, int> dict, Key k, int startValue = 0)
        {
            if (!dict.ContainsKey(k))
            {
                dict.Add(k, startValue);
            }
            dict[k]++;
        }


        public static bool ContainsBiggerThanZero<Key>(this Dictionary<Key, int> dict, Key k)
        {
            // A missing key counts as zero.
            return dict.Get(k, 0) > 0;
        }

        public static void AddAndIncrementObservable<Key>(this ObservableDictionary<Key, int> dict, Key k, int startValue = 0)
        {
            dict.AddAndIncrement(k, startValue);
            // One change notification is raised after the count is updated.
            dict.RaisePropertyChanged();
        }

        public static void AddOrUpdate<Key, Value>(this ObservableDictionary<Key, Value> dict, Key k, Value v)
        {
            if (!dict.ContainsKey(k))
            {
                dict.Add(k, v);
                return;
            }
            dict[k] = v;
        }

        /// <summary>
        /// Returns the given default instead of throwing when the key is missing.
        /// </summary>
        public static Value Get<Key, Value>(this Dictionary<Key, Value> dict, Key k, Value @default)
        {
            Value val;
            if (dict.TryGetValue(k, out val))
            {
                return val;
            }
            return @default;
        }
    }
}
