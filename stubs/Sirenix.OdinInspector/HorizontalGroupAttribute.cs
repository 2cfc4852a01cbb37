// Stand-in for Odin Inspector's HorizontalGroupAttribute: an inspector layout hint, which does nothing here; no registry here serves Odin.
namespace Sirenix.OdinInspector
{
    public class HorizontalGroupAttribute : System.Attribute
    {
        public HorizontalGroupAttribute(string group, float width = 0f)
        {
        }
    }
}
