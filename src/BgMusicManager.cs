/*
 * Keeps one music player across scenes: a later copy destroys itself, and UpdateMusic applies the
 * music volume and starts playback if it is stopped.
 */
using UnityEngine;

public class BgMusicManager : MonoBehaviour
{
    public static BgMusicManager instance;

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void UpdateMusic()
    {
        AudioSource source = GetComponent<AudioSource>();
        source.volume = NGUITools.musicVolume;
        if (!source.isPlaying)
        {
            source.Play();
        }
    }
}
