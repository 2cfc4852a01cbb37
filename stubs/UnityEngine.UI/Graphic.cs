// Stand-in for Unity's UnityEngine.UI.Graphic: the engine does not run here.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = new Color(1f, 1f, 1f);
    }
}
