// Stand-in for UnityEngine.Application (the Unity engine): a desktop player; Quit ends the host's run.
namespace UnityEngine
{
    public static class Application
    {
        public static bool quitRequested;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.WindowsPlayer; }
        }

        public static void Quit()
        {
            quitRequested = true;
        }
    }
}
