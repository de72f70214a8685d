// Stand-in for NGUI: UIInput (text mirrored on its label, OnSubmit passed on to its receiver), UISlider (sliderValue with its foreground) and UIPopupList (items, selection and its drop-down of tappable items).
using System.Collections.Generic;
using UnityEngine;

// 打字由宿主完成: 它设置 text 并向输入框发 OnSubmit
public class UIInput : MonoBehaviour
{
    public UILabel label;
    /// <summary>
    /// maxChars is kept but never limits the text here, whereas NGUI's UIInput stops accepting
    /// characters once the text reaches it.
    /// </summary>
    public int maxChars = 0;
    public GameObject eventReceiver;
    public string functionName = "OnSubmit";

    string mText = "";
    string mDefaultText;
    bool mInit;
    bool mSelected;
    bool mSubmitting;

    // 开始时标签上的文字是提示文字, 输入为空时显示它
    void Init()
    {
        if (mInit)
            return;
        mInit = true;
        if (label == null)
            label = GetComponentInChildren<UILabel>();
        mDefaultText = label != null ? label.text : "";
    }

    void Awake()
    {
        Init();
    }

    public string text
    {
        get
        {
            Init();
            return mText;
        }
        set
        {
            Init();
            mText = value ?? "";
            if (label != null)
                label.text = string.IsNullOrEmpty(mText) ? mDefaultText : mText;
        }
    }

    public bool selected
    {
        get { return mSelected; }
        // Setting selected only stores the flag in this stub, whereas NGUI's UIInput also moves UI
        // focus to or away from the input.
        set { mSelected = value; }
    }

    // 提交: 向 eventReceiver (默认自身) 发 functionName(text), 然后失去焦点。
    // 发给自身的 "OnSubmit" 已由宿主的消息送到自身各组件, 不再重发。
    void OnSubmit()
    {
        if (mSubmitting || !enabled)
            return;
        mSubmitting = true;
        try
        {
            string submitted = text;
            GameObject receiver = eventReceiver != null ? eventReceiver : gameObject;
            if (!string.IsNullOrEmpty(functionName) && !(receiver == gameObject && functionName == "OnSubmit"))
                receiver.SendMessage(functionName, submitted, SendMessageOptions.DontRequireReceiver);
            selected = false;
        }
        finally
        {
            mSubmitting = false;
        }
    }
}

public class UISlider : MonoBehaviour
{
    public Transform foreground;

    [SerializeField] float rawValue = 1f;

    Vector3 mFullSize;
    bool mInit;

    public float sliderValue
    {
        get { return rawValue; }
        // Setting the value here notifies nobody, unlike NGUI's UISlider, which passes each change
        // on to its change callback and event receiver.
        set { Set(value); }
    }

    void Start()
    {
        Set(rawValue);
    }

    // 前景: 填充精灵改 fillAmount, 否则按值横向缩放
    void Set(float value)
    {
        rawValue = NGUITools.Clamp01(value);
        if (foreground == null)
            return;
        UIFilledSprite filled = NGUITools.Own<UIFilledSprite>(foreground.gameObject);
        if (filled != null)
        {
            filled.fillAmount = rawValue;
            return;
        }
        if (!mInit)
        {
            mInit = true;
            mFullSize = foreground.localScale;
        }
        foreground.localScale = new Vector3(mFullSize.x * rawValue, mFullSize.y, mFullSize.z);
    }
}

// 点击打开下拉列表: 父物体下的 "Drop-down List", 每项是以文字命名、带 UILabel 的子物体, 点一项即选中并关闭
public class UIPopupList : MonoBehaviour
{
    public delegate void OnSelectionChange(string item);

    public List<string> items = new List<string>();
    public GameObject eventReceiver;
    public string functionName = "OnSelectionChange";
    public OnSelectionChange onSelectionChange;

    [SerializeField] string mSelectedItem;

    GameObject mChild;

    public string selection
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value)
                return;
            mSelectedItem = value;
            if (onSelectionChange != null)
                onSelectionChange(value);
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    // 开始时选第一项 (或预先给的一项), 会通知接收者
    void Start()
    {
        if (string.IsNullOrEmpty(mSelectedItem))
        {
            if (items.Count > 0)
                selection = items[0];
        }
        else
        {
            string s = mSelectedItem;
            mSelectedItem = null;
            selection = s;
        }
    }

    void OnClick()
    {
        if (!enabled)
            return;
        if (mChild != null)
        {
            Close();
            return;
        }
        if (items.Count == 0)
            return;
        mChild = NGUITools.AddChild(transform.parent != null ? transform.parent.gameObject : null);
        mChild.name = "Drop-down List";
        mChild.transform.localPosition = transform.localPosition;
        for (int i = 0; i < items.Count; ++i)
        {
            string item = items[i];
            UILabel lbl = NGUITools.AddWidget<UILabel>(mChild);
            lbl.name = item;
            lbl.text = item;
            lbl.pivot = UIWidget.Pivot.TopLeft;
            lbl.MakePixelPerfect();
            lbl.transform.localPosition = new Vector3(0f, -i * lbl.font.size, -1f);
            NGUITools.AddWidgetCollider(lbl.gameObject);
            UIEventListener.Get(lbl.gameObject).onClick = delegate(GameObject go)
            {
                selection = item;
                Close();
            };
        }
    }

    void OnDisable()
    {
        Close();
    }

    void Close()
    {
        if (mChild != null)
            Destroy(mChild);
        mChild = null;
    }
}
