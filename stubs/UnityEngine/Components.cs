// Stand-in for Unity's audio, text mesh, animator and canvas components. Audio is state only:
// there is no sound device, and a clip that does not loop stops playing after its length.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public bool mute;
        public float volume = 1;
        public float pitch = 1;

        bool m_Playing;
        bool m_Paused;
        float m_StartTime;
        float m_PausedAt;

        public bool isPlaying
        {
            get { return m_Playing && !m_Paused && (loop || clip == null || Time.unscaledTime - m_StartTime < clip.length); }
        }

        public void Play()
        {
            m_Playing = true;
            m_Paused = false;
            m_StartTime = Time.unscaledTime;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                m_Paused = true;
                m_PausedAt = Time.unscaledTime;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_Paused = false;
                m_StartTime += Time.unscaledTime - m_PausedAt;
            }
        }
    }

    public class Animator : Behaviour
    {
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Canvas : Behaviour
    {
    }
}
