/*
 * BaseSlot is a slot component that holds at most one BaseObj child and lets the player drag it
 * out. AddObj reuses or pool-allocates the child from the strObj prefab and makes it the drag
 * target, and PutObj rebuilds an object under a parent and destroys the source. Dragging starts in
 * startDragging, triggered from OnDrag or OnLongpress depending on MvToggle, by placing a copy
 * under goTemp. From then on isDragging is true, and on release OnPress passes that copy to
 * ReleaseItem. The obj field and dragObj.target are shared state that AddObj rewrites on every
 * call.
 */
using UnityEngine;

public abstract class BaseSlot : Unit
{
    public enum DragType
    {
        Move,
        Copy,
    }

    public enum MoveToggle
    {
        None,
        OnStartDrag,
        OnLongpressed,
    }

    public const float Width = 0;
    public const float Height = 0;

    protected const float tweenDuration = 0.1f;
    protected const float tweenScale = 1.2f;

    [SerializeField]
    public float TweenDuration = 0.1f;

    [HideInInspector]
    public bool bActivate = true;

    [SerializeField]
    protected MoveToggle mvToggle = MoveToggle.OnStartDrag;
    public MoveToggle MvToggle { get { return mvToggle; } set { mvToggle = value; } }

    [SerializeField]
    protected Vector3 ObjPosition = Vector3.zero;

    private BaseObj obj;

    protected DragType dragT;
    public DragType dragType { get { return dragT; } }

    protected UIDragObject dragObj;

    /// <summary>
    /// True once the drag target has been re-parented away from this slot. startDragging does this
    /// by creating the item under goTemp, because AddObj points dragObj.target at every item it
    /// creates.
    /// </summary>
    private bool isDragging
    {
        get
        {
            return (bool)dragObj && (bool)dragObj.target && dragObj.target.parent != cachedTransform;
        }
    }

    public BaseObj Obj { get { return obj; } }

    /// <summary>
    /// Dragging needs an active slot, a drag component, and an object that is still a direct child
    /// of this slot. The move mode must also be something other than None.
    /// </summary>
    public bool checkDraggable()
    {
        return bActivate &&
               dragObj &&
               Obj &&
               Obj.cachedTransform.parent == cachedTransform &&
               MvToggle != MoveToggle.None;
    }

    /// <summary>
    /// On release after a drag, it hands the dragged object and the collider under the pointer to
    /// ReleaseItem, then re-enables the scroll containers that OnLongpress disabled. A release with
    /// no drag re-enables dragObj, while a press during a drag disables it.
    /// </summary>
    protected virtual void OnPress(bool pressed)
    {
        if (!pressed)
        {
            if (isDragging)
            {
                // OnLongpress set the drag scale to one, so outside OnStartDrag mode it is
                // returned to zero here.
                if (MvToggle != MoveToggle.OnStartDrag)
                    dragObj.scale = Vector3.zero;

                ReleaseItem(dragObj.target.GetComponent<BaseObj>(), UICamera.lastHit.collider);

                /// ScrollViewPanel 开启以保证上下滚动操作可用
                UIDragPanelContents contents = gameObject.GetComponent<UIDragPanelContents>();
                if (contents != null) contents.enabled = true;

                /// SwitchPanel 开启以保证上下滚动操作可用
                UISwitchPanelContants contants = GetComponent<UISwitchPanelContants>();
                if (contants != null) contants.enabled = true;
            }
            else if (dragObj)
            {
                dragObj.enabled = true;
            }
        }
        else
        {
            if (isDragging)
            {
                dragObj.enabled = false;
            }
        }
    }

