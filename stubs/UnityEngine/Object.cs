// Stand-in for UnityEngine.Object (the Unity engine, which cannot be had here): the base of all
// that lives in the scene; an Object is false when null or destroyed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool mbDestroyed;

        public static implicit operator bool(Object pObject)
        {
            return pObject != null && !pObject.mbDestroyed;
        }

        // clones the object, its children and a fresh instance of each of its component types
        public static Object Instantiate(Object pOriginal)
        {
            GameObject pClone = ((GameObject)pOriginal).Clone(null);
            pClone.Awaken();
            return pClone;
        }

        // the active objects, or components of active objects, of that type, in an array of that type
        public static Object[] FindObjectsOfType(Type pType)
        {
            List<Object> lFound = new List<Object>();
            foreach (GameObject pObject in GameObject.mlScene)
            {
                if (!pObject.activeInHierarchy)
                    continue;
                if (pType.IsInstanceOfType(pObject))
                    lFound.Add(pObject);
                foreach (Component pComponent in pObject.mlComponents)
                {
                    if (pType.IsInstanceOfType(pComponent))
                        lFound.Add(pComponent);
                }
            }
            Object[] aFound = (Object[])Array.CreateInstance(pType, lFound.Count);
            lFound.CopyTo(aFound);
            return aFound;
        }

        // removes a component, or an object with its children
        public static void DestroyImmediate(Object pObject)
        {
            if (!pObject)
                return;
            if (pObject is GameObject)
            {
                ((GameObject)pObject).Destroy();
            }
            else
            {
                Component pComponent = (Component)pObject;
                pComponent.gameObject.mlComponents.Remove(pComponent);
                pComponent.mbDestroyed = true;
            }
        }
    }
}
