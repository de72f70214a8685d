/*
 * Generic slot that holds one TObj built from a TData struct and moves it by drag, long press or
 * tween. AddObj either loads the prefab asynchronously into this slot or another parent, or
 * re-initialises the held or temporary object in place. PutObj either reparents an object back
 * here with scale and position tweens, or hands its data to another parent and destroys it.
 * RemoveObj returns the held object to the object pool. Dragging parks the object under
 * Unit.goTemp, and OnPress on release passes it to ReleaseItem, which by default puts it back;
 * GetDragging, cleared by PutObj, blocks new drags while set.
 */
using System;
using UnityEngine;

#region Slot
/** 技能数据区
 */
public abstract class Slot<TObj, TData> : MSlot
    where TObj : Obj<TData>
    where TData : struct
{
    #region Param

	public const float Width = 0, Height = 0;	// 容器的宽与高

	/** 必须为你的技能预制体路径赋值
	 */
	public abstract string strObj	// 技能的预制体的资源路径
	{
		get;
	}

	public const string STR_OBJ = "";			// 技能预制体路径定义
	
	/** 是否缩放
	 */
	protected const float tweenDuration = 0.1f;
	protected const float tweenScale = 1.2f;
	/// <summary>
	/// TweenDuration applies only to the next PutObj tween; PutObj resets it to tweenDuration (0.1
	/// s) afterwards.
	/// </summary>
	public float TweenDuration = tweenDuration;
	
	protected TObj mTmp = null;		// 临时持有者（复制的时候使用）
	protected TObj mObj = null;

	public enum DragType
	{
		Move,
		Copy,
	}
	public DragType dragType = DragType.Move;

	public enum MoveToggle
	{
		None,
		OnStartDrag,			// 开始拖动
		OnLongpressed,			// 按住
	}
	public MoveToggle MvToggle = MoveToggle.OnStartDrag;
	public bool bActivate = true;
	#endregion

	#region Property
	public TObj Obj
	{ 
		get
		{
			// The object counts as held only while it is a direct child of this slot; once it is
			// moved under Unit.goTemp, Obj reads null even though mObj still refers to it.
			if (mObj && mObj.cachedTransform.parent == cachedTransform)
			    return mObj;
			else
				return null;
		}
	}

	public bool IsEmpty
	{
		get
		{
			return Obj == null;
		}
	}
	#endregion

	#region Func
	void Awake()
	{
		dragObj = gameObject.AddComponent<UIDragObject>();
		dragObj.dragEffect = UIDragObject.DragEffect.None;
		dragObj.momentumAmount = 0;
		dragObj.scale = Vector3.one;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	protected override void OnDestroy()
	{	
		RemoveObj();
		
		base.OnDestroy();
	}

	public bool checkDraggable()
	{
		// A drag needs an active slot, a drag component, a held object, a toggle mode other than
		// None and no drag already in progress.
		return bActivate && dragObj && Obj && MvToggle != MoveToggle.None && !GetDragging;
	}

	#region Mouse Event
	protected virtual void OnPress(bool pressed)
	{
		if (pressed == false)
		{
			// On release, a drag with a target ends in ReleaseItem with the collider last hit by
			// the pointer, and the scroll panels that OnLongpress disabled are re-enabled; a plain
			// release only re-enables dragObj.
			if (dragObj && dragObj.enabled == true
				&& dragObj.target  != null && GetDragging != null)
			{
                // Outside start-drag mode the drag scale is zeroed, so the target stops following
                // the pointer until OnLongpress sets the scale back to one.
                if (MvToggle != MoveToggle.OnStartDrag)
                    dragObj.scale = Vector3.zero;

				// 拖动释放
                ReleaseItem(
                    dragObj.target.GetComponent<TObj>(),
                    UICamera.lastHit.collider);

				// 释放之后激活面板可拖动
				UIDragPanelContents panel = this.gameObject.GetComponent<UIDragPanelContents>();
				if(panel!=null)
				{
			        panel.enabled = true;  
				}
				UISwitchPanelContants switchPanel = this.GetComponent<UISwitchPanelContants>();
				if(switchPanel!=null)
				{
					switchPanel.enabled = true;
				}

            }
			else if (dragObj)
			{
				dragObj.enabled = true;
			}
		}
		else if (GetDragging && dragObj)
		{
			// Pressing while GetDragging is set disables dragging on this slot.
			dragObj.enabled = false;
		}
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if(checkDraggable() )
		{
			// 拖动 隐藏Tip
			BaseTip.Hide();
	
			// 开始拖动
			if (MvToggle ==  MoveToggle.OnStartDrag)
			{
				// Start-drag mode moves or copies the object into Unit.goTemp only while goTemp
				// holds no TObj, so later drag events do not create a second copy.
				if (Unit.goTemp != null && Unit.goTemp.GetComponentInChildren<TObj>() == null)
				{
					if (dragType == DragType.Move)
						PutObj(Obj, Unit.goTemp);
					else
						AddObj(Obj.Data, Unit.goTemp);
				}
			}
			// 长按
			else if (MvToggle == MoveToggle.OnLongpressed && dragObj.target)
			{
				// Long-press mode re-pins the drag target at ObjPosition on each drag event.
				dragObj.target.localPosition = ObjPosition;
			}
		}
    }

	protected virtual void OnClick()
	{
		if (bActivate)
            Toggle(true);		// 切换平时/实时

	}
	#endregion

	protected virtual void OnLongpress()
	{
		if (checkDraggable())
		{
			// A long press lifts the object into Unit.goTemp in the same way as a start-drag. It
			// also disables the scroll panels so the drag does not scroll them; OnPress re-enables
			// them on release.
			if (dragType == DragType.Move)
				PutObj(Obj, Unit.goTemp);
			else
				AddObj(Obj.Data, Unit.goTemp);

			UIDragPanelContents panel = this.GetComponent<UIDragPanelContents>();
			if(panel!=null)
			{
		        panel.enabled = false;  
			}
			UISwitchPanelContants switchPanel = this.GetComponent<UISwitchPanelContants>();
			if(switchPanel!=null)
			{
				switchPanel.enabled = false;
			}
			
			dragObj.scale = Vector3.one;
        }
	}

	protected virtual void OnFinishMoving(UITweener tween)
	{
		// Default tween callback: the moved object goes under Unit.goTemp, which makes Obj read
		// null. Its data is then rebuilt into this slot by AddObj, and the moved object is
		// destroyed.
		TObj obj = tween.GetComponent<TObj>();
		if (obj != null)
		{
			obj.cachedTransform.parent = Unit.goTemp.transform;
			AddObj(obj.Data);
			Destroy(obj.gameObject);// 保留使用状态
		}
	}
	#endregion

	protected virtual void ReleaseItem(TObj obj, Collider col)
	{
		PutObj(obj);
	}

	#region Obj Opeate
	/** 添加对象
	 *	param: 对象的数据结构，父对象
	 */
	public virtual void AddObj(TData data, GameObject parent = null)
	{
		// Reuse needs a temporary or held object and this slot as the parent; any other parent
		// gets a freshly loaded prefab.
		if (parent == null)	parent = gameObject;

		TObj newObj = mTmp != null ? mTmp : Obj;
		if (newObj == null || parent != gameObject)	// 创建新槽（已有则使用之后释放）
		{
			// Loading is asynchronous, so mObj is set only inside the callback and Obj stays null
			// until the prefab arrives; creating under another parent sets mObj to null.
			AssetBundleLoader.LoadPrefab(strObj, (GameObject go) =>
				{
					GameObject child = ObjectPoolManager.AddChild(parent, go);

					// Ready reaches the new object with this slot as argument before Init runs.
					child.SendMessage("Ready", this, SendMessageOptions.DontRequireReceiver);	// Ready通知到子对象

					TObj obj = child.GetComponent<TObj>();
					if (obj)
					{
						obj.Init(data);
                    }

					mObj = parent == gameObject ? obj : null;// 保存到父对象
				});

        }
		else	// 重新构建
		{
			mObj = newObj;
			newObj.Init(data);

			// Unlike the load path, this SendMessage uses the default option, which requires a
			// Ready receiver on the object.
			newObj.gameObject.SendMessage("Ready", this);// Ready通知到子对象
		}
	}

	/** 卸下对象
	 *	param: 转移对象，转移到父对象，转移动画完成回调
	 */
	public virtual void PutObj(TObj obj, GameObject parent = null, UITweener.OnFinished onTweenEnd = null)
	{
		if (null == parent) parent = gameObject;

		if (parent == gameObject) // 转移到自身
		{	
			// In Copy mode with no held object, the first TObj found on this slot or its children
			// becomes mTmp, so the next AddObj reuses it instead of loading.
			if(dragType == DragType.Copy && Obj == null)
			{
				mTmp = GetComponentInChildren<TObj>();
			}
			parent = gameObject;

			// 修改父对象
			obj.cachedTransform.parent = parent.transform;

			// 过度效果
			TweenScale.Begin(obj.gameObject, TweenDuration, Vector3.one);

            TweenPosition tween = TweenPosition.Begin(obj.gameObject, TweenDuration, ObjPosition);
			tween.method = UITweener.Method.EaseOut;
			// Without a caller callback, the tween ends in OnFinishMoving, which rebuilds the
			// object from its data.
			tween.onFinished = onTweenEnd != null ? onTweenEnd : OnFinishMoving;

			TweenDuration = tweenDuration;

			// Clearing GetDragging lets checkDraggable allow the next drag.
			GetDragging = null;
		}
		else	// 转移到他处（新物必然借用临时对象接收再释放之）
		{
			// The copy under the other parent is loaded asynchronously, while the source object is
			// destroyed at once.
			AddObj(obj.Data, parent);		// 对其数据更新，暂时只停留在界面，不参与程序
			Destroy(obj.gameObject);
		}
	}

    public virtual void RemoveObj(GameObject parent = null)
    {
        if (parent == null) parent = gameObject;

        TObj obj = null;
        if (parent == gameObject)	// 转移到自身
        {
            obj = Obj;
            mObj = null;
 
        }
        else
        {
            // For another parent, the first TObj under it is removed, whichever slot created it.
            obj = parent.GetComponentInChildren<TObj>();
        }

        if (obj != null) 
        {
			// 销毁pooledObject不能触发所需要的事件
            ObjectPoolManager.DestroyPooled(obj.gameObject);
        }
    }

	/** 交换两对象
	 *	param: 转移对象，数据，完成动画回调
	 */
	public void MoveObj(TObj obj, TData move, TData keep, UITweener.OnFinished onTweenEnd = null)
	{
		// Builds a new object from move under Unit.goTemp at the old object's world position,
		// keeping its own z. The new object is then tweened into this slot, and the old object is
		// re-initialised with keep.
		if (obj)
		{
			TObj newObj = AssetBundleLoader.AddChild(strObj, Unit.goTemp).GetComponent<TObj>();
			Vector3 v3 = obj.cachedTransform.position;
			v3.z = newObj.cachedTransform.position.z;
			newObj.cachedTransform.position = v3;
			newObj.Init(move);

			PutObj(newObj, null, onTweenEnd);

			obj.Init(keep);
        }
	}
	#endregion

	#region Slot Opeate
	/** 移除拖动狗
	 *	处理只供显示的槽
	 */
	public void RemoveDrag()
	{
		if (dragObj)
		{
			Destroy(dragObj);
			dragObj = null;	
		}
	}

	/** 释放回收池
	 */
	public void DestroyPooled()
	{
		RemoveObj();

		if (GetPressed == this)
		{
			// 特别注意，不必要的兵种被选中，导致界面出现问题。
			// 比如军团界面，按住某一兵种拖出，这里是虚像，不应该被选中。
			GetPressed.Toggle(false);
		}

		// Each MonoBehaviour on the object, this slot included, is destroyed before pooling, so a
		// later CreatePooled adds a fresh slot component.
		MonoBehaviour[] arrCmp = GetComponents<MonoBehaviour>();
		foreach (var c in arrCmp)
			UnityEngine.Object.Destroy(c);

		ObjectPoolManager.DestroyPooled(this.gameObject);
	}
	#endregion

    #region Static
	/** 创建Slot
	 *	泛型，预制体路径，创建回调
	 *  Slot对象加入到回调参数s（此参数保证能取到对象）
	 */
	public static void Create<T>(GameObject parent, string prefab, MSlot.DelegateCreated onCreated = null) 
		where T : Slot<TObj, TData>
	{
		// The slot is taken from the loaded root or added to it, so onCreated receives a slot
		// whenever go is not null; a null go skips the callback.
		AssetBundleLoader.AddChild(parent, prefab, null, (GameObject go) =>
		{
			if (go != null)
			{
				T s = go.GetComponent<T>();	// 整个对象上有Slot组件
				if (!s)
					s = go.AddComponent<T>();

				if (onCreated != null)
					onCreated(s);
			}
		});
	}

	/** 创建Slot
	 *	泛型，预制体数据，预制体路径，创建回调
	 *  Slot对象加入到回调参数s（此参数保证能取到对象）
	 */
	public static void Create<T>(GameObject parent, TData data, string prefab, MSlot.DelegateCreated onCreated = null) 
		where T : Slot<TObj, TData>
	{
		// onCreated runs right after AddObj starts, possibly before the asynchronous object load
		// has finished.
		Create<T>(parent, prefab, (MSlot s) =>
			{
				T slot = s as T;
				if (slot)
				{
					slot.AddObj(data);	// 初始化槽中数据
				}

				if (onCreated != null)
					onCreated(slot);
			});
	}

	/** 创建回收池槽
	 *	泛型，父，有关事件在回设后手动发送
	 */
	public static T CreatePooled<T>(GameObject parent, GameObject child) where T : Slot<TObj, TData>
	{
		GameObject go = ObjectPoolManager.AddChild(parent, child);
		T s = null;
		if (go)
		{
			MSlot ms = go.GetComponent<MSlot>();
			// A pooled object may carry a slot of another type; that slot is destroyed and
			// replaced with T. Unity defers Destroy to the end of the frame, so both components
			// exist briefly.
			if (ms && !(ms is T))
			{
				Destroy(ms);
				ms = null;
			}
			
			s = ms as T;
			if (!s)
				s = go.AddComponent<T>();
		}

		return s;
	}

	/** 创建回收池槽。
	 *	泛型，父，预制体数据。
	 */
	public static T CreatePooled<T>(GameObject parent, GameObject child, TData data) where T : Slot<TObj, TData>
	{
		T s = CreatePooled<T>(parent, child);

		if (s)
		{
			s.AddObj(data);
		}

		return s;
	}
	#endregion
}
#endregion
