// Stand-in for UnityEngine.Ray (the Unity engine).
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;

        /// <summary>
        /// Origin only, unlike Unity's Ray, which also takes a direction.
        /// </summary>
        public Ray(Vector3 origin)
        {
            this.origin = origin;
        }
    }
}
