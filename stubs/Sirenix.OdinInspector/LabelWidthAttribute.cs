// Stand-in for Odin Inspector's LabelWidthAttribute: an inspector layout hint, which does nothing here; no registry here serves Odin.
namespace Sirenix.OdinInspector
{
    public class LabelWidthAttribute : System.Attribute
    {
        public LabelWidthAttribute(float width)
        {
        }
    }
}
