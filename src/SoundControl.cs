/*
 * Plays one-shot sound effects through a pool of AudioSource components on the same object; Awake
 * sets the static instance and collects the pool.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour
{
    public static SoundControl instance;
    public AudioSource[] audioSources;
    public AudioClip[] audioClips;

    private void Awake()
    {
        // create sound instance

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        audioSources = GetComponents<AudioSource>();
    }

    public void Play(int pos)
    {
        // Uses the first idle source and drops the sound if every source is playing; pos indexes
        // audioClips.
        for (int i = 0; i < audioSources.Length; i++)
        {
            if (!audioSources[i].isPlaying)
            {
                audioSources[i].clip = audioClips[pos];
                audioSources[i].loop = false;
                audioSources[i].Play();
                break;
            }
        }
    }
}
