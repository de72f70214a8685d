/*
 * Shows a countdown that ticks once per second with a shrinking number and a tick sound, then runs
 * a callback and removes itself. A static instance field stops a second Create from loading
 * another copy while one exists. The parameterless Create targets the object named "PanelUI 3
 * Toast" and ends with twenty fireworks.
 */
using System.Linq;
using UnityEngine;

public class TimeCountDown : MonoBehaviour {
    public Number m_number; // 显示时间
    public TweenScale m_tweenScale; // 当前时间从大变小动画
    private int m_iLeftTime; // 剩余时间
    private const float TIME_LENG = 1.0f; // 动画时间长度
    private static TimeCountDown m_hIntance = null; 
    private CallBackFun m_OnTimeEnd; // 倒计时结束回调

	void Start () {
	}
	
	void Update () {
	}

    // 创建倒计时界面
    public static void Create(int iTime)
    {
        GameObject go = GameObject.Find("PanelUI 3 Toast");
        if (go != null)
        {
            TimeCountDown.Create(go, iTime, OnTimeEnd);
        } 
    }

    // 倒计时结果，开始喷焰火
    private static void OnTimeEnd(object param)
    {
        for (int i = 0; i < 20; ++i)
        {
            FxCivilUpgrade.AddFireWork(1.0f);
        }
    }

    // 在指定父物体下创建倒计时界面
    public static void Create(GameObject parent, int iTime, CallBackFun callback = null)
    {
        if (TimeCountDown.m_hIntance == null)
        {
            // Loading is asynchronous, so Init and the instance record happen in the load
            // callback.
            AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Activities/TimeCountDown", null,
            delegate(GameObject go)
            {
                TimeCountDown td = go.GetComponent<TimeCountDown>();
                td.Init(iTime, callback);
                TimeCountDown.m_hIntance = td;
            });
        }        
    }

    // 初始化倒计时
    private void Init(int iTime, CallBackFun callback = null)
    {
        m_OnTimeEnd = callback;
        m_iLeftTime = iTime;
        // The first tick runs at once, then every TIME_LENG seconds.
        InvokeRepeating("RepeatFun", 0.0f, TIME_LENG);
    }

    // 倒计时界面重复循环执行，进行计时。
    private void RepeatFun()
    {
        // With iTime 3 the ticks display 3, 2, 1 and 0. The tick that reads 0 also cancels the
        // repeat, runs the callback and destroys the object.
        if (m_iLeftTime <= 0)
        {
            CancelInvoke();
            if (m_OnTimeEnd != null)
            {
                m_OnTimeEnd(null);
            }
            Destroy(gameObject);
            TimeCountDown.m_hIntance = null;
        }
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_DING, AudioMain.STYLE.New);
        // 设置时间
        m_number.SetValue(m_iLeftTime.ToString());
        // 时间从大变小动画
        m_tweenScale.from = new Vector3(10.0f, 10.0f, 1.0f);
        m_tweenScale.to = new Vector3(3.0f, 3.0f, 1.0f);
        m_tweenScale.duration = TIME_LENG;
        m_tweenScale.Reset();
        m_tweenScale.enabled = true;

        --m_iLeftTime;
    }
}
