// Stand-in for UnityEngine.GameObject (the Unity engine). The scene is every live GameObject; the
// scenes and prefab contents are not written, so a lookup by name that finds nothing makes a blank
// placeholder where it looked, on which a widget or engine component is there when asked for.
using System;
using System.Collections.Generic;
using PrecisionFramework.UI;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static List<GameObject> mlScene = new List<GameObject>();

        internal List<Component> mlComponents = new List<Component>();
        internal bool mbPlaceholder;
        internal bool mbPrefab;
        private bool mbActive = true;
        private Transform mpTransform;

        public GameObject(string name)
        {
            this.name = name;
            mpTransform = new Transform();
            mpTransform.gameObject = this;
            mlScene.Add(this);
        }

        public Transform transform
        {
            get { return mpTransform; }
        }

        public bool active
        {
            get { return mbActive; }
            set { SetActive(value, false); }
        }

        public bool activeInHierarchy
        {
            get { return mbActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        // the one of that name, active or not; else a placeholder under the current screen
        public static GameObject Find(string name)
        {
            // Unlike Unity, whose GameObject.Find returns only an active object and null when no
            // object has the name, this stub also returns an inactive object. When nothing
            // matches, it returns a new placeholder parented under the current screen.
            foreach (GameObject pObject in mlScene)
            {
                if (pObject.name == name)
                    return pObject;
            }
            GameObject pScreen = CUIManager.GetCurrentScreen();
            return Placeholder(name, pScreen ? pScreen.transform : null);
        }

        internal static GameObject Placeholder(string name, Transform pParent)
        {
            GameObject pObject = new GameObject(name);
            pObject.mbPlaceholder = true;
            pObject.transform.parent = pParent;
            return pObject;
        }

        public void SetActiveRecursively(bool state)
        {
            SetActive(state, true);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component pComponent in mlComponents)
            {
                if (pComponent is T)
                    return (T)pComponent;
            }
            // the unwritten scene had the widgets and engine parts it was asked for, not the scripts
            if (mbPlaceholder && !typeof(MonoBehaviour).IsAssignableFrom(typeof(T)))
                return (T)AddComponent(typeof(T));
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> lFound = new List<T>();
            foreach (Component pComponent in mlComponents)
            {
                if (pComponent is T)
                    lFound.Add((T)pComponent);
            }
            return lFound.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // a behaviour added to an object of the scene wakes at once; on a prefab it waits for its clones
        public Component AddComponent(Type pType)
        {
            Component pComponent = (Component)Activator.CreateInstance(pType);
            pComponent.gameObject = this;
            mlComponents.Add(pComponent);
            if (pComponent is MonoBehaviour && !mbPrefab)
                ((MonoBehaviour)pComponent).Awaken();
            return pComponent;
        }

        // calls the named method on every behaviour of this object that has it
        public void SendMessage(string methodName)
        {
            // Here a message that no behaviour has is skipped silently, while Unity's SendMessage
            // by default logs an error when it finds no receiver.
            foreach (Component pComponent in mlComponents.ToArray())
            {
                if (pComponent is MonoBehaviour && pComponent)
                    ((MonoBehaviour)pComponent).Send(methodName);
            }
        }

        private void SetActive(bool state, bool recursive)
        {
            List<MonoBehaviour> lBehaviours = new List<MonoBehaviour>();
            List<bool> lWasActive = new List<bool>();
            ForEachInTree(pObject =>
            {
                foreach (Component pComponent in pObject.mlComponents)
                {
                    if (pComponent is MonoBehaviour)
                    {
                        lBehaviours.Add((MonoBehaviour)pComponent);
                        lWasActive.Add(pObject.activeInHierarchy);
                    }
                }
            });
            ForEachInTree(pObject =>
            {
                if (pObject == this || recursive)
                    pObject.mbActive = state;
            });
            for (int i = 0; i < lBehaviours.Count; i++)
            {
                bool bActive = lBehaviours[i].gameObject.activeInHierarchy;
                if (bActive != lWasActive[i] && lBehaviours[i])
                    lBehaviours[i].Send(bActive ? "OnEnable" : "OnDisable");
            }
        }

        internal void ForEachInTree(Action<GameObject> pAction)
        {
            pAction(this);
            foreach (Transform pChild in transform.mlChildren.ToArray())
                pChild.gameObject.ForEachInTree(pAction);
        }

        internal GameObject Clone(Transform pParent)
        {
            GameObject pClone = new GameObject(pParent == null ? name + "(Clone)" : name);
            pClone.mbActive = mbActive;
            pClone.transform.parent = pParent;
            pClone.transform.localPosition = transform.localPosition;
            pClone.transform.localScale = transform.localScale;
            pClone.transform.position = transform.position;
            foreach (Component pComponent in mlComponents)
            {
                // Scripts on the clone are created fresh, so their field values are not copied.
                // Unity's Instantiate copies a script's serialized fields to the clone.
                Component pCopy = pComponent is MonoBehaviour
                    ? (Component)Activator.CreateInstance(pComponent.GetType())
                    : pComponent.Copy();
                pCopy.gameObject = pClone;
                pClone.mlComponents.Add(pCopy);
            }
            foreach (Transform pChild in transform.mlChildren)
                pChild.gameObject.Clone(pClone.transform);
            return pClone;
        }

        // runs Awake, then OnEnable, of every behaviour of a new clone
        internal void Awaken()
        {
            ForEachInTree(pObject =>
            {
                foreach (Component pComponent in pObject.mlComponents.ToArray())
                {
                    if (pComponent is MonoBehaviour)
                        ((MonoBehaviour)pComponent).Awaken();
                }
            });
        }

        internal void MakePrefab()
        {
            ForEachInTree(pObject =>
            {
                mlScene.Remove(pObject);
                pObject.mbPrefab = true;
            });
        }

        internal void Destroy()
        {
            ForEachInTree(pObject =>
            {
                mlScene.Remove(pObject);
                pObject.mbDestroyed = true;
                pObject.transform.mbDestroyed = true;
                foreach (Component pComponent in pObject.mlComponents)
                    pComponent.mbDestroyed = true;
            });
            transform.parent = null;
        }
    }
}
