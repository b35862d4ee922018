// Stand-in for UnityEngine.Transform (the Unity engine): an object's place among its parent and
// children. A child looked for by name or index that is not there is made as a blank placeholder.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> mlChildren = new List<Transform>();
        private Transform mpParent;

        public Vector3 localPosition;
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return mpParent; }
            set
            {
                if (mpParent != null)
                    mpParent.mlChildren.Remove(this);
                mpParent = value;
                if (mpParent != null)
                    mpParent.mlChildren.Add(this);
            }
        }

        public int childCount
        {
            get { return mlChildren.Count; }
        }

        public int GetChildCount()
        {
            return mlChildren.Count;
        }

        public Transform GetChild(int index)
        {
            while (mlChildren.Count <= index)
                GameObject.Placeholder("Child" + mlChildren.Count, this);
            return mlChildren[index];
        }

        public Transform FindChild(string name)
        {
            foreach (Transform pChild in mlChildren)
            {
                if (pChild.gameObject.name == name)
                    return pChild;
            }
            return GameObject.Placeholder(name, this).transform;
        }
    }
}
