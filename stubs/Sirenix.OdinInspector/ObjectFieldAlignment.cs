// Stand-in for Odin Inspector's ObjectFieldAlignment; no registry here serves Odin.
namespace Sirenix.OdinInspector
{
    public enum ObjectFieldAlignment
    {
        Left,
        Center,
        Right
    }
}
