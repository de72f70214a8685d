/*
 * Base class for windows of which one at a time is registered as open, in the static Wnd. Create
 * loads a prefab under the root object and calls OnOpen. OnOpen runs Init, which closes any other
 * registered window, fits a collider and adds a screen-sized backdrop, then wires the close
 * handlers and starts the InitDisplay coroutine that subclasses override. Static helpers such as
 * UpdateDisplay<T> and ShowItemTip<T> forward only to the current window, and only when it has the
 * requested type. The Check* helpers set unlock requirements on buttons and stack reward entries.
 */
using UnityEngine;
using System.Collections;

public class MasterWnd : BaseWnd
{
    /// <summary>
    /// Name of the scene object that new windows are parented to. goRoot calls GameObject.Find with
    /// it on every access.
    /// </summary>
    public const string strRoot = "PanelUI 1 Window";
    /// <summary>
    /// The single window currently registered as open. Init sets it; OnButtonExit(null) and that
    /// window's own OnDestroy clear it.
    /// </summary>
    public static MasterWnd Wnd = null;

    /// <summary>
    /// Prefab path of the last window opened with bReopen set, otherwise empty; OnButtonExit clears
    /// it.
    /// </summary>
    public static string lastWindow;

    public static GameObject goRoot
    {
        get { return GameObject.Find(strRoot); }
    }

    public bool bMark = true;
    public GameObject btnExit;
    public Transform Block;
    public UILabel WindowName;
    public bool bReopen = false;

    /// <summary>
    /// When set to Cancel, clicks on the backdrop sprite also call OnButtonExit.
    /// </summary>
    public EventBlocker.EventBlockType blockType;

    /// <summary>
    /// Backdrop sprite created by Init. InitCloseMessage reads it, so Init must run first or spMark
    /// is null.
    /// </summary>
    private UISprite spMark;

    private void InitCloseMessage()
    {
        GlobalMethod.RegistObjectMessage(btnExit, gameObject, "OnButtonExit", UIButtonMessage.Trigger.OnClick, true);
        if (blockType == EventBlocker.EventBlockType.Cancel)
        {
            GlobalMethod.RegistObjectMessage(spMark.gameObject, gameObject, "OnButtonExit", UIButtonMessage.Trigger.OnClick, true);
        }
    }

    /// <summary>
    /// Returns at once when this window is already registered, so repeated calls do not rebuild the
    /// collider or backdrop. Otherwise a different open window is destroyed through
    /// OnButtonExit(null), which clears Wnd, and a tab-switch sound plays before this window takes
    /// its place.
    /// </summary>
    virtual protected void Init()
    {
        if (Wnd != null) // 已有窗口在显示
        {
            if (Wnd != this)
            {
                Wnd.OnButtonExit(null);
            }
            else // 已位于本窗口
            {
                return;
            }
            AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT);
        }

        Wnd = this;
        cachedTransform.localPosition = Vector3.zero;

        if (Block == null)
        {
            Block = cachedTransform;
        }
        // Measures the widgets under Block (the whole window when Block is unset) relative to this
        // transform and fits the collider to them, flattened to zero depth at z = 1.
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(cachedTransform, Block);
        BoxCollider box = gameObject.GetComponent<BoxCollider>();
        if (box == null)
        {
            box = gameObject.AddComponent<BoxCollider>();
        }
        box.center = new Vector3(bounds.center.x, bounds.center.y, 1f);
        box.size = new Vector3(bounds.size.x, bounds.size.y, 0f);

