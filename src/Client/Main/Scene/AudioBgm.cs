using UnityEngine;

/* 播放背景音乐 */
public class AudioBgm : MonoBehaviour
{

    public AudioClip m_bgm;

    // Use this for initialization
    void Start()
    {
        // Plays m_bgm once when this object starts; Update never replays it.
        AudioMain.PlayMusicAudio(m_bgm);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
