// Stand-in for Odin Inspector's BoxGroupAttribute: an inspector layout hint, which does nothing here; no registry here serves Odin.
namespace Sirenix.OdinInspector
{
    public class BoxGroupAttribute : System.Attribute
    {
        public BoxGroupAttribute(string group)
        {
        }
    }
}
