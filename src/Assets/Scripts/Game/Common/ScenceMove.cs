/*
 * Pans and zooms a map object under a fixed-height UI camera from touch input, keeping the scaled
 * map at least as large as the screen. Update runs InitS once, after AutoScale is ready. InitS
 * derives the screen size in UI units and the smallest allowed scale. Init then clamps m_fSize,
 * recomputes the pan bounds and applies the scale, and AdjustPosition clamps the local position to
 * those bounds. One finger drags the map, a double tap resets the zoom, two fingers pinch-zoom,
 * and the static MoveChildeToCenter hands an animated recentering to m_fastMove.
 */
using UnityEngine;

public class ScenceMoveScript : MonoBehaviour
{

	public Camera m_targetCamera;
	/// <summary>
	/// Unscaled map size, in the same units as the UI camera height; InitS divides by both values.
	/// </summary>
	public float m_MapWidth;
	public float m_MapHeight;
    public FastMove m_fastMove;

	/// <summary>
	/// Current uniform map scale; Init clamps it into [m_CameraMinSize, m_CameraMaxSize] before
	/// applying it.
	/// </summary>
	private float m_fSize =1.0f;
	private float m_CameraMinSize;
	private float m_CameraMaxSize;

	private float m_CurRegionWidth;
	private float m_CurRegionHeight;
	private float m_screenCameraWidth;
	private float m_screenCameraHeight;

	/// <summary>
	/// Pan bounds on localPosition, set by Init. m_left and m_top are the largest allowed x and y
	/// and are not negative once the scale is clamped; m_right and m_bottom are their negatives.
	/// </summary>
	private float m_left;
	private float m_bottom;

	private float m_right;
	private float m_top;

	private bool m_bPress;
	private Vector3 m_pressPosition;
	private Vector3 m_pressObjPos;
	/// <summary>
	/// Static, so it can be read without a reference to this component; set once a drag moves past
	/// the threshold and cleared when the finger lifts.
	/// </summary>
	public static bool m_bDrag;

    public static GameObject m_curGameObject = null;
    void Start()
	{
	}

