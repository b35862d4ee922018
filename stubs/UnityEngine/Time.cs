// Stand-in for UnityEngine.Time (the Unity engine): the host's frame step.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// This is fixed and writable here, while Unity's is read-only and measured each frame.
        /// </summary>
        public static float deltaTime = 0.1f;
    }
}
