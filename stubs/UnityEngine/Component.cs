// Stand-in for Unity's UnityEngine.Component: the engine does not run here.
namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        internal Component copy()
        {
            return (Component)MemberwiseClone();
        }
    }
}
