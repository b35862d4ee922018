// Stand-in for UnityEngine.Physics (the Unity engine): a ray hits the object under the pointer, if it is shown.
namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            if (!Input.pointer || !Input.pointer.activeInHierarchy)
                return false;
            hitInfo.collider = new Collider();
            hitInfo.collider.gameObject = Input.pointer;
            return true;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray, out hitInfo);
        }
    }
}
