// Stand-in for the Unity engine's math types: Random (UnityEngine.Random, not System.Random).
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng = new System.Random();


        // Float range: both ends inclusive.
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);

        // Int range: max exclusive; returns min when max <= min.
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

        public static float value => (float)rng.NextDouble();
    }
}
