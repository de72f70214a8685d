/*
 * Runs a step-by-step UI guide from static state: Insert queues GuideNode steps, Launch attaches
 * one GuideArrow, kept in mArrow, to the GameObject named by the current step, and a matching
 * input message or an Auto or Pass step sets nextFlag. The next OnUpdate call then runs
 * AttachNext, which destroys that component and attaches a new one to the next found target. Pause
 * and Continue hold the guide with a counter; Clear resets everything.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Stop equals Success (0), so the implicit values run Fail 1, Toast 2, Final 3, Auto 4.
/// </summary>
public enum GuideStatus {
	Success = 0,
	Wait = 36,
	Stop = Success,
	Fail,
	Toast,
	Final,
	Auto,
	Pass = 64
};

/// <summary>
/// Param depends on status: toast text for Toast, a boxed float delay for Wait, the SendMessage
/// argument for Auto; lastTime is seconds before the mark is blanked, 0 for none.
/// </summary>
public class GuideNode {
	public GuideStatus status;
	public string strButtonName;
	public string strFunName;
	public object Param;
	public float lastTime;
	public GuideMark.ArrowLayout layout;
	public GuideNode(GuideStatus status, string goName, string funcName, object param = null, float last = 0, GuideMark.ArrowLayout dest = 0){ 
		this.status = status;
		strButtonName = goName;
		strFunName = funcName;
		Param = param;
		lastTime = last;
		layout = dest;
	}
}

public class GuideArrow : MonoBehaviour {
	const float defaultLastTime = 6.0f;
	
	public string GuideName = string.Empty;

	static int m_currStep = 0;
	static List<GuideNode> m_guideList = new List<GuideNode>();
	GuideNode node;
	
	public static GuideArrow mArrow;
	public static bool bForce;
	
	float m_fCurrTime;
	/// <summary>
	/// Set from a Wait step's Param; while positive, OnUpdate holds the advance until mAddTime
	/// exceeds it.
	/// </summary>
	float mNextArrowTime;
	float mAddTime = 0;
	
	static bool mflagProgress = false;
	static bool isProgress{
		get {
			return mflagProgress;
		}
		set {
			mflagProgress = value;
		}
	}
	
	/// <summary>
	/// Outstanding Pause calls; AttachNext stops advancing while nonzero.
	/// </summary>
	static int mflagPause = 0;
	static int pauseFlag{
		get {
			return mflagPause;
		}
		set {
			mflagPause = value;
		}
	}
	
	static bool mflagNext = false;
	static bool nextFlag{
		get {
			return mflagNext;
		}
		set {
			mflagNext = value;
		}
	}
	
	// Use this for initialization
	void Start () {		
	}
	
	/// <summary>
	/// Destroy is deferred, so when AttachNext found a next target the old arrow runs this with
	/// mArrow already pointing at the new one and isProgress set, and does nothing. Destroying any
	/// arrow while not in progress clears the guide; destroying the active one mid-guide while
	/// unpaused counts as an interruption.
	/// </summary>
	void OnDestroy(){
		if (!isProgress) {
                Log("Finish");
                Clear();
                PopupWnd.Dequeue();
		}

		if (this == mArrow) {
			GuideMark.Clear();
			if (isProgress && pauseFlag == 0) {
                Log("Interrupt");
				Clear();
                PopupWnd.Dequeue();
			}
            mArrow = null;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	void CreateArrow () {
        node = m_guideList[m_currStep];
        GuideMark.Create (GetComponentInChildren<BoxCollider>(), node);
	}

    public void OnUpdate () {
        // Zeroing lastTime makes the blanking run once per step.
        if (node != null && node.lastTime > 0.000001f) {
            if (m_fCurrTime < node.lastTime) {
                m_fCurrTime += Time.deltaTime;
            } else {
                GuideMark.Blanking ();
                TaskLocalMsg.ClearnTaskRecode();
                node.lastTime = 0;
            }
        }

        // E.g. a Wait Param of 2f blocks advancing until over two seconds of deltaTime accumulate.
        if (mNextArrowTime > 0.000001f) {
            mAddTime += Time.deltaTime;
            if (mAddTime > mNextArrowTime) {
                mNextArrowTime = 0;
            } else {
                return;
            }
        }
		
		if (nextFlag){
			AttachNext();
		}
	}
	
	public void Stop(){
        Destroy (this);
	}

	/// <summary>
	/// Every listed status but Pass draws the mark; Auto also sends strFunName with Param here, and
	/// Wait's float cast throws unless Param holds a boxed float.
	/// </summary>
	bool ExecStatus () {
		switch (m_guideList [m_currStep].status) {
		case GuideStatus.Success:
		case GuideStatus.Final:
            CreateArrow ();
			break;
		case GuideStatus.Toast:
            CreateArrow ();
			break;
		case GuideStatus.Fail:
            CreateArrow ();
			break;
		case GuideStatus.Auto:
            CreateArrow ();
			gameObject.SendMessage (m_guideList [m_currStep].strFunName, m_guideList [m_currStep].Param);
			nextFlag = true;
			break;
		case GuideStatus.Wait:
            CreateArrow ();
			mNextArrowTime = (float)m_guideList [m_currStep].Param;
			mAddTime = 0;
			break;
        case GuideStatus.Pass:
	        nextFlag = true;
            break;
        default:
            return false;
		}
        return true;
	}
	
	public void AttachNext () {
		Stop ();
        // Stop does not end this call; a paused return leaves nextFlag set, so the Continue that
        // unpauses launches the next step.
        if (pauseFlag != 0)
			return;

        nextFlag = false;
		m_currStep ++;
		if (m_currStep < m_guideList.Count) {
            GuideNode prev = m_guideList [m_currStep];
            GameObject go = GetTarget (ref m_currStep);
            if (go != null) {
                InitArrow (go);
            }
            if (m_currStep < m_guideList.Count) {
                Log ("Next: " + prev.status + " -> " + m_currStep + "/" + m_guideList.Count + ":" + prev.strButtonName + "(" + (go != null).ToString() + ")");

            } else {
                Log ("Step Out of Range: Done");
            }
		} else {
            // Finish clears isProgress, so OnDestroy tears down the whole guide.
            Finish ();
		}
	}
	
	void OnDrag(){
        // Only the active arrow advances, and only on the message name its step expects; the
        // handlers below follow the same rule.
        if (this == mArrow && node != null && node.strFunName == "OnDrag") {
            nextFlag = true;
        }
	}

    void OnDrop(){
        if (this == mArrow && node != null && node.strFunName == "OnDrop") {
            nextFlag = true;
        }
    }
	
	void OnClick(){
		if (this == mArrow && node != null && node.strFunName == "OnClick") {
			nextFlag = true;
		}
	}

    void OnLongpress(){
        if (this == mArrow && node != null && node.strFunName == "OnLongpress") {
            nextFlag = true;
        }
    }

    void OnDoubleclick(){
        if (this == mArrow && node != null && node.strFunName == "OnDoubleclick") {
            nextFlag = true;
        }
    }
	static GameObject GetTarget(ref int step) {
        GameObject go = null;
		while (step < m_guideList.Count) {
            go = GameObject.Find (m_guideList [step].strButtonName);
            if (go)
                break;
            Log("Target not found, Ignore: "+m_guideList[step].strButtonName);
			++step;
		}
        // n copies step because a lambda cannot capture a ref parameter; if no target is found,
        // step ends equal to Count.
        int n = step;
        if (go && m_guideList[n].status == GuideStatus.Toast) {
            AssetBundleLoader.AddChild(GameObject.Find("PanelUI 3 Toast"), "DynamicPrefabs/WindowPrefab/GuideToast", null, delegate(GameObject pop) {
                pop.GetComponentInChildren<UILabel>().text = m_guideList[n].Param as string;
            });
        }
        return go;
	}
	static void InitArrow(GameObject go) {
		// mArrow is set before ExecStatus, since an Auto step's message reaches the input
		// handlers, which compare against it.
		mArrow = go.AddComponent<GuideArrow> ();
		mArrow.m_fCurrTime = 0;
        mArrow.ExecStatus ();
        go.SendMessage ("OnGuide", mArrow.node, SendMessageOptions.DontRequireReceiver);
	}
    public static GuideNode Insert (GuideStatus status, string goName, string funcName = "OnClick", object Param = null, float fLastTime = 6.0f, GuideMark.ArrowLayout layout = 0) {
        Log(string.Format("Insert: {0}", goName));
		goName = goName.Trim(new char[]{'"'});
		// Forced steps get lastTime 0, never time out, and satisfy IsGuiding(true).
		if (bForce) {
			fLastTime = 0;
		}
		
        GuideNode node = new GuideNode(status, goName, funcName, Param, fLastTime, layout);
        m_guideList.Add (node);

        return node;
	}

    public static void Clear() {
        Log("Clear");
        m_guideList.Clear ();
        m_currStep = 0;
        isProgress = false;
        nextFlag = false;
        pauseFlag = 0;
        GuideMark.Clear();
    }

	public static void Launch(int step = 0) {
		if (m_guideList.Count > step) {
			if (mArrow != null) {
				mArrow.Stop ();
			}
			// If every target is missing, step equals Count, so the else branch below only calls
			// PopupWnd.Dequeue; bForce is reset at the end for later Inserts.
			GameObject go = GetTarget(ref step);
			m_currStep = step;
			if (go != null) {
                isProgress = true;
				InitArrow (go);
			}

            if (m_currStep < m_guideList.Count) {
                Log ("Launch: " + m_currStep + "/" + m_guideList.Count + ":" + m_guideList[m_currStep].strButtonName + "(" + (go != null).ToString() + ")");
            } else {
                PopupWnd.Dequeue();
                Log("Step Out of Range: Done");
            }
		} else {
            UnityEngine.Debug.LogWarning("Launch NONE");
			Clear ();
		}
		bForce = false;
	}
    /// <summary>
    /// Takes one pause only if none is held, then flags the advance for the Continue that reaches
    /// zero.
    /// </summary>
    public static void Ready() {
        if (0 == pauseFlag)
            Pause ();

        isProgress = true;
        nextFlag = true;
        bForce = false;
    }
	public static void Pause() {
		if (m_guideList.Count > 0 ) {
			++pauseFlag;
	        Log ("Pause" + pauseFlag);
		}
	}
	
	public static void Continue() {
		if (pauseFlag > 0) {
            Log("Continue" + pauseFlag);
			--pauseFlag;
		}
		// E.g. after two Pause calls the first Continue leaves 1 and stops; the second reaches 0
		// and, with nextFlag set, launches the next step.
		if (pauseFlag == 0 && nextFlag) {
            nextFlag = false;
			Launch(++m_currStep);
		}
	}

    public static void RunSingle(GuideStatus status, string goName, string funcName = "OnClick", object Param = null, float fLastTime = 6.0f, GuideMark.ArrowLayout layout = 0) {
        goName = goName.Trim(new char[]{'"'});
        Clear ();
        Insert (status, goName, funcName, Param, fLastTime, layout);
        Launch (0);
    }

    public static void Finish () {
        isProgress = false;
        // Throws if mArrow is null.
        mArrow.Stop();
    }

	public static bool IsIdle(string name) {
        return m_guideList.Count == 0;
	}

    /// <summary>
    /// The bForce parameter, not the static field, decides whether only steps with lastTime 0
    /// count.
    /// </summary>
    public static bool IsGuiding(bool bForce){
        return (m_guideList.Count > m_currStep && (!bForce || 0.0f == m_guideList[m_currStep].lastTime));
	}
    public static void AutoPerform() {
        // E.g. OnClick reaches the arrow's own handler, setting nextFlag as real input would.
        mArrow.gameObject.SendMessage (m_guideList [m_currStep].strFunName);
    }
    static void Log(string str) {
        string s = "STATIC";
        if (mArrow != null)
            s = mArrow.name;
        UnityEngine.Debug.Log(s+" > "+str);
    }
    public static List<GuideNode> GetGuideNode(){
		// The live list is returned, so caller changes alter the guide.
		return m_guideList;
	}
}
