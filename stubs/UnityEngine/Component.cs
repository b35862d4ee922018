// Stand-in for UnityEngine.Component (the Unity engine): a part of a GameObject.
namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's, GetComponent here only takes Component types, not interfaces.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Copy()
        {
            Component pCopy = (Component)MemberwiseClone();
            pCopy.mbDestroyed = false;
            return pCopy;
        }
    }
}
