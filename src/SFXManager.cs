/*
 * Plays music on one AudioSource and one-shot sounds on another, both set in the scene; callers
 * name a clip, and GetClip looks it up in the clips array.
 */
using UnityEngine;

/// <summary>
/// Music and sound effects; clips are found by name.
/// </summary>
public class SFXManager : MonoBehaviour
{
    private static SFXManager instance;

    public static SFXManager MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SFXManager>();
            }
            return instance;
        }
    }

    [SerializeField]
    private AudioSource musicSource, soundSource;
    [SerializeField]
    private AudioClip[] clips;

    public void PlayMusic(string name)
    {
        musicSource.clip = GetClip(name);
        musicSource.Play();
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void PlaySound(string name)
    {
        soundSource.PlayOneShot(GetClip(name));
    }

    private AudioClip GetClip(string name)
    {
        // Returns the first clip whose name matches exactly, or null when none does.
        return System.Array.Find(clips, x => x.name == name);
    }
}
