using System;

namespace Assets.BrareNia.Core
{
    /// <summary>
    /// Random numbers that the game can rebuild: the same seed always gives the same sequence.
    /// </summary>
    public class IoRandom
    {
        private readonly System.Random _random;

        public IoRandom()
        {
            _random = new System.Random();
        }

        public IoRandom(int seed)
        {
            _random = new System.Random(seed);
        }

        public int Next()
        {
            return _random.Next();
        }

        public int Next(int max)
        {
            return _random.Next(max);
        }

        public int Next(int min, int max)
        {
            return _random.Next(min, max);
        }
    }
}
