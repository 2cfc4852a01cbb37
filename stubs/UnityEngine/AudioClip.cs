// Stand-in for Unity's UnityEngine.AudioClip: the engine does not run here; a clip is only its name.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
