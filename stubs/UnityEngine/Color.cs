// Stand-in for Unity's UnityEngine.Color: the engine does not run here.
namespace UnityEngine
{
    public record struct Color(float r, float g, float b, float a = 1f);
}
