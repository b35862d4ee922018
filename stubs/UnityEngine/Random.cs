// Stand-in for UnityEngine.Random (the Unity engine), drawn from System.Random.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random mpRandom = new System.Random();

        public static float value
        {
            get { return (float)mpRandom.NextDouble(); }
        }
    }
}
