/*
 * Wraps one AudioSource with an id and an AudioType, passing play, stop, pause and resume, pitch
 * and volume straight to that source.
 */
using UnityEngine;

/// <summary>
/// One named sound and the AudioSource that plays it.
/// </summary>
public class SEHAudioUnit
{
    private string m_id;
    private AudioType m_type;
    private AudioSource m_audioSource;

    public SEHAudioUnit(string _id, AudioType _type, AudioSource _source)
    {
        m_id = _id;
        m_type = _type;
        m_audioSource = _source;
    }

    public AudioSource pAudioSource
    {
        get { return m_audioSource; }
    }

    public AudioType pAudioType
    {
        get { return m_type; }
    }

    public void Play()
    {
        m_audioSource.Play();
    }

    public void Stop()
    {
        m_audioSource.Stop();
    }

    public void Pitch(float _value)
    {
        m_audioSource.pitch = _value;
    }

    public void ResumeAudio(bool _resume)
    {
        // true resumes a paused source from where it stopped; false pauses it and keeps its
        // position.
        if (_resume)
        {
            m_audioSource.UnPause();
        }
        else
        {
            m_audioSource.Pause();
        }
    }

    public void SetVolume(float _value)
    {
        m_audioSource.volume = _value;
    }

    public void Destroy()
    {
        // Destroys the whole GameObject holding the source, so other components on that object go
        // with it.
        Object.Destroy(m_audioSource.gameObject);
    }
}
