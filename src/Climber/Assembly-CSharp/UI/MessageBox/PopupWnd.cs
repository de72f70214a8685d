/*
 * Base for popups that allows one visible instance at a time under the "PanelUI 2 MessageBox"
 * object, with further requests queued. Create loads the prefab asynchronously and sets
 * isCreating, so requests arriving during a load are queued. A non-immediate request is also
 * queued when MasterData.Status is positive or a popup is already open. An immediate request
 * replaces the current popup instead. When the current instance is destroyed, the next queued
 * entry is opened, which chains the queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupWnd : BaseWnd {
	public const string strRoot = "PanelUI 2 MessageBox";

	static PopupWnd mInstance;
	public static PopupWnd Instance {
		get {
			return mInstance;
		}
	}

	protected struct WndInfo {
		public string strPrefab;
		public object param;
		public WndInfo(string prefab, object p) {
			this.strPrefab = prefab; this.param = p;
		}
	}

	/// <summary>
	/// Entries keep only the prefab and parameter, so a queued popup later opens through the
	/// normal, non-immediate path.
	/// </summary>
	protected static Queue<WndInfo> queWnd = new Queue<WndInfo>();

	void Start() {
		
	}
	
	void Update() {
		
	}

	void OnApplicationQuit() {
		queWnd.Clear();
	}

	protected virtual void OnDestroy() {
		// An instance replaced by an immediate popup is destroyed only at the end of the frame,
		// after mInstance already points to the new one. That is why this check stops it from
		// dequeuing.
		if (mInstance == this) {
			mInstance = null;
			Dequeue();
		}
	}

	protected virtual void Init(object param) {
		name = GetType().Name;
		OnOpen();
	}

	static bool isCreating = false;
	static void CreateSync(string strPrefab, object param, bool bImmediately) {

		if (!bImmediately) {
			if(MasterData.Status > 0 || mInstance != null) {
				Enqueue(strPrefab, param);
				// Resets the flag on every exit path; otherwise every later Create would only
				// queue.
				isCreating = false;
				return;
			}
		}

		if (mInstance != null) {
			GameObject.Destroy(mInstance.gameObject);
		}

		Debug.Log("POP UP: " + strPrefab);
		GameObject goMB = GameObject.Find(strRoot);
		if (goMB != null) {
			GameObject go = AssetBundleLoader.AddChild(strPrefab, GameObject.Find(strRoot));
			mInstance = go.GetComponent<PopupWnd>();
			mInstance.Init(param);
		} else {
			Debug.LogError("PanelUI 2 MessageBox NOT EXIST!");
		}
		isCreating = false;
	}
	protected static void Create(string strPrefab, object param, bool bImmediately=false) {
		// Serialises loads: while one prefab is loading, further requests wait in the queue.
		if (isCreating) {
			Enqueue(strPrefab, param);
			return;
		}
		isCreating = true;
		AssetBundleLoader.LoadPrefab(strPrefab,
		                             delegate(GameObject go) {
			CreateSync(strPrefab, param, bImmediately);
		});
	}

	public static void Enqueue(string strPrefab, object param) {
		Debug.Log("ENQUEUE: " + strPrefab);
		queWnd.Enqueue(new WndInfo(strPrefab, param));

	}

	public static void Dequeue() {
		if (queWnd.Count > 0) {
			WndInfo wnd = queWnd.Dequeue();
			Create(wnd.strPrefab, wnd.param);
			Debug.Log("DEQUEUE: " + wnd.strPrefab);
		}
	}
	
	public static void ClearQueue() {
		queWnd.Clear();
	}
	
	public static int queuedWnds() {
		// Counts the popup currently loading as queued.
		if (isCreating)
			return queWnd.Count + 1;
		else
			return queWnd.Count;
	}
}
