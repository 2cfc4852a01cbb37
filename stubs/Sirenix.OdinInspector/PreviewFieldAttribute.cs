// Stand-in for Odin Inspector's PreviewFieldAttribute: an inspector layout hint, which does nothing here; no registry here serves Odin.
namespace Sirenix.OdinInspector
{
    public class PreviewFieldAttribute : System.Attribute
    {
        public float Height;

        public PreviewFieldAttribute(ObjectFieldAlignment alignment)
        {
        }
    }
}
