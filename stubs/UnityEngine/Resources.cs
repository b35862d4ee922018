// Stand-in for UnityEngine.Resources (the Unity engine): the prefabs that the host registered,
// kept out of the scene.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, GameObject> mlPrefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            GameObject pPrefab;
            mlPrefabs.TryGetValue(path, out pPrefab);
            return pPrefab;
        }

        public static GameObject Register(string path, GameObject prefab)
        {
            prefab.MakePrefab();
            mlPrefabs[path] = prefab;
            return prefab;
        }
    }
}
