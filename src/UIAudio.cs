using UnityEngine;

/// <summary>
/// Plays the UI's sounds through an audio source of its own.
/// </summary>
public class UIAudio : MonoBehaviour
{
    public enum Clip
    {
        DefaultSelect,
        DefaultLocked
    }

    /// <summary>
    /// One clip for each Clip, in its order.
    /// </summary>
    public AudioClip[] m_Clips = new AudioClip[2];

    static UIAudio m_Component;

    AudioSource m_AudioSource;

    public static UIAudio comp { get { return m_Component; } }

    void Awake()
    {
        m_Component = this;
        m_AudioSource = gameObject.AddComponent<AudioSource>();
    }

    public void Play(Clip clip)
    {
        m_AudioSource.PlayOneShot(m_Clips[(int)clip]);
    }
}
