using UnityEngine;

/// <summary>
/// The match game's sounds, played through one AudioSource.
/// </summary>
public class MatchAudioModel : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip warnMoves10;
    public AudioClip warnMoves5;
    public AudioClip warnMoves3;
    public AudioClip warnMoves2;
    public AudioClip warnMoves1;

    public void Play(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }
}
