// Stand-in for UnityEngine.Camera (the Unity engine): a ray only carries the pointer's position.
namespace UnityEngine
{
    public class Camera : Component
    {
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(position);
        }
    }
}
