/*
 * Base for modal windows loaded from prefabs, tracking the current one in the static wnd. Create
 * closes any current window and loads the prefab under the named root. When the prefab is added,
 * Create calls Init, which wires the exit button, adds a full-screen blocker child and a modal
 * EventBlocker, then runs OnOpen and with it the InitDisplay coroutine. OnButtonExit and Destroy
 * close the current window through OnClose and clear wnd. UpdateDisplay<T> and GetInstance<T>
 * reach that window only when it is of type T.
 */
using UnityEngine;
using System.Collections;

public class WndBase :BaseWnd
{
    public const string strRoot = "PanelUI 1 Window";

    static public WndBase wnd;

    public GameObject buttonExit;


    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        GlobalMethod.RegistObjectMessage(buttonExit, gameObject, "OnButtonExit", UIButtonMessage.Trigger.OnClick, true);

        AssetBundleLoader.AddChild(gameObject, "DynamicPrefabs/Duplicate/Blocker", null, delegate(GameObject go)
        {
            go.name = "_Blocker";
            go.transform.localPosition = new Vector3(0, 0, 1);

            BoxCollider collider = go.GetComponent<BoxCollider>();
            if (collider == null)
            {
                collider = gameObject.AddComponent<BoxCollider>();
            }
            // A 9999 by 9999 collider behind the window catches clicks that fall outside it.
            collider.size = new Vector3(9999f, 9999f, 0f);
            collider.center = new Vector3(0, 0, 1);

        });
        EventBlocker evb = gameObject.AddComponent<EventBlocker>();
        evb.m_evb = EventBlocker.EventBlockType.Modal;

        OnOpen();
    }

    static public void Create(string prefabName, GameObject parent = null, AssetBundleLoader.DelegateAdded func = null)
    {
        if (wnd)
        {
            wnd.OnButtonExit(null);
            wnd = null;
        }

        AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_CLOSE);
        if (parent == null)
        {
            parent = GameObject.Find(strRoot);
        }
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/" + prefabName, null, delegate(GameObject go)
        {
            wnd = go.GetComponent<WndBase>();
            if (wnd)
            {
                // Names the window after the last path segment, so "Duplicate/WndTrusteeship"
                // becomes "WndTrusteeship".
                wnd.name = prefabName.Substring(prefabName.LastIndexOf('/') + 1);
                wnd.Init();
            }

            // Set for every added prefab, even one without a WndBase component.
            go.transform.localPosition = new Vector3(0, 0, -30);

            if (func != null)
            {
                func(go);
            }
        });
    }

    protected override void OnOpen()
    {       

        StartCoroutine(InitDisplay());
    }

    protected virtual IEnumerator InitDisplay()
    {
        yield return null;
    }

    public virtual void OnButtonExit(GameObject go)
    {
        // Acts on whichever window is current in wnd, not necessarily this instance.
        if (wnd)
        {
            wnd.OnClose();
            wnd = null;
        }
    }

    static public void Destroy()
    {
        if (wnd != null)
        {
            wnd.OnButtonExit(null);
        }
    }

    public virtual void UpdateDisplay(object obj = null)
    {

    }

    static public void UpdateDisplay<T>(object obj = null) where T : WndBase
    {
        // The as-cast gives null when the current window is another type, and the update is then
        // skipped.
        T mwnd = wnd as T;
        if (mwnd != null)
        {
            mwnd.UpdateDisplay(obj);
        }
    }

    static public T GetInstance<T>() where T : WndBase
    {       
        return wnd as T;
    }
}
