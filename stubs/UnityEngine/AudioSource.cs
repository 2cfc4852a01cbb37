// Stand-in for Unity's UnityEngine.AudioSource: no sound plays here, so the clip's name is printed instead.
namespace UnityEngine
{
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            System.Console.WriteLine("[sound " + clip.name + "]");
        }
    }
}
