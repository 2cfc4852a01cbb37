// Stand-in for Unity's UnityEngine.CreateAssetMenuAttribute: an editor menu entry, which does nothing here.
namespace UnityEngine
{
    public class CreateAssetMenuAttribute : System.Attribute
    {
        public string fileName;
        public string menuName;
    }
}
