// Stand-in for Unity's UnityEngine.Object: the engine does not run here.
namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Copies the object, its components and its children, keeping whether each is active.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            return original.copy();
        }
    }
}
