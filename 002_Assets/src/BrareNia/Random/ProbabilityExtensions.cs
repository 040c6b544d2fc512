using System;
using System.Collections.Generic;
using UnityEngine;
using random = UnityEngine.Random;

namespace Assets.BrareNia.Random
{
    public static class ProbabilityExtensions
    {
        public static T GetRandom<T>(params KeyValuePair<T, float>[] probabilities)
        {
            var rnd = random.Range(0f, 1f);
            float prob = 0;
            for (int i = 0; i < probabilities.Length; i++)
            {
                prob += probabilities[i].Value;
                // The draw includes 1, and a float sum may fall short of it: the last entry takes the rest.
                if (rnd < prob || i == probabilities.Length - 1)
                {
                    return probabilities[i].Key;
                }
            }
            throw new Exception("Should not happen");
        }
    }
}
