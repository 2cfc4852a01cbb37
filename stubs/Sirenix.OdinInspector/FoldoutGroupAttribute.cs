// Stand-in for Odin Inspector's FoldoutGroupAttribute: an inspector layout hint, which does nothing here; no registry here serves Odin.
namespace Sirenix.OdinInspector
{
    public class FoldoutGroupAttribute : System.Attribute
    {
        public FoldoutGroupAttribute(string groupName)
        {
        }
    }
}
