// Stand-in for UnityEngine.RaycastHit (the Unity engine).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
    }
}
