// Stand-in for NGUI: IgnoreTimeScale, UITweener and the tweens TweenPosition, TweenScale, TweenAlpha, TweenRotation, TweenColor, run on game time in Update, with their finished receivers.
using System;
using UnityEngine;

// NGUI 中按真实时间运行的组件的基类; 这里一律按游戏时间
public class IgnoreTimeScale : MonoBehaviour
{
}

public abstract class UITweener : IgnoreTimeScale
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
    }

    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public Style style = Style.Once;
    public float delay = 0f;
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    public OnFinished onFinished;

    const float Epsilon = 0.0001f;

    bool mStarted;
    float mStartTime;
    float mDuration;
    float mAmountPerDelta = 1f;
    float mFactor;

    // 每秒前进的比例, 方向 (正/反) 保留
    float amountPerDelta
    {
        get
        {
            if (mDuration != duration)
            {
                mDuration = duration;
                float amount = duration > 0f ? 1f / duration : 1000f;
                mAmountPerDelta = mAmountPerDelta < 0f ? -amount : amount;
            }
            return mAmountPerDelta;
        }
    }

    // 第一帧记下开始时间 (加 delay), 之后每帧按 Time.deltaTime 前进; Once 到头时采样终点, 通知结束并停用
    void Update()
    {
        // Time.time and Time.deltaTime follow Time.timeScale, so a timeScale of zero freezes these
        // tweens and their delays, which NGUI's real-time tweens run through.
        float time = Time.time;
        if (!mStarted)
        {
            mStarted = true;
            mStartTime = time + delay;
        }
        if (time < mStartTime)
            return;
        mFactor += amountPerDelta * Time.deltaTime;
        if (style == Style.Loop)
        {
            if (mFactor > 1f)
                mFactor -= (float)Math.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - (float)Math.Floor(mFactor));
                mAmountPerDelta = -mAmountPerDelta;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= (float)Math.Floor(mFactor);
                mAmountPerDelta = -mAmountPerDelta;
            }
        }
        // 到头 (浮点累加的误差之内也算): 时长一过即结束
        bool forward = mAmountPerDelta > 0f;
        if (style == Style.Once && (forward ? mFactor > 1f - Epsilon : mFactor < Epsilon))
        {
            mFactor = forward ? 1f : 0f;
            Sample(mFactor, true);
            if (onFinished != null)
                onFinished(this);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            // 接收者重新开始了补间时不停用
            if ((mFactor == 1f && mAmountPerDelta > 0f) || (mFactor == 0f && mAmountPerDelta < 0f))
                enabled = false;
        }
        else
        {
            Sample(mFactor, false);
        }
    }

    // 按 method 换算比例后设置值
    public void Sample(float factor, bool isFinished)
    {
        double val = NGUITools.Clamp01(factor);
        if (method == Method.EaseIn)
            val = 1.0 - Math.Sin(0.5 * Math.PI * (1.0 - val));
        else if (method == Method.EaseOut)
            val = Math.Sin(0.5 * Math.PI * val);
        else if (method == Method.EaseInOut)
            val = val - Math.Sin(val * 2.0 * Math.PI) / (2.0 * Math.PI);
        OnUpdate((float)val, isFinished);
    }

    // 回到起点, 重新计时
    public void Reset()
    {
        mStarted = false;
        mFactor = mAmountPerDelta < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    // 取得 (没有则添加) go 上的补间, 从头开始, 清掉接收者并启用
    static public T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = NGUITools.Own<T>(go);
        if (comp == null)
            comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.duration = duration;
        comp.mFactor = 0f;
        comp.mAmountPerDelta = Math.Abs(comp.amountPerDelta);
        comp.style = Style.Once;
        comp.eventReceiver = null;
        comp.callWhenFinished = null;
        comp.onFinished = null;
        comp.enabled = true;
        return comp;
    }

    // duration <= 0 时立即到终点
    internal static void EndNow(UITweener comp, float duration)
    {
        if (duration <= 0f)
        {
            comp.Sample(1f, true);
            comp.enabled = false;
        }
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    Vector3 position
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        position = NGUITools.Lerp(from, to, factor);
    }

    static public TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.position;
        comp.to = pos;
        EndNow(comp, duration);
        return comp;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 scale
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        scale = NGUITools.Lerp(from, to, factor);
    }

    static public TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale comp = Begin<TweenScale>(go, duration);
        comp.from = comp.scale;
        comp.to = scale;
        EndNow(comp, duration);
        return comp;
    }
}

// 改变物体上 (或其下第一个) 控件的透明度; 没有控件时只保存数值
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIWidget mWidget;
    float mAlpha = 1f;

    UIWidget widget
    {
        get
        {
            if (mWidget == null)
                mWidget = GetComponentInChildren<UIWidget>();
            return mWidget;
        }
    }

    public float alpha
    {
        get
        {
            UIWidget w = widget;
            return w != null ? w.alpha : mAlpha;
        }
        set
        {
            mAlpha = value;
            UIWidget w = widget;
            if (w != null)
                w.alpha = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        alpha = NGUITools.Lerp(from, to, factor);
    }

    static public TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha comp = Begin<TweenAlpha>(go, duration);
        comp.from = comp.alpha;
        comp.to = alpha;
        EndNow(comp, duration);
        return comp;
    }
}

// 欧拉角逐轴沿较近的方向插值
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // NGUI's TweenRotation slerps between the two rotations; interpolating each Euler axis on
        // its own can take a different path when more than one axis changes.
        Vector3 v = new Vector3(Angle(from.x, to.x, factor), Angle(from.y, to.y, factor), Angle(from.z, to.z, factor));
        transform.localRotation = Quaternion.Euler(v);
    }

    static float Angle(float a, float b, float t)
    {
        // For example from 350 to 10: d is -340, wrapped to 20, so halfway gives 360, the same as
        // 0.
        float d = (b - a) % 360f;
        if (d > 180f)
            d -= 360f;
        else if (d < -180f)
            d += 360f;
        return a + d * t;
    }

    static public TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.transform.localRotation.eulerAngles;
        comp.to = rot.eulerAngles;
        EndNow(comp, duration);
        return comp;
    }
}

// 改变物体上 (或其下第一个) 控件的颜色
public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    UIWidget mWidget;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        // NGUI's TweenColor also tints a Material or Light when there is no widget; here nothing
        // changes without a UIWidget on the object or below it.
        if (mWidget == null)
            mWidget = GetComponentInChildren<UIWidget>();
        if (mWidget != null)
            mWidget.color = new Color(NGUITools.Lerp(from.r, to.r, factor), NGUITools.Lerp(from.g, to.g, factor), NGUITools.Lerp(from.b, to.b, factor), NGUITools.Lerp(from.a, to.a, factor));
    }
}
