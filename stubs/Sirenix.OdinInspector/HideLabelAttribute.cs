// Stand-in for Odin Inspector's HideLabelAttribute: an inspector layout hint, which does nothing here; no registry here serves Odin.
namespace Sirenix.OdinInspector
{
    public class HideLabelAttribute : System.Attribute
    {
    }
}
