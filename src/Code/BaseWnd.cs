/*
 * Base for windows that play a sound and a scale animation when opened or closed, and that stack
 * by level. Opening scales from 1 to 1.05 and back to 1, each step over 0.05 s, and then calls
 * InitDisplay(null). Closing shrinks the window to 0.7 over 0.1 s and then destroys it. Subclasses
 * override the virtual sound, animation and display hooks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseWnd : GameMsgHandler
{
    private const float minSacle = 1f;
    private const float maxScale = 1.05f;
    private const float delScale = 0.7f;
    private const float tweenDura = 0.1f;

    /// <summary>
    /// This stack is shared by every window; StackWindow orders the windows and sets their depth.
    /// </summary>
    protected static Stack<BaseWnd> stackWnd = new Stack<BaseWnd>();
    protected int iWndLevel;

    private void OnScaleFinish(UITweener tween)
    {
        // Each finished tween component is removed before the next one is added, so tweens don't
        // pile up on the window.
        Destroy(tween);

        TweenScale scale = gameObject.AddComponent<TweenScale>();
        scale.from = Vector3.one * maxScale;
        scale.to = Vector3.one;
        scale.eventReceiver = gameObject;
        scale.onFinished = OnShowFinished;
        scale.duration = 0.05f;
    }

    private void OnShowFinished(UITweener tween)
    {
        InitDisplay(null);
        Destroy(tween);
    }

    private void OnHideFinished(UITweener tween)
    {
        Destroy(this.gameObject);
    }

    private void DefShowEffect()
    {
        TweenScale scale = gameObject.AddComponent<TweenScale>();
        scale.from = Vector3.one * minSacle;
        scale.to = Vector3.one * maxScale;
        scale.eventReceiver = gameObject;
        scale.onFinished = OnScaleFinish;
        scale.duration = 0.05f; 
    }

    private void DefHideEffect()
    {
        TweenScale scale = gameObject.AddComponent<TweenScale>();
        scale.from = Vector3.one;
        scale.to = Vector3.one * delScale;
        scale.eventReceiver = gameObject;
        scale.onFinished = OnHideFinished;
        scale.duration = tweenDura;
    }


    protected virtual void OnOpenSound()
    {
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_OPEN, AudioMain.STYLE.New);
    }

    protected virtual void OnOpenAnimation()
    {
        DefShowEffect();
    }

    protected virtual void OnCloseSound()
    {
        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_CLOSE, AudioMain.STYLE.New);
    }

    protected virtual void OnCloseAnimation()
    {
        DefHideEffect();
    }

    protected virtual void OnOpen()
    {
        OnOpenSound();
        OnOpenAnimation();
    }

    protected virtual void OnClose()
    {
        OnCloseSound();
        OnCloseAnimation();
    }

    protected virtual void InitDisplay(object obj)
    {
    }

    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
    }
    private Transform mTrans;

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
                mTrans = base.transform;

            return mTrans;
        }
    }

    public static void StackWindow(BaseWnd wnd)
    {
        // Pops and destroys windows whose level is above the new one's, but never the bottom
        // entry.
        while ( stackWnd.Count>1 && stackWnd.Peek().iWndLevel > wnd.iWndLevel)
        {
            Destroy(stackWnd.Pop().gameObject);
        }
        stackWnd.Push(wnd);

        Vector3 tempPos = wnd.cachedTransform.localPosition;

        // Each stacked window sits 10 units nearer in z than the one below it: with three windows,
        // the new one gets z = -20.
        wnd.cachedTransform.localPosition = new Vector3(tempPos.x, tempPos.y, -10 * (stackWnd.Count - 1));
    }
}