	/// <summary>
	/// Makes InitS run once, from whichever comes first: Update after AutoScale is ready, or
	/// LetChildObjCenter.
	/// </summary>
	bool m_bInit = false;
	void InitS(){
		m_screenCameraHeight = AutoScale.iManualHeight;
		// Screen width in the same units, from the aspect ratio; a manual height of 640 on a
		// 1920x1080 screen gives 640*1920/1080 ≈ 1137.8.
		m_screenCameraWidth = m_screenCameraHeight*Screen.width/Screen.height;
		m_CurRegionHeight = m_MapHeight;
		m_CurRegionWidth = m_MapWidth;
		m_CameraMinSize = m_screenCameraHeight/m_MapHeight;
		m_CameraMaxSize = 2.5f;

		// The minimum scale is the larger of the two ratios, so the scaled map covers the screen
		// on both axes; a 2000x1500 map on that 1137.8x640 screen gives max(0.427, 0.569) = 0.569.
		float fW = m_screenCameraWidth/m_MapWidth;
		if(m_CameraMinSize<fW)
		{
			m_CameraMinSize = fW;
		}
		Init();
		AddCollider(m_MapWidth,m_MapHeight);

    }
	void Update()
	{
		// Initialization waits for AutoScale so that iManualHeight is valid when InitS reads it.
		if(AutoScale.m_bInit&& !m_bInit){
			m_bInit = true;
			InitS();
		}


		// All touch input is ignored while any of these windows is open or a guide is running.
		if(MasterWnd.Wnd != null  || PopupWnd.Instance !=null || SocialWnd.socialWnd.Count>0 || MasterWnd2.InstanceEx != null 
		   || GuideArrow.IsGuiding(false))
		{
			return ;
		}

		if (Input.touchCount > 0)
		{
			if(Input.touchCount == 1)
			{
				// A new touch records the finger and map positions that DragTest measures from,
				// and does nothing else this frame.
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					m_pressPosition = Input.touches[0].position;
					m_pressObjPos = transform.position;
					m_bPress = true;

					return;
				}
				else if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					m_bPress = false;
					collider.enabled = false;

					BuildingModel bm = null;
					if(UICamera.lastHit.collider)
					{
						// bm stays null when nothing was hit or the hit object has no
						// BuildingModel.
						bm = UICamera.lastHit.collider.gameObject.GetComponent<BuildingModel>();
					}
					BuildingMarkMain.UpdateSelectedBuilding(bm);
                    m_bDrag = false;

					return;
				}
				//点击双击
				if(Input.touches[0].tapCount == 2)
				{
					// Only touches that have neither just begun nor ended reach here; a double tap
					// resets the scale to 1, which Init still raises to the minimum if needed.
					m_fSize =1.0f;
					Init();
					AdjustPosition();
				}
                else
				{
					DragTest(Input.touches[0]);
					AdjustPosition();
				}
			}
			else if(Input.touchCount == 2)
			{
				// A second finger ends the single-finger press before the pinch.
				m_bPress = false;
				collider.enabled = false;

				OnScale(Input.touches[0],Input.touches[1]);
			}
		}

	}
	/// <summary>
	/// NGUI sends OnPress to the object whose collider was hit; it repeats the press bookkeeping
	/// done in Update, so a drag starts from the same reference.
	/// </summary>
	void OnPress(bool pressed)
	{
		if(MasterWnd.Wnd != null)
		{
			return ;
		}
		m_bPress = pressed;
		//按下,保持手指位置和物体中心的插值 
		if (pressed && Input.touchCount >0)
		{
            m_pressPosition = Input.touches[0].position;

			//保存物体中心的屏幕坐标
			m_pressObjPos = transform.position;
		}
	}

    /// <summary>
    /// Converts both the press point and the current touch to world space at the map's screen
    /// depth, then places the map at its press-time position minus that difference, so each frame
    /// is measured from the press rather than from the previous frame.
    /// </summary>
    void DragTest(Touch touch)
	{
		//物体中心的屏幕坐标
		Vector3 screenSpace = m_targetCamera.WorldToScreenPoint(m_pressObjPos); 
		//移动物体
		Vector3 offset =m_targetCamera.ScreenToWorldPoint(new Vector3(m_pressPosition.x,m_pressPosition.y,screenSpace.z))
			-m_targetCamera.ScreenToWorldPoint(new Vector3(touch.position.x,touch.position.y,screenSpace.z));

		//偏移量
		transform.position = m_pressObjPos - offset;

		//判断是否是拖拽
		if(Mathf.Abs(offset.x)+Mathf.Abs(offset.y)>0.1f)
		{
			// The threshold is the sum of the absolute x and y world offsets, so small jitter
			// during a tap does not count as a drag.
			m_bDrag = true;
        }
	}

	/// <summary>
	/// Clamps x into [m_right, m_left] and y into [m_bottom, m_top]; a 1500-wide scaled region on a
	/// 1137.8-wide screen keeps x within ±181.1.
	/// </summary>
	void AdjustPosition()
	{
		Vector3 vecPos = transform.localPosition;

		//限制X轴
		if(vecPos.x>m_left)
		{
			vecPos.x =m_left;
		}
		else if(vecPos.x<m_right)
		{
			vecPos.x =m_right;
		}
		//限制Y轴
		if(vecPos.y>m_top)
		{
			vecPos.y = m_top;
		}else if(vecPos.y<m_bottom)
		{
			vecPos.y = m_bottom;
		}

		transform.localPosition = vecPos;
	}

	/// <summary>
	/// Each bound is half the amount by which the scaled map exceeds the screen on that axis; the
	/// scale is applied to x and y only, with z kept at 1.
	/// </summary>
	void Init()
	{
		//先缩放
		if(m_fSize>m_CameraMaxSize)
		{
			m_fSize = m_CameraMaxSize;
		}else if(m_fSize<m_CameraMinSize)
		{
			m_fSize = m_CameraMinSize;
		}
		m_CurRegionHeight = m_MapHeight*m_fSize;
		m_CurRegionWidth = m_MapWidth*m_fSize;
		//计算移动范围
		m_left = (-(m_screenCameraWidth-m_CurRegionWidth))/2;
		m_right = -m_left;

		m_top = (-(m_screenCameraHeight-m_CurRegionHeight))/2;
		m_bottom = -m_top;
		
		Vector3 vecSacle = Vector3.one*m_fSize;
		vecSacle.z =1;
		transform.localScale = vecSacle;
	}

    /// <summary>
    /// Steps the scale by a fixed 0.04 per call, with the direction chosen only by the sign of the
    /// change in squared finger distance beyond ±1.
    /// </summary>
    void OnScaleEx(Touch touch1, Touch touch2)
    {
        Debug.Log(m_bPress);
        Vector2 p1 = touch1.position + touch1.deltaPosition;
        Vector2 p2 = touch2.position + touch2.deltaPosition;
        float fLenTemp = Mathf.Pow(p1.x - p2.x, 2) + Mathf.Pow(p1.y - p2.y, 2);
        float fLenDefault = Mathf.Pow(touch1.position.x - touch2.position.x, 2) + Mathf.Pow(touch1.position.y - touch2.position.y, 2);

        if (fLenDefault - fLenTemp > 1)
        {
            m_fSize += 0.04f;
            Init();
            AdjustPosition();
        }
        else if (fLenDefault - fLenTemp < -1)
        {
            m_fSize += -0.04f;
            Init();
            AdjustPosition();

        }
    }

	/// <summary>
	/// Compares the squared finger distance now with the distance one delta ahead. Spreading
	/// fingers make fScale negative, and subtracting 0.00001 times it grows the scale: a change of
	/// -5000 squared pixels adds 0.05.
	/// </summary>
	void OnScale(Touch touch1,Touch touch2)
	{
		//判断当前是否放大还是缩小
		Vector2 p1 = touch1.position + touch1.deltaPosition;
		Vector2 p2 = touch2.position + touch2.deltaPosition;
		float fLenTemp =Mathf.Pow(p1.x -p2.x,2)+ Mathf.Pow(p1.y-p2.y,2);
		float fLenDefault =Mathf.Pow(touch1.position.x -touch2.position.x,2)+ Mathf.Pow(touch1.position.y-touch2.position.y,2);
		float fScale =fLenDefault -fLenTemp;
		Debug.Log(fScale+":"+m_fSize+":"+m_CameraMinSize+":"+m_CameraMaxSize);
		// Changes within ±1 squared pixel are ignored, and each branch returns early once the
		// scale already sits at its limit in that direction.
		if(fScale <-1)
		{
			if(m_fSize >= m_CameraMaxSize)
			{
				return ;
			}

			m_fSize -= 0.00001f*fScale;

			Init();
			AdjustPosition();
		}else if(fScale > 1)
		{
			if(m_fSize <= m_CameraMinSize)
			{
				return ;
			}
			m_fSize -= 0.00001f*fScale;
			Init();
			AdjustPosition();
		}

	}

	/// <summary>
	/// Leaves a disabled box collider centered at z -400, spanning the unscaled map in x and y with
	/// a depth of 1; as a component of this object, it is also scaled by the transform.
	/// </summary>
	void AddCollider(float width,float height)
	{
		BoxCollider coll =   gameObject.AddComponent<BoxCollider>();
        coll.center = new Vector3(0f,0f,400f);
		coll.enabled = true;

        coll.center = new Vector3(0f,0f,-400f);
        coll.enabled = false;

        coll.size = new Vector3(width,height,1f);



	}

	//没用了
	UIDragObject AddDragScript()
	{
		UIDragObject panelUI = gameObject.AddComponent<UIDragObject>();

		panelUI.target = transform;
		panelUI.restrictWithinPanel = true;
		panelUI.scale = new Vector3(1f, 1f);
		panelUI.dragEffect = UIDragObject.DragEffect.None;
		panelUI.momentumAmount = 0;

		return panelUI;
	}

	/// <summary>
	/// The NGUI drag delta is added straight to localPosition, without dividing by the scale, and
	/// then clamped.
	/// </summary>
	void OnDrag(Vector2 delta)
	{
		Vector3 vecLocalPos = transform.localPosition;
		vecLocalPos.x += delta.x;
		vecLocalPos.y += delta.y;
		transform.localPosition = vecLocalPos;
		AdjustPosition();
	}  


	void LetChildObjCenter(GameObject child,FastMoveEnd fun)
	{
		if(!m_bInit){
			m_bInit = true;
			InitS();
		}

		// The move vector is the world offset from the child to this object; the region is the two
		// bound corners converted to world space through this transform.
		m_fastMove.SetMove(transform.position - child.transform.position, 1.0f);

		Vector3 leftPos = transform.TransformPoint(m_left- transform.localPosition.x,m_top - transform.localPosition.y,0);
		Vector3 rightPos = transform.TransformPoint( m_right- transform.localPosition.x ,m_bottom - transform.localPosition.y,0);
        
		m_fastMove.SetRegion(leftPos,rightPos);
        m_fastMove.SetMoveEndFun(fun);

        // 打开移动窗口，改变toast的碰撞盒大小，让其他触控收不到信息
        GameObject toast = GameObject.Find("PanelUI 3 Toast");
        if(toast != null)
            {
            BoxCollider bc = toast.GetComponent<BoxCollider>();
            if(bc == null)
                {
                // The toast object gets a BoxCollider if it lacks one.
                bc = toast.AddComponent<BoxCollider>();
                }
            bc.size = new Vector3(9999,9999,0);

            }

    }
    /// <summary>
    /// Move the child obj to the main obj center
    /// </summary>
    /// <param name="child"></param>
    public static void MoveChildeToCenter(GameObject child,FastMoveEnd fun = null)
	{
		// Needs a scene object named City that carries this script; it is looked up by name on
		// every call.
		GameObject.Find("City").GetComponent<ScenceMoveScript>().LetChildObjCenter(child,fun);
        m_curGameObject = child;
    }
	public static void MoveChildeToCenter(string strChild,FastMoveEnd fun = null){
		GameObject child = GameObject.Find(strChild);
		// A missing object is only logged, and nothing moves.
		if(child != null){
			MoveChildeToCenter(child,fun);
		}else{
			Debug.LogError("error object !");
		}
	}

}
