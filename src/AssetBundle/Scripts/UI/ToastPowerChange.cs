/*
 * Shows a combat-power change as a row of digit sprites, each turning from its old digit to its
 * new one. Show replaces any previous instance and loads the prefab with the two values. Ready
 * stores them and hides the prefab's widgets, and Start then builds the digits in Init. Current
 * records the latest value even in battle, when nothing is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToastPowerChange : MonoBehaviour
{
    private class Params
    {
        public int iFrom;
        public int iTo;
        public Params(int f, int t)
        {
            iFrom = f;
            iTo = t;
        }
    }

    /// <summary>
    /// Toast根节点路径
    /// </summary>
    public const string strRoot = "PanelUI 3 Toast";

    /// <summary>
    /// The instance on screen; OnDestroy clears it only when it still points to the dying object.
    /// </summary>
    private static ToastPowerChange mSingleton;
    /// <summary>
    /// 当前显示的总战力
    /// </summary>
    public static int Current;

    public UIAtlas atlas;
    /// <summary>
    /// 每个树字的精灵名前缀
    /// </summary>
    public string prefix;
    private int valFrom;
    private int valTo;

    private UIWidget[] widgets;

    private void Ready(object param)
    {
        Params p = param as Params;
        mSingleton = this;
        mSingleton.widgets = GetComponentsInChildren<UIWidget>();
        if (mSingleton.widgets.Length > 0)
        {
            foreach (UIWidget widget in mSingleton.widgets)
                widget.alpha = 0;
        }
        mSingleton.valFrom = p.iFrom;
        mSingleton.valTo = p.iTo;
        // Starts 50 units lower than the loader placed it.
        transform.localPosition += new Vector3(0, -50f, 0f);
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
 
    }

    void OnDestroy()
    {
        if (mSingleton == this)
            mSingleton = null;
    }

    void Init()
    {
        gameObject.AddComponent<UIToast>().SetDuration(0.25f, 1.5f, 0.25f);

        List<UISprite> sprites = new List<UISprite>();
        int _iFrom = this.valFrom;
        int _iTo = this.valTo;
        // Reads both numbers one decimal place at a time from the lowest, continuing until both
        // run out. Example: 95 to 102 gives pairs (5,2), (9,0) and (0,1), each with a switcher.
        while (_iFrom > 0 || _iTo > 0)
        {
            int val = _iFrom % 10;
            _iFrom /= 10;
            UISprite sp = NGUITools.AddSprite(gameObject, atlas, prefix + val);
            sp.pivot = UIWidget.Pivot.Left;
            sp.alpha = 0;
					sp.MakePixelPerfect();
            if (_iTo > 0)
            {
                int to = _iTo % 10;
                _iTo /= 10;
                if (val != to)
                {
                    SwitchSprite switcher = sp.gameObject.AddComponent<SwitchSprite>();
                    switcher.strFrom = prefix + val;
                    switcher.strTo = prefix + to;
                    switcher.strTrans = prefix + "m";
                }
            }
            else
            {
                // When the old number has more digits, its extra digits switch to the "@" sprite.
                SwitchSprite switcher = sp.gameObject.AddComponent<SwitchSprite>();
                switcher.strFrom = prefix + val;
                switcher.strTo = prefix + "@";
                switcher.strTrans = prefix + "m";
            }
            sprites.Add(sp);
        }
        float tmp = 0;
        // Lays the digits out from the highest place, advancing x by each sprite's scale, its
        // pixel width after MakePixelPerfect.
        for (int i = sprites.Count - 1; i >= 0; --i)
        {
            sprites[i].transform.localPosition = new Vector3(tmp, 0, -5);
            tmp += sprites[i].transform.localScale.x;
        }
    }

    public static void Show(int from, int to)
    {
        if (from != to)
        {
            // In battle the display is skipped, but Current is still updated.
            if (MasterData.Status != MasterData.MasterStatus.STAT_BATTLE)
            {
                if (mSingleton)
                    GameObject.Destroy(mSingleton.gameObject);
                AssetBundleLoader.AddChild(GameObject.Find(Toast.strRoot), "DynamicPrefabs/UIToast/ToastPowerChange",
                    new Params(from, to), null);
            }
            Current = to;
        }
    }


}
