/*
 * Base for windows loaded from DynamicPrefabs, with one open at a time. Create instantiates the
 * prefab under the named root, sets it to z -20, names it after the last path segment, then calls
 * OnOpen and Init. Init closes any other open instance through OnButtonExit before storing itself
 * in m_instance, and OnDestroy clears it. The static UpdateDisplay<T> and Destroy act on whichever
 * window is current.
 */
using UnityEngine;

public class MasterWnd2 : BaseWnd
{
	
	public const string strRoot = "PanelUI 1 Window";
	
	protected static MasterWnd2 m_instance;

	public GameObject btnExit;
	public Transform Block; 
	
	UISprite	spMark;
	
	public static UIPanel RootPanel = null;
	
	public static void Create(string strPrefab, GameObject parent = null, object param = null, EventBlocker.EventBlockType blockType = EventBlocker.EventBlockType.Cancel)
	{ 
		MasterWnd2 currWnd = null; 
		if (parent == null) 
		{ 
			parent = GameObject.Find(strRoot);
		} 
		
		AssetBundleLoader.AddChild(parent, 	"DynamicPrefabs/" + strPrefab, 				param, 
			delegate(GameObject go)
	        { 
				if (go != null) 
				{
					go.transform.localPosition = new Vector3(0,0,-20); 
					// "VIP/VIPCheckPanel" becomes "VIPCheckPanel". Without a slash, LastIndexOf
					// gives -1 and the whole string is kept.
					go.name =  strPrefab.Substring(strPrefab.LastIndexOf('/')+1); 
					currWnd = go.GetComponent<MasterWnd2>(); 
					currWnd.OnOpen(); 
					currWnd.Init(blockType); 
	        	} 
			}); 
	}
	
	
	protected virtual void Init(EventBlocker.EventBlockType blockType = EventBlocker.EventBlockType.Cancel)
	{
		// A repeated Init on the current instance returns before registering handlers again.
		// Replacing another instance plays the tab-shift sound.
		if (m_instance != null)
		{
			if (m_instance != this)
			{
				m_instance.OnButtonExit(null);
			}
			else
			{
				return;
			}
			AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_TAG_SHIFT, AudioMain.STYLE.New);
		}
		
		m_instance = this;
		
		MasterWnd.InitCollider(gameObject, "OnButtonExit"); 
		
		GlobalMethod.RegistObjectMessage (btnExit, gameObject, "OnButtonExit", UIButtonMessage.Trigger.OnClick); 
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	protected virtual void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}
	
	#region - Virtual Functions -
	
	public static MasterWnd2 InstanceEx
	{
		get
		{
			return m_instance;
		}
	}
	
	public virtual void OnButtonExit(GameObject go)
	{
		OnClose ();
	}

	public virtual void UpdateDisplay(object obj)
	{
	}
	
	public static void UpdateDisplay<T>(object obj)	where T : MasterWnd2
	{
		// Does nothing when no window is open or the current one is not a T.
		T wnd = m_instance as T;
		if (wnd != null)
		{
			wnd.UpdateDisplay(obj);
		}
	}
	
	public static void Destroy()
	{
		if (m_instance != null)
		{
			m_instance.OnButtonExit(null);
		}
	}

	#endregion
}
