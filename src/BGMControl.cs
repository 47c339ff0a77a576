using UnityEngine;

public class BGMControl : MonoBehaviour
{
    public static BGMControl instance;

    [SerializeField] AudioClip[] _audioClips;

    private AudioSource _audioSource;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        _audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Loops clip pos on this object's AudioSource, in place of whatever played before.
    /// </summary>
    public void Play(int pos)
    {
        _audioSource.clip = _audioClips[pos];
        _audioSource.loop = true;
        _audioSource.Play();
    }
}
