// Stand-in for UnityEngine.Vector3 (the Unity engine).
namespace UnityEngine
{
    /// <summary>
    /// Only a constructor and one are given here, while Unity's Vector3 also has operators and
    /// constants.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }
    }
}
