/*
 * Manages the social panels shown side by side. Create loads a prefab with a Params object; Ready
 * receives that object, names the panel after the prefab path, initializes it, slides the existing
 * panels left and itself right, and adds it to the static socialWnd registry. UpdateDisplayEx and
 * GetWndClass find panels in that registry by GameObject name, OnButtonExit reverses the slide
 * when a panel closes, and Destroy removes them all. CreateFixed loads a panel at a fixed depth
 * without adding it to the registry.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocialWnd : WndBase
{
    private class Params
    {
        public string prefab;
        public float offset;
        public bool flag = false;
        
        public Params(string str, float f, bool b)
        {
            prefab = str;
            offset = f;
            flag = b;
        }
    }

    /// <summary>
    /// Shared by all panels: maps each panel's GameObject to its SocialWnd component.
    /// </summary>
    static public Dictionary<object, object> socialWnd = new Dictionary<object, object>();

    void Start()
    { }

    void Ready(object param)
    {
        Params p = param as Params;
        // Only loads started through Create pass a Params, so any other parameter leaves the panel
        // unnamed and unregistered.
        if (p == null) return;

        string prefabPath = p.prefab;
        float offset = p.offset;

        SocialWnd m_Handler = this;

        // Keeps the last path segment, so "Social/WndSocial" becomes "WndSocial"; UpdateDisplayEx
        // and GetWndClass match against this name.
        name = prefabPath.Substring(prefabPath.LastIndexOf('/') + 1);
        ((SocialWnd)m_Handler).Init();

        #region tween
        // The first panel opens where it is loaded; only later panels shift the layout.
        if (socialWnd.Count > 0)
        {
            //重新设置所有面板
            float x = 0;
            Bounds b;
            foreach (KeyValuePair<object, object> item in socialWnd)
            {
                b = NGUIMath.CalculateRelativeWidgetBounds(((GameObject)item.Key).transform);
                x += b.size.x;
            }
            b = NGUIMath.CalculateRelativeWidgetBounds(transform);
            // Slide distances: with existing panels 400 wide in total, a new panel 300 wide and an
            // offset of 0, the new panel moves right by 400/2 - 23 = 177 and each existing panel
            // moves left by 300/2 - 23 = 127.
            float[] _x = new float[] { (x / 2) - 23 + offset, b.size.x / 2 - 23 + offset };

            TweenPosition _tp;
            foreach (KeyValuePair<object, object> item in socialWnd)
            {
                _tp = ((SocialWnd)item.Value).gameObject.GetComponent<TweenPosition>();
                if (_tp == null) _tp = ((SocialWnd)item.Value).gameObject.AddComponent<TweenPosition>();

                _tp.from = ((SocialWnd)item.Value).transform.localPosition;
                _tp.to = _tp.from - new Vector3(_x[1], 0, 0);
                _tp.duration = 0.5f;
                UITweener.Begin<TweenPosition>((GameObject)item.Key, 0.5f);
            }

            _tp = gameObject.AddComponent<TweenPosition>();
            _tp.from = transform.localPosition;
            _tp.to = _tp.from + new Vector3(_x[0], 0, 0);
            _tp.duration = 0.5f;
        }
        #endregion
        // Added after the width sum, so the new panel's own width is not counted in x.
        socialWnd.Add(gameObject, m_Handler);
    }

    public static void Create(string prefabName, bool flag = false, float offset_x = 0, AssetBundleLoader.DelegateAdded onAdded = null)
    {
        Params param = new Params(prefabName, offset_x, flag);
        AssetBundleLoader.AddChild(GameObject.Find(strRoot), "DynamicPrefabs/" + prefabName, param, onAdded);
    }

    public override void OnButtonExit(GameObject go)
    {
        socialWnd.Remove(gameObject);
        
        // Swapping from and to sends each remaining panel back to where it was before its last
        // slide.
        if (socialWnd.Count > 0)
        {
            foreach (KeyValuePair<object, object> item in socialWnd)
            {
                TweenPosition _tp = ((SocialWnd)item.Value).gameObject.GetComponent<TweenPosition>();
                if (_tp == null) _tp = ((SocialWnd)item.Value).gameObject.AddComponent<TweenPosition>();

                Vector3 pos = _tp.from;
                _tp.from = _tp.to;
                _tp.to = pos;
                _tp.duration = 0.5f;
                UITweener.Begin<TweenPosition>((GameObject)item.Key, 0.5f);
            }
        }
        
        OnClose();
    }

    /// <summary>
    /// Destroys the GameObject of every registered panel and empties the registry.
    /// </summary>
    public static void Destroy()
    {
        foreach (KeyValuePair<object, object> item in socialWnd)
        {
            Destroy((GameObject)item.Key);
        }

        socialWnd.Clear();
    }

    public static void UpdateDisplayEx(string name, object obj = null)
    {
        foreach (KeyValuePair<object, object> item in socialWnd)
        {
            // Every registered panel with that name is updated; an unknown name updates nothing.
            if (((GameObject)item.Key).name == name)
            {
                ((SocialWnd)item.Value).UpdateDisplay(obj);
            }
        }
    }

    public static SocialWnd GetWndClass(string name)
    {
        foreach (KeyValuePair<object, object> item in socialWnd)
        {
            if (((GameObject)item.Key).name == name)
            {
                return (SocialWnd)item.Value;
            }
        }
        // Returns null when no registered panel has that name.
        return null;
    }

    public static void CreateFixed(string prefabName, GameObject parent = null, object param = null, AssetBundleLoader.DelegateAdded onAdded = null)
    {
        if (parent == null)
            parent = GameObject.Find(strRoot);

        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/" + prefabName, param,
            delegate(GameObject go)
            {
                if (go)
                {
                    WndBase wb = go.GetComponent<WndBase>();
                    if (wb)
                    {
                        wb.name = prefabName.Substring(prefabName.LastIndexOf('/') + 1);
                        wb.Init();
                    }

                    // Fixed panels sit at z -30 over the parent's origin and are not added to
                    // socialWnd, so UpdateDisplayEx and OnButtonExit never see them.
                    go.transform.localPosition = new Vector3(0, 0, -30);
                }

                // onAdded runs even when the load produced no GameObject.
                if (onAdded != null)
                    onAdded(go);
                return;
            }
            );
    }
}
