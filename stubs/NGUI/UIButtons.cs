// Stand-in for NGUI: the controls that answer the tap messages (OnPress, OnClick, OnHover, OnSelect...): UIButton, UIImageButton, UIButtonMessage, UIButtonScale, UIEventListener, UICheckbox.
using UnityEngine;

// 游戏只用它的类型 (及子类); 颜色变化不必模拟
public class UIButton : MonoBehaviour
{
}

public class UIImageButton : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    // 如 NGUI: 醒来时找目标 (别的脚本的 Start 可能先用到它)
    void Awake()
    {
        if (target == null)
            target = GetComponentInChildren<UISprite>();
    }

    void OnHover(bool isOver)
    {
        SetImage(isOver ? hoverSprite : normalSprite);
    }

    void OnPress(bool pressed)
    {
        SetImage(pressed ? pressedSprite : (UICamera.IsHighlighted(gameObject) ? hoverSprite : normalSprite));
    }

    // 空白预制件没有精灵名时保留目标原来的精灵
    void SetImage(string sprite)
    {
        if (!enabled)
            return;
        if (target == null)
            Awake();
        if (target != null && !string.IsNullOrEmpty(sprite))
        {
            target.spriteName = sprite;
            target.MakePixelPerfect();
        }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public enum Trigger
    {
        OnClick,
        OnMouseOver,
        OnMouseOut,
        OnPress,
        OnRelease,
        OnDoubleClick,
    }

    /// <summary>
    /// This stub has no includeChildren option like NGUI's, so only the target itself receives the
    /// message.
    /// </summary>
    public GameObject target;
    public string functionName;
    public Trigger trigger = Trigger.OnClick;

    void OnHover(bool isOver)
    {
        if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)))
            Send();
    }

    void OnPress(bool isPressed)
    {
        if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
            Send();
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
            Send();
    }

    void OnDoubleClick()
    {
        if (enabled && trigger == Trigger.OnDoubleClick)
            Send();
    }

    // 把 functionName 发给 target (默认自身), 参数为按钮物体
    void Send()
    {
        if (string.IsNullOrEmpty(functionName))
            return;
        if (target == null)
            target = gameObject;
        target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;

    Vector3 mScale;
    bool mStarted;

    void Start()
    {
        if (mStarted)
            return;
        mStarted = true;
        if (tweenTarget == null)
            tweenTarget = transform;
        mScale = tweenTarget.localScale;
    }

    void OnDisable()
    {
        if (mStarted && tweenTarget != null)
        {
            TweenScale tc = NGUITools.Own<TweenScale>(tweenTarget.gameObject);
            if (tc != null)
            {
                tc.scale = mScale;
                tc.enabled = false;
            }
        }
    }

    void OnPress(bool isPressed)
    {
        if (!enabled)
            return;
        Start();
        Vector3 to = isPressed ? Vector3.Scale(mScale, pressed) : (UICamera.IsHighlighted(gameObject) ? Vector3.Scale(mScale, hover) : mScale);
        TweenScale.Begin(tweenTarget.gameObject, duration, to).method = UITweener.Method.EaseInOut;
    }

    void OnHover(bool isOver)
    {
        if (!enabled)
            return;
        Start();
        TweenScale.Begin(tweenTarget.gameObject, duration, isOver ? Vector3.Scale(mScale, hover) : mScale).method = UITweener.Method.EaseInOut;
    }
}

// 把收到的消息转给委托
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public object parameter;

    /// <summary>
    /// NGUI's UIEventListener also has delegates for hover, double-click, drag, drop, input, key,
    /// scroll and submit. This stub forwards only click, press and select, so the other messages
    /// reach no delegate.
    /// </summary>
    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public BoolDelegate onSelect;

    void OnClick()
    {
        if (onClick != null)
            onClick(gameObject);
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null)
            onPress(gameObject, isPressed);
    }

    void OnSelect(bool selected)
    {
        if (onSelect != null)
            onSelect(gameObject, selected);
    }

    static public UIEventListener Get(GameObject go)
    {
        UIEventListener listener = NGUITools.Own<UIEventListener>(go);
        if (listener == null)
            listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}

// 点击切换; 状态变化时调用 onStateChange 并向 eventReceiver 发 functionName(bool); 有 radioButtonRoot 时为单选组
public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public UISprite checkSprite;
    public bool startsChecked = true;
    public Transform radioButtonRoot;
    public GameObject eventReceiver;
    public string functionName = "OnActivate";
    public OnStateChange onStateChange;

    bool mChecked = true;
    bool mStarted;

    public bool isChecked
    {
        get { return mChecked; }
        // There is no optionCanBeNone as in NGUI, so a checked item in a radio group can only be
        // cleared by checking another item in its group.
        set
        {
            // 单选组里点已选中的一项不会取消
            if (radioButtonRoot == null || value || !mStarted)
                Set(value);
        }
    }

    void Awake()
    {
        if (checkSprite != null)
            checkSprite.alpha = startsChecked ? 1f : 0f;
    }

    // 开始时按 startsChecked 设置一次, 会通知接收者
    void Start()
    {
        if (eventReceiver == null)
            eventReceiver = gameObject;
        mChecked = !startsChecked;
        mStarted = true;
        Set(startsChecked);
    }

    void OnClick()
    {
        if (enabled)
            isChecked = !isChecked;
    }

    void Set(bool state)
    {
        if (!mStarted)
        {
            mChecked = state;
            startsChecked = state;
            if (checkSprite != null)
                checkSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mChecked == state)
            return;
        if (radioButtonRoot != null && state)
        {
            foreach (UICheckbox cb in radioButtonRoot.GetComponentsInChildren<UICheckbox>(true))
            {
                if (cb != this && cb.radioButtonRoot == radioButtonRoot)
                    cb.Set(false);
            }
        }
        mChecked = state;
        if (checkSprite != null)
            checkSprite.alpha = state ? 1f : 0f;
        // NGUI sets the static UICheckbox.current to this checkbox while it notifies. The stub has
        // no such field.
        if (onStateChange != null)
            onStateChange(mChecked);
        if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
            eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
    }
}
