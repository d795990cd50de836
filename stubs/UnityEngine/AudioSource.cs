// Stand-in for UnityEngine.AudioSource (Unity engine): plays clips silently. Play and PlayOneShot log
// "[audio] play <clip name>" through Debug.Log; isPlaying holds for the clip's length in game time (for
// ever while looping) unless stopped or paused.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Playing;
        private float m_PlayEnd;
        private bool m_Paused;
        private float m_PausedLeft;
        private float m_OneShotEnd = -1f;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop { get; set; }

        public bool isPlaying
        {
            get
            {
                if (Time.time < m_OneShotEnd)
                {
                    return true;
                }
                if (!m_Playing || m_Paused)
                {
                    return false;
                }
                return loop || Time.time < m_PlayEnd;
            }
        }

        public void Play()
        {
            if (m_Clip == null)
            {
                return;
            }
            Debug.Log("[audio] play " + m_Clip.name);
            m_Playing = true;
            m_Paused = false;
            // Unity's playback runs on audio time whatever Time.timeScale is; here the end is
            // reckoned in Time.time, so anything that slows that clock stretches isPlaying.
            m_PlayEnd = Time.time + m_Clip.length;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }
            Debug.Log("[audio] play " + clip.name);
            m_OneShotEnd = Mathf.Max(m_OneShotEnd, Time.time + clip.length);
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotEnd = -1f;
        }

        public void Pause()
        {
            if (m_Playing && !m_Paused)
            {
                m_Paused = true;
                m_PausedLeft = m_PlayEnd - Time.time;
            }
        }

        public void UnPause()
        {
            if (m_Paused)
            {
                m_Paused = false;
                m_PlayEnd = Time.time + m_PausedLeft;
            }
        }
    }
}
