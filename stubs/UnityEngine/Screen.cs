// Stand-in for UnityEngine.Screen (the Unity engine): a fixed window size.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here, while Unity reports the real size through
        /// read-only properties.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
    }
}
