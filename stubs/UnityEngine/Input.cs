// Stand-in for UnityEngine.Input (the Unity engine): the host sets the object under the pointer
// and holds the button.
namespace UnityEngine
{
    public static class Input
    {
        public static GameObject pointer;
        public static bool buttonHeld;
        public static Vector3 mousePosition;

        public static bool GetMouseButton(int button)
        {
            return button == 0 && buttonHeld;
        }
    }
}
