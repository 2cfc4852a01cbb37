// Stand-in for Unity's UnityEngine.UI.Text: the engine does not run here.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text;
    }
}