    /// <summary>
    /// Acts only when goTemp holds no BaseObj yet, so repeated drag events create a single dragged
    /// item. Move mode moves the object with PutObj, destroying the original, while Copy mode only
    /// adds a new item with the same value. In both modes AddObj clears obj, because the new item
    /// is not under this slot.
    /// </summary>
    private void startDragging()
    {
        if (goTemp && goTemp.GetComponentInChildren<BaseObj>() == null)
        {
            if (dragType == DragType.Move)
                PutObj(Obj, goTemp);
            else
                AddObj(Obj.Val, goTemp);
        }
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (checkDraggable())
        {
            BaseTip.Hide();

            // OnStartDrag begins on the first drag event. In OnLongpressed mode the object is
            // still under this slot before the long press, so it is held at ObjPosition instead of
            // following the pointer.
            if (MvToggle == MoveToggle.OnStartDrag)
            {
                startDragging();
            }
            else if (MvToggle == MoveToggle.OnLongpressed && dragObj.target)
            {
                dragObj.target.localPosition = ObjPosition;
            }
        }
    }

    protected virtual void OnClick()
    {
        if (bActivate)
            Toggle(true);
    }

    /// <summary>
    /// Disables the scroll and switch containers so that pointer movement drags the item instead of
    /// scrolling. OnPress turns them back on when the press is released.
    /// </summary>
    protected virtual void OnLongpress()
    {
        if (checkDraggable())
        {
            startDragging();

            /// ScrollViewPanel 关闭
            UIDragPanelContents contents = GetComponent<UIDragPanelContents>();
            if (contents != null) contents.enabled = false;

            /// SwitchPanel 关闭
            UISwitchPanelContants contants = GetComponent<UISwitchPanelContants>();
            if (contants != null) contants.enabled = false;

            dragObj.scale = Vector3.one;
        }
    }

    protected virtual void ReleaseItem(BaseObj obj, Collider col)
    {
        PutObj(obj);
    }

    /// <summary>
    /// Reuses the first BaseObj under parent (this slot by default); otherwise it allocates one
    /// from the pool using strObj. If the item sits directly under this slot, it goes to
    /// ObjPosition and becomes obj. Otherwise it goes to the last UI hit point, its x and y scale
    /// is multiplied by tweenScale (1 becomes 1.2), and obj is cleared.
    /// </summary>
    public virtual BaseObj AddObj(System.ValueType data, GameObject parent = null)
    {
        if (parent == null)
            parent = gameObject;

        /// 复用
        var item = parent.GetComponentInChildren<BaseObj>();
        if (!item)
        {
            /// 对象池分配
            GameObject child = ObjectPoolManager.AddChild(parent, AssetBundleLoader.GetPrefab(strObj));
            item = child.GetComponent<BaseObj>();
        }

        item.Init(data);

        if (dragObj)
            dragObj.target = item.cachedTransform;

        if (item.cachedTransform.parent == cachedTransform)
        {
            item.cachedTransform.localPosition = ObjPosition;

            obj = item;
        }
        else
        {
            item.cachedTransform.position = UICamera.lastHit.point;
            // Local z is set back to 0 after the world-space move so the item stays on the
            // parent's plane.
            item.cachedTransform.localPosition = new Vector3(item.cachedTransform.localPosition.x, item.cachedTransform.localPosition.y, 0);

            Vector3 scale = item.cachedTransform.localScale;
            scale.x *= tweenScale;
            scale.y *= tweenScale;
            item.cachedTransform.localScale = scale;

            obj = null;
        }

        return item;
    }

    /// <summary>
    /// Creates or reuses an item carrying ico's value under parent, then returns ico to the pool.
    /// When the target is this slot, the item starts at ico's scale and world position and tweens
    /// to scale one and ObjPosition. The tween uses EaseOut and calls onTweenEnd when it finishes.
    /// </summary>
    public virtual BaseObj PutObj(BaseObj ico, GameObject parent = null, UITweener.OnFinished onTweenEnd = null)
    {
        if (parent == null)
            parent = gameObject;

        BaseObj item = AddObj(ico.Val, parent);

        if (parent == gameObject)
        {
            ///规格转换
            /// 坐标初始放置于 原坐标
            item.cachedTransform.localScale = ico.cachedTransform.localScale;
            TweenScale.Begin(item.gameObject, TweenDuration, Vector2.one);

            item.cachedTransform.position = ico.cachedTransform.position;
            TweenPosition tp = TweenPosition.Begin(item.gameObject, TweenDuration, ObjPosition);
            tp.method = UITweener.Method.EaseOut;
            tp.onFinished = onTweenEnd;

            // The duration goes back to 0.1 after each use, so a duration set by a caller applies
            // to one PutObj only.
            TweenDuration = tweenDuration;
        }

        ico.DestroyPooled();

        return item;
    }

