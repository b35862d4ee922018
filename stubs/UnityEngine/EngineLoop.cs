// Stand-in for the Unity player's own loop (the Unity engine): what the host calls to empty the
// scene and to run one frame, in which every behaviour of an active object gets Start once, then Update.
namespace UnityEngine
{
    public static class EngineLoop
    {
        public static void Reset()
        {
            foreach (GameObject pObject in GameObject.mlScene.ToArray())
            {
                if (pObject)
                    pObject.Destroy();
            }
            MonoBehaviour.mlAll.Clear();
            Resources.mlPrefabs.Clear();
            Input.pointer = null;
            Input.buttonHeld = false;
            Application.quitRequested = false;
        }

        public static void RunFrame()
        {
            // behaviours made during the frame get theirs in the same frame
            for (int i = 0; i < MonoBehaviour.mlAll.Count; i++)
            {
                MonoBehaviour pBehaviour = MonoBehaviour.mlAll[i];
                if (pBehaviour && pBehaviour.gameObject.activeInHierarchy)
                    pBehaviour.Tick();
            }
            MonoBehaviour.mlAll.RemoveAll(pBehaviour => !pBehaviour);
        }
    }
}
