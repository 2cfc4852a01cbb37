// Stand-in for Odin Inspector's ShowIfAttribute: an inspector layout hint, which does nothing here; no registry here serves Odin.
namespace Sirenix.OdinInspector
{
    public class ShowIfAttribute : System.Attribute
    {
        public ShowIfAttribute(string condition, object optionalValue)
        {
        }
    }
}