    /// <summary>
    /// Splits bo. A temporary item under goTemp is given bo's world position (keeping its own z)
    /// and the value move, then tweened into this slot. bo itself is re-initialised with keep.
    /// Nothing happens when bo is null.
    /// </summary>
    public void MoveObj(BaseObj bo, System.ValueType move, System.ValueType keep, UITweener.OnFinished onTweenEnd = null)
    {
        if (bo)
        {
            /// 分配一个临时物体
            GameObject tmp = ObjectPoolManager.AddChild(goTemp, AssetBundleLoader.GetPrefab(strObj));
            var tmpIco = tmp.GetComponent<BaseObj>();

            Vector3 pos = bo.cachedTransform.position;
            pos.z = tmpIco.cachedTransform.position.z;
            tmpIco.cachedTransform.position = pos;

            /// 物品类型一致
            /// 设置数据内容为move
            tmpIco.Init(move);

            /// 放置到本身的位置
            PutObj(tmpIco, null, onTweenEnd);

            /// 提取的ico设为内容保持
            bo.Init(keep);
        }
    }

    public virtual void RemoveObj(GameObject parent = null)
    {
        if (parent == null)
            parent = gameObject;

        BaseObj bo = null;

        /// 提取自己的obj
        if (parent == gameObject)
            bo = Obj;
        /// 提取parent内的第一个obj
        else
            bo = parent.GetComponentInChildren<BaseObj>();

        /// 对象池释放
        if (bo != null)
            ObjectPoolManager.DestroyPooled(bo.gameObject);
    }

    /// <summary>
    /// Releases the held object, then clears the pressed state if this slot is the pressed one.
    /// Finally it returns the slot itself to the pool.
    /// </summary>
    public void DestroyPooled()
    {
        RemoveObj();

        /// 如果被弹起的是自己, 将其设为空
        if (GetPressed == this)
            GetPressed.Toggle(false);

        ObjectPoolManager.DestroyPooled(gameObject);
    }

    /// <summary>
    /// Returns null when the pool gives no object or the instance has no BaseSlot. The overload
    /// that takes data calls AddObj only when a slot was found.
    /// </summary>
    public static BaseSlot CreatePooled(GameObject parent, GameObject child)
    {
        GameObject go = ObjectPoolManager.AddChild(parent, child);
        BaseSlot slot = null;

        if (go)
        {
            slot = go.GetComponent<BaseSlot>();
        }

        return slot;
    }

    public static BaseSlot CreatePooled(GameObject parent, GameObject child, System.ValueType data)
    {
        BaseSlot slot = CreatePooled(parent, child);
        
        if (slot)
        {
            slot.AddObj(data);
        }

        return slot;
    }

    /// <summary>
    /// Works like CreatePooled but instantiates through NGUITools.AddChild instead of the pool.
    /// </summary>
    public static BaseSlot Create(GameObject parent, GameObject child)
    {
        GameObject go = NGUITools.AddChild(parent, child);
        BaseSlot slot = null;

        if (go)
        {
            slot = go.GetComponent<BaseSlot>();
        }

        return slot;
    }

    public static BaseSlot Create(GameObject parent, GameObject child, System.ValueType data)
    {
        BaseSlot slot = Create(parent, child);

        if (slot)
        {
            slot.AddObj(data);
        }

        return slot;
    }

    /// <summary>
    /// Prefab path that AddObj and MoveObj pass to the pool to create objects.
    /// </summary>
    public abstract string strObj { get; }
}
