// Stand-in for Unity's UnityEngine.Sprite: the engine does not run here; a sprite is only its name.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
