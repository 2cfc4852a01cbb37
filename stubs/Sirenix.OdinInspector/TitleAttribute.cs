// Stand-in for Odin Inspector's TitleAttribute: an inspector layout hint, which does nothing here; no registry here serves Odin.
namespace Sirenix.OdinInspector
{
    public class TitleAttribute : System.Attribute
    {
        public TitleAttribute(string title)
        {
        }
    }
}
