/*
 * Scales a tween target on press and release with TweenScale and sends messages to funcGo.
 * funcStart is sent right away on press, and funcEnd is sent through the tween's finish callback
 * after release. The target defaults to this transform, and its rest scale is captured on the
 * first press.
 */
using UnityEngine;

/// <summary>
/// UNITY押下，NGUI, 放大
/// </summary>
[AddComponentMenu("NGUI/Interaction/Button Scale Extern")]
public class UIButtonScaleEx : MonoBehaviour
{
    public GameObject funcGo;
    public string funcStart;
    public string funcEnd;
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;

    Vector3 mScale;
    bool mInitDone = false;

    void Start()
    {
    }

    void OnDisable()
    {
        if (tweenTarget != null)
        {
            TweenScale ts = tweenTarget.GetComponent<TweenScale>();

            if (ts != null)
            {
                // Puts the stored tween back to the rest scale and stops it, keeping funcEnd on
                // funcGo as its finish message.
                ts.scale = mScale;
                ts.enabled = false;
                ts.eventReceiver = funcGo;
                ts.callWhenFinished = funcEnd;
            }
        }
    }

    void Init()
    {
        mInitDone = true;
        if (tweenTarget == null) tweenTarget = transform;
        mScale = tweenTarget.localScale;
    }

    void OnPress(bool isPressed)
    {
        if (enabled)
        {
            if (isPressed)
                funcGo.SendMessage(funcStart);
            else
                transform.localScale = pressed;


            if (!mInitDone) Init();
            // A press scales the rest scale by pressed (1.05 by default). A release returns to the
            // rest scale, or to rest times hover (1.1) while the pointer still highlights this
            // button.
            TweenScale ts = TweenScale.Begin(tweenTarget.gameObject, duration, isPressed ? Vector3.Scale(mScale, pressed) :
                (UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : mScale));
            ts.method = UITweener.Method.EaseInOut;
            // Only the release tween is given funcEnd and funcGo as its finish message.
            if (!isPressed)
            {
                ts.callWhenFinished = funcEnd;
                ts.eventReceiver = funcGo;
            }

        }
    }
}
