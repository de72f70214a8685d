/*
 * Draws a single guide marker over a target BoxCollider: a frame and halo around it, a bobbing
 * arrow and an optional hint label. Create either spawns the marker prefab or reuses the live
 * instance through Ready. Ready records the collider and node, runs Init and, in mark mode, closes
 * windows that do not contain the target. Init tweens the marker onto the target, OnLocate then
 * sizes the frame and starts the arrow, and Update keeps the marker following the collider. The
 * static mInstance is shared state: Clear destroys it and sets it to null, and Blanking fades the
 * arrow and ends with GuideArrow.Finish.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideMark : MonoBehaviour {
	/// <summary>
	/// Hint text per guide method name; names not listed give an empty label.
	/// </summary>
	static readonly Dictionary<string, object> dictIntro = new Dictionary<string, object> {
		{"OnLongpress", "长按"},
		{"OnDoubleclick", "双击"},
		{"OnDrop", "松开"},
		{"OnDrag", "拖拽"},
	};

	/// <summary>
	/// The single live marker; Create reuses it and Clear destroys it.
	/// </summary>
	static GuideMark mInstance;

    public enum ArrowLayout {
        Hori,
        Vert,
    }
	/// <summary>
	/// Bundles the target collider and guide node so they travel as one object to the prefab load
	/// or to Ready.
	/// </summary>
	class Params {
		public BoxCollider col;
        public GuideNode node;
        
        public Params(BoxCollider c, GuideNode n)
		{
			col = c;
            node = n;
		}
	}

	public UISlicedSprite spTop;
	public UISlicedSprite spRight;
	public UISlicedSprite spBottom;
	public UISlicedSprite spLeft;
	public UISlicedSprite spBox;
	public UISprite spRound;
	public UISprite spArrow;
    public UILabel lbIntro;
	Bounds tarBounds;
	Vector3 mOffset;

	/// <summary>
	/// Mark mode shows the frame pieces and closes other windows.
	/// </summary>
	bool bMark = false;
	Transform mTrans;
	public Transform cachedTransform {
		get {
			if (mTrans == null) {
				mTrans = transform;
			}
			return mTrans;
		}
	}
	BoxCollider col;
    GuideMark.ArrowLayout layout;
	Transform mColTrans;
	Transform cachedColTrans {
		get {
			if (mColTrans == null) {
				mColTrans = col.transform;
			}
			return mColTrans;
		}
	}

	/// <summary>
	/// mInstance is set to this first, and all later steps go through it.
	/// </summary>
	void Ready(object param)
	{
		Params pm = param as Params;

		mInstance = this;
		mInstance.col = pm.col;
        GuideNode node = pm.node;
        mInstance.layout = node.layout;
        // A lastTime below 1e-6 counts as zero, which turns on mark mode.
        mInstance.bMark = (node.lastTime < 1e-6);
		mInstance.Init();

		object obj;

        if (dictIntro.TryGetValue(node.strFunName, out obj)) { 
            mInstance.lbIntro.text = (string)obj;
        }
        else{
            mInstance.lbIntro.text = string.Empty;
        }

		// Closes the master window if the target is outside it, exits MasterWnd2 when one exists,
		// and destroys WndBase windows unless the target is inside one.
		if (mInstance.bMark) {
			if (!NGUITools.FindInParents<MasterWnd>(col.gameObject)) {
				MasterWnd.CloseCurWnd();
			}
            if (MasterWnd2.InstanceEx != null) {
                MasterWnd2.InstanceEx.OnButtonExit(null);
            }
			if (!NGUITools.FindInParents<WndBase>(col.gameObject)) {
				WndBase.Destroy();
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		SyncPosition();
		// The hint label copies the arrow's fade and sits half an arrow width to its side.
		lbIntro.alpha = spArrow.alpha;
		lbIntro.cachedTransform.localPosition = spArrow.cachedTransform.localPosition + new Vector3(spArrow.cachedTransform.localScale.x / 2, 0, -5);
		
		// Also drives GuideArrow's per-frame update.
		if (GuideArrow.mArrow != null) {
			GuideArrow.mArrow.OnUpdate();
		}
	}

	/// <summary>
	/// Outside mark mode, the marker follows the collider, shifted by mOffset to the target bounds
	/// centre and 10 local units toward the camera. In mark mode it keeps its own z. In both modes,
	/// world z is clamped into [-1.8, -0.2].
	/// </summary>
	void SyncPosition() {
		if (!bMark) {
			cachedTransform.position = new Vector3(cachedColTrans.position.x, cachedColTrans.position.y, tarBounds.center.z) + mOffset;
			cachedTransform.localPosition += new Vector3(0f, 0f, -10f);
		}
		else {
			cachedTransform.position = new Vector3(cachedColTrans.position.x, cachedColTrans.position.y, cachedTransform.position.z);
		}

		if (cachedTransform.position.z > -0.2f) {
			cachedTransform.position = new Vector3(cachedTransform.position.x, cachedTransform.position.y, -0.2f);
		}
		if (cachedTransform.position.z < -1.80f) {
			cachedTransform.position = new Vector3(cachedTransform.position.x, cachedTransform.position.y, -1.80f);
		}
	}

	void OnClickArrow() {
		// Forwards a click on the arrow to the target, as if the target itself were clicked.
		col.gameObject.SendMessage("OnClick");
	}

	/// <summary>
	/// Resets the tween and swaps from and to, so the next play rotates back.
	/// </summary>
	void OnRotateFinish(UITweener tween) {
		TweenRotation tr = tween as TweenRotation;
		if (tr != null) {
			tr.Reset();
			Vector3 temp = tr.from;
			tr.from = tr.to;
			tr.to = temp;
		}
	}
	void OnTweenFinish(UITweener tween) {
		Destroy(tween);
	}
	/// <summary>
	/// Runs when the Blanking fade finishes.
	/// </summary>
	void OnBlanking() {
		GuideArrow.Finish();
	}

	/// <summary>
	/// Runs when the approach tween ends. baseScale converts the collider's size into the marker's
	/// local units; for example, a 100 by 60 collider with matching scales gives baseX 100 and
	/// baseY 60.
	/// </summary>
	void OnLocate(UITweener tween)
	{
		Destroy(tween);
		SyncPosition();
		float clipScale = (transform.localScale.x / transform.lossyScale.x);
		float baseScale = clipScale / (col.transform.localScale.x / col.transform.lossyScale.x);
		float baseX = col.size.x * col.transform.localScale.x * baseScale;
		float baseY = col.size.y * col.transform.localScale.y * baseScale;
		SetBox(new Vector2(baseX, baseY));

		spArrow.transform.parent.localRotation = Quaternion.Euler(0, 0, 0);
		spArrow.transform.localScale = new Vector3(73, 41, 1);
		Vector3 posArrowOrigin = Vector3.zero;
		Vector3 posArrowTarget = Vector3.zero;
		// flag is 1 when the marker is left of the world origin and -1 otherwise. A horizontal
		// arrow therefore sits on the side toward the centre, mirrored to point back at the
		// target. For example, baseX 100 with flag 1 places it at x 50, bobbing out to about 59
		// (73 / 8 further).
		int flag = (transform.position.x < 0) ? 1 : -1;
        if ((int)layout == (int)GuideMark.ArrowLayout.Hori) {
            posArrowOrigin = new Vector3(baseX / 2 * flag, 0, 0);
            posArrowTarget = new Vector3(posArrowOrigin.x + spArrow.transform.localScale.x / 8 * flag, 0, 0);
            spArrow.transform.localScale = new Vector3(spArrow.transform.localScale.x * flag, spArrow.transform.localScale.y, 0);
        }
        else {
            // The vertical layout places the arrow above the target, rotated -90 degrees.
            posArrowOrigin = new Vector3(0, baseY / 2, 0);
            posArrowTarget = new Vector3(0, posArrowOrigin.y + spArrow.transform.localScale.x / 8, 0);
            spArrow.transform.parent.localRotation = Quaternion.Euler(0, 0, -90);
            spArrow.transform.localScale = new Vector3(-spArrow.transform.localScale.x, spArrow.transform.localScale.y, 0);
        }
		lbIntro.transform.localPosition = new Vector3(spArrow.transform.localPosition.x + spArrow.transform.localScale.x / 2, 0, -5);
		TweenAlpha ta = TweenAlpha.Begin(spArrow.gameObject, 0.2f, 1f);
		ta.onFinished = OnTweenFinish;

		spArrow.transform.parent.localPosition = posArrowOrigin;
		// PingPong keeps the arrow bobbing between origin and target.
		TweenPosition tp = TweenPosition.Begin(spArrow.transform.parent.gameObject, 0.5f, posArrowTarget);
		tp.style = UITweener.Style.PingPong;
	}
	void SetBox(Vector2 size) {
		// The frame is a square whose side is the mean of width and height, times 1.2. For
		// example, 100 by 60 gives 96, with corner sprites at ±48 and the halo 20 larger.
		float x = (size.x + size.y) / 2 * 1.2f;
		float y = (size.x + size.y) / 2 * 1.2f;
		spTop.cachedTransform.localPosition = new Vector3(x / 2, y / 2, 0);
		spRight.cachedTransform.localPosition	= new Vector3(x / 2, -y / 2, 0);
		spBottom.cachedTransform.localPosition = new Vector3(-x / 2, -y / 2, 0);
		spLeft.cachedTransform.localPosition = new Vector3(-x / 2, y / 2, 0);
		spBox.cachedTransform.localScale = new Vector3(x, y, 1);
		spRound.cachedTransform.localScale = spBox.cachedTransform.localScale + new Vector3(20, 20, 0);
	}

	void Init() {
		// Drops the cached transform so that the collider just set by Ready is used.
		mColTrans = null;

		tarBounds = NGUIMath.CalculateAbsoluteWidgetBounds(cachedColTrans);
		mOffset = tarBounds.center - cachedColTrans.position;

		// Finds the collider's position in the marker's local space by moving there and back, then
		// tweens to it over 0.2 s; OnLocate runs afterwards.
		Vector3 temp = cachedTransform.localPosition;
		cachedTransform.position = new Vector3(cachedColTrans.position.x, cachedColTrans.position.y, cachedTransform.position.z);
		Vector3 localPos = cachedTransform.localPosition;
		cachedTransform.localPosition = temp;

		TweenPosition tp = TweenPosition.Begin(gameObject, 0.2f, localPos);
		tp.onFinished = OnLocate;

        // The arrow stays hidden until OnLocate fades it in.
        spArrow.alpha = 0f;
		spTop.gameObject.SetActive(bMark);
		spRight.gameObject.SetActive(bMark);
		spBottom.gameObject.SetActive(bMark);
		spLeft.gameObject.SetActive(bMark);
		spBox.gameObject.SetActive(bMark);
		spRound.gameObject.SetActive(bMark);
	}

	/// <summary>
	/// A null collider clears the marker. Otherwise the first call loads the prefab under the
	/// PanelUI 2 MessageBox object, and later calls retarget the existing instance.
	/// </summary>
	public static void Create(BoxCollider col, GuideNode node) {
		if (col != null) {
            if (mInstance == null) {
                AssetBundleLoader.AddChild(GameObject.Find("PanelUI 2 MessageBox"), "DynamicPrefabs/WindowPrefab/GuideMark",
                    new Params(col, node));
            }
            else {
                mInstance.Ready(new Params(col, node));
            }
		}
		else {
			Clear();
		}
	}
	/// <summary>
	/// Fades the arrow out; OnBlanking runs when the fade finishes.
	/// </summary>
	public static void Blanking() {
		if (mInstance != null) {
			TweenAlpha ta = mInstance.spArrow.gameObject.AddComponent<TweenAlpha>();
			ta.from = 1f;
			ta.to = 0f;
			ta.eventReceiver = mInstance.gameObject;
			ta.callWhenFinished = "OnBlanking";
		}
	}
	/// <summary>
	/// Sets the instance to null so the next Create loads a fresh prefab.
	/// </summary>
	public static void Clear() {
		if (mInstance != null) {
			Debug.Log("GuideMark Clear");
			Destroy(mInstance.gameObject);
			mInstance = null;
		}
	}
}