        // Backdrop layer at z = 2 in its own panel; its sprite is scaled to 9999 so it covers the
        // area around the window.
        GameObject goBorder = NGUITools.AddChild(gameObject);  //  创建
        goBorder.name = "_Mark";
        goBorder.transform.localPosition = new Vector3(0, 0, 2f);
        goBorder.AddComponent<UIPanel>();
        spMark = NGUITools.AddSprite(goBorder, null, "win_hongdi");
        AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", spMark,
            delegate(UIAtlas atlas, UISprite sp)
            {
                // Runs once the common atlas has loaded. Alpha follows bMark, so an unmarked
                // window keeps an invisible backdrop. The backdrop collider is added only at this
                // point.
                sp.name = "spMark";
                sp.cachedTransform.localScale = new Vector3(9999f, 9999f, 1f);
                sp.alpha = bMark ? 1f : 0f;
                box = spMark.gameObject.AddComponent<BoxCollider>();
                box.size = new Vector3(9999f, 9999f, 0f);
            });
    }

    private void OnHideTip()
    {
        BaseTip.Hide();
    }

    virtual protected void OnDestroy()
    {
        // Clears the registration only if it still points here, so destroying a window that has
        // already been replaced does not unregister the newer one.
        if (Wnd == this)
        {
            Wnd = null;
        }
    }

    /// <summary>
    /// Adds a label on top of the window at z = -10, using WindowName's font, which must therefore
    /// be assigned. The caller receives the label to position or remove.
    /// </summary>
    protected UILabel FloatTip(string text)
    {
        UILabel lb = NGUITools.AddWidget<UILabel>(gameObject);
        lb.cachedTransform.localPosition = new Vector3(0, 0, -10f);
        lb.font = WindowName.font;
        lb.text = text;
        lb.MakePixelPerfect();
        return lb;
    }

    /// <summary>
    /// With no window registered, Init runs and the rest is left to base.OnOpen. When another
    /// window is open, Init replaces it, and the close handlers and the InitDisplay coroutine are
    /// started here directly.
    /// </summary>
    protected override void OnOpen()
    {
        if (Wnd == null)
        {
            Init();
            base.OnOpen();
        }
        else
        {
            Init();
            InitCloseMessage();
            StartCoroutine(InitDisplay());
        }
    }

    /// <summary>
    /// InitCloseMessage needs spMark, so this path assumes Init has already run.
    /// </summary>
    protected override void InitDisplay(object obj)
    {
        StartCoroutine(InitDisplay());
        InitCloseMessage();
    }

    /// <summary>
    /// Default hook that waits one frame; subclasses fill the window in their overrides.
    /// </summary>
    virtual protected IEnumerator InitDisplay() { yield return null; }
    virtual public void UpdateDisplay(object obj) { }
    virtual public void ShowItemTip(object obj) { }

    /// <summary>
    /// A non-null go means a click, which goes through OnClose. A null go means a programmatic
    /// close, which destroys the object immediately and sets Wnd to null.
    /// </summary>
    virtual public void OnButtonExit(GameObject go)
    {
        lastWindow = string.Empty;
        if (go)
        {
            OnClose();
        }
        else
        {
            UnityEngine.Object.Destroy(gameObject);
            Wnd = null;
        }
    }

    /// <summary>
    /// Runs only when GlobalMethod.bLockFunc is set. Array position i must match the child
    /// SmithyFrame/Button i, because each button receives the grade and task required by that
    /// function's open record.
    /// </summary>
    protected void CheckSmithyFunc()
    {
        if (!GlobalMethod.bLockFunc)
            return;

        MainUI.FUNC[] checkFuncs = new MainUI.FUNC[]
        {
            MainUI.FUNC.Smithing,
            MainUI.FUNC.Embed,
            MainUI.FUNC.Design,
            MainUI.FUNC.Forge,
        };

        for (int i = 0; i < checkFuncs.Length; i++)
        {
            ButtonWnd btn = cachedTransform.Find("SmithyFrame/Button" + i).GetComponent<ButtonWnd>();
            CMD_G_FunctionOpen func = PlayerData.MyData.GetData<CMD_G_FunctionOpen>(20, (int)checkFuncs[i]);
            btn.needGrade = func.iGrade;
            btn.needTask = func.iTaskID;
        }
    }

    /// <summary>
    /// Same pattern for MasterFrame/Button0 to Button4; the Enchant button is hidden whatever its
    /// requirements.
    /// </summary>
    protected void CheckMasterFunc()
    {
        if (!GlobalMethod.bLockFunc)
            return;

        MainUI.FUNC[] checkFuncs = new MainUI.FUNC[]
        {
            MainUI.FUNC.Bag,
            MainUI.FUNC.Detail,
            MainUI.FUNC.Rank,
            MainUI.FUNC.Talent,
            MainUI.FUNC.Enchant,
        };

        for (int i = 0; i < checkFuncs.Length; i++)
        {
            ButtonWnd btn = cachedTransform.Find("MasterFrame/Button" + i).GetComponent<ButtonWnd>();
            CMD_G_FunctionOpen func = PlayerData.MyData.GetData<CMD_G_FunctionOpen>(20, (int)checkFuncs[i]);
            btn.needGrade = func.iGrade;
            btn.needTask = func.iTaskID;
            // 国服附魔功能取消
            if (checkFuncs[i] == MainUI.FUNC.Enchant)
                btn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same pattern for GOCheck/Button0 and Button1.
    /// </summary>
    protected void CheckDailyFunc()
    {
        if (!GlobalMethod.bLockFunc)
            return;

        MainUI.FUNC[] checkFuncs = new MainUI.FUNC[]
        {
            MainUI.FUNC.SignIn,
            MainUI.FUNC.Active
        };

        for (int i = 0; i < checkFuncs.Length; i++)
        {
            ButtonWnd btn = cachedTransform.Find("GOCheck/Button" + i).GetComponent<ButtonWnd>();
            CMD_G_FunctionOpen func = PlayerData.MyData.GetData<CMD_G_FunctionOpen>(20, (int)checkFuncs[i]);
            btn.needGrade = func.iGrade;
            btn.needTask = func.iTaskID;
        }
    }

    /// <summary>
    /// Stacks the visible reward entries from the top. Each shown entry takes the next row at y =
    /// 45 - 110 * row, so three shown entries sit at 45, -65 and -175; hidden entries take no row.
    /// The rank entry shows while the rank function is open and the record's iCurrent is below
    /// iFinish, or iFinish is 0.
    /// </summary>
    protected void CheckRewardFunc()
    {
        int row = 0;

        Transform center = cachedTransform.Find("GOCheck/ckVIP");
        if (VIPData.IsVIP() && VIPData.GetGiftID() != 0)
        {
            center.localPosition = new Vector3(0f, 45f - 110f * row++, 0f);
        }
        else
        {
            center.gameObject.SetActive(false);
        }

        center = cachedTransform.Find("GOCheck/ckRank");
        CMD_G_DailyQuestData runt = PlayerData.MyData.GetData<CMD_G_DailyQuestData>(12, 99);
        if (MainUI.GetFunc(MainUI.FUNC.Rank) 
            && (runt.iFinish == 0 || runt.iCurrent < runt.iFinish))
        {
            center.localPosition = new Vector3(0f, 45f - 110f * row++, 0f);
        }
        else
        {
            center.gameObject.SetActive(false);
        }

        center = cachedTransform.Find("GOCheck/ckPush");
        if (ActivitiesData.hasPresent())
        {
            center.localPosition = new Vector3(0f, 45f - 110f * row++, 0f);
        }
        else
        {
            center.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns null when no window is open or the open one is not a T.
    /// </summary>
    public static T GetInstance<T>() where T : MasterWnd
    {
        return Wnd as T;
    }

    /// <summary>
    /// Set while a prefab load is in progress; Create calls made during that time return without
    /// being queued.
    /// </summary>
    static bool isCreating = false;
    public static bool Creating
    {
        get { return isCreating; }
    }

    public static void Create(string strPrefab, object param = null, AssetBundleLoader.DelegateAdded onCreated = null)
    {
        if (isCreating)
            return;
        isCreating = true;

        Debug.Log("Wnd Create: " + strPrefab);

        GuideArrow.Pause();
        // The guide arrow stays paused until the load callback runs, on success or failure;
        // isCreating is reset there as well.
        AssetBundleLoader.AddChild(goRoot, "DynamicPrefabs/" + strPrefab, param,
            delegate(GameObject go)
            {
                if (go)
                {
                    Unit.goTemp = Unit.CreateSubPanel(go);
                    // The object is named after the last path segment, so "a/b" becomes "b".
                    go.name = strPrefab.Substring(strPrefab.LastIndexOf('/') + 1);
                    MasterWnd wnd = go.GetComponent<MasterWnd>();
                    wnd.OnOpen();
                    // Remembers the path only for windows marked bReopen.
                    lastWindow = wnd.bReopen ? strPrefab : string.Empty;
                    if (onCreated != null)
                        onCreated(go);
                }
                else
                {
                    // A null object is treated as a function not yet available, and only a toast
                    // is shown.
                    Toast.Show("该功能尚未开放", null, "DynamicPrefabs/UIToast/Toast");
                }
                GuideArrow.Continue();
                isCreating = false;
            });
    }

    public static void CreateNew(string strPrefab, object param = null, AssetBundleLoader.DelegateAdded onCreated = null)
    {
        // Closes the current window immediately, before the new prefab has loaded.
        if (Wnd != null) Wnd.OnButtonExit(null);
        Create(strPrefab, param, onCreated);
    }

    /// <summary>
    /// Forwarded only when the open window is a T; otherwise the call is dropped.
    /// </summary>
    public static void ShowItemTip<T>(object obj) where T : MasterWnd
    {
        T wnd = Wnd as T;
        if (wnd != null)
        {
            wnd.ShowItemTip(obj);
        }
    }

    public static void UpdateDisplay<T>(object obj) where T : MasterWnd
    {
        T wnd = Wnd as T;
        if (wnd != null)
        {
            wnd.UpdateDisplay(obj);
        }
    }

    public static void CloseCurWnd()
    {
        if (Wnd != null)
        {
            Wnd.OnButtonExit(null);
        }
    }

    /// <summary>
    /// 适应性初始化BoxCollider
    /// </summary>
    public static void InitCollider(GameObject go, string strExitFun, bool bMark=true)
    {
        // Static counterpart of Init's collider and backdrop that works on any object. With bMark,
        // the object's own collider is fitted to its widget bounds.
        if (bMark)
        {
            BoxCollider box = go.GetComponent<BoxCollider>();
            if (box == null)
            {
                box = go.AddComponent<BoxCollider>();
            }
            Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
            // Subtracting center.z + 0.5 always leaves the center at z = -0.5 (for example, 3
            // becomes -0.5), and the size loses its depth.
            box.center = bounds.center - new Vector3(0, 0, bounds.center.z + 0.5f);
            box.size = bounds.size - new Vector3(0f, 0f, bounds.size.z);
        }
        // Unlike Init, the backdrop is always opaque, its collider is added immediately rather
        // than after the atlas loads, and a click on it always calls strExitFun on go.
        GameObject goBorder = NGUITools.AddChild(go);  //  创建
        goBorder.name = "_Mark";
        goBorder.transform.localPosition = new Vector3(0, 0, 2f);
        goBorder.AddComponent<UIPanel>();
        UISprite spMark = NGUITools.AddSprite(goBorder, null, "win_hongdi");
        AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", spMark,
            delegate(UIAtlas atlas, UISprite sp)
            {
                sp.name = "spMark";
                sp.cachedTransform.localScale = new Vector3(9999f, 9999f, 1f);
                sp.alpha = 1f;
            });
        BoxCollider box2 = goBorder.AddComponent<BoxCollider>();
        box2.size = new Vector3(9999f, 9999f, 0f);
        GlobalMethod.RegistObjectMessage(goBorder, go, strExitFun, UIButtonMessage.Trigger.OnClick, true);
    }
}
