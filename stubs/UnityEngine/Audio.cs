// Stand-in for the Unity engine: sound (AudioClip blank, AudioSource keeps its clip/volume/loop and plays on game time, AudioListener); nothing is heard.
namespace UnityEngine
{
    // 空白的声音: 没有采样, 长度为 0
    public class AudioClip : Object
    {
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        private bool m_Playing;
        private double m_StartTime;

        // 从 Play 起到 Stop 为止; 不循环时, 声音 (空白, 长度 0) 在开始的那一帧之后结束
        public bool isPlaying
        {
            get
            {
                if (!m_Playing || clip == null)
                    return false;
                return loop || EngineLoop.s_Time <= m_StartTime;
            }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            m_Playing = true;
            m_StartTime = EngineLoop.s_Time + delay;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }
}
