// Stand-in for UnityEngine.Collider (the Unity engine): what a ray hit.
namespace UnityEngine
{
    public class Collider : Component
    {
    }
}
