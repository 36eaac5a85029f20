using System.Collections.Generic;

namespace SolrotixUtils
{
    /// <summary>
    /// Seeded random source: its own generator, so the same seed (level) always builds the same
    /// track.
    /// </summary>
    public class MyRandom : Singleton<MyRandom>
    {
        private System.Random random = new System.Random(0);

        public void SetSeed(int seed)
        {
            random = new System.Random(seed);
        }

        /// <summary>
        /// An int from min up to, but not including, max. Returns min when max is not above it.
        /// </summary>
        public int RandomRange(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return random.Next(min, max);
        }

        public float RandomRange(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }

        /// <summary>
        /// A random element, or the default value for a null or empty list.
        /// </summary>
        public T GetListRandom<T>(List<T> list)
        {
            if (list == null || list.Count == 0)
            {
                return default(T);
            }
            return list[RandomRange(0, list.Count)];
        }

        public T GetArrayRandom<T>(T[] array)
        {
            if (array == null || array.Length == 0)
            {
                return default(T);
            }
            return array[RandomRange(0, array.Length)];
        }
    }
}
