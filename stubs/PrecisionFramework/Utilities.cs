// Replacement for PrecisionFramework's Utilities (the UI framework).
using UnityEngine;

namespace PrecisionFramework
{
    public static class Utilities
    {
        // the descendant of that name, depth first; else a placeholder under the transform searched
        public static Transform Search(Transform pRoot, string sName)
        {
            Transform pFound = Find(pRoot, sName);
            return pFound != null ? pFound : GameObject.Placeholder(sName, pRoot).transform;
        }

        private static Transform Find(Transform pRoot, string sName)
        {
            foreach (Transform pChild in pRoot.mlChildren)
            {
                if (pChild.gameObject.name == sName)
                    return pChild;
                Transform pFound = Find(pChild, sName);
                if (pFound != null)
                    return pFound;
            }
            return null;
        }
    }
}
