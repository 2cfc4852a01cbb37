// Stand-in for Unity's UnityEngine.ScriptableObject: the engine does not run here.
namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            return new T();
        }
    }
}
