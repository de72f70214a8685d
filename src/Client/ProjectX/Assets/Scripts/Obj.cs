/*
 * A generic base for slot objects that hold a struct record: Init stores the record and Data
 * returns a copy. When a slot loads the object, Ready takes the slot through param. If the object
 * is already the slot's child, it moves to the slot's ObjPosition. Otherwise it is treated as
 * being dragged: it moves to the last UI hit point, gets zero local z and is scaled up by
 * tweenScale.
 */
using System;

using UnityEngine;

/// <summary>
/// A class that holds a struct value, so the value can be shared through a single reference.
/// </summary>
public class CData<T> where T : struct
{
    public T Data;

    public CData(T data)
    {
        this.Data = data;
    }

}

public class Obj<T> : MonoBehaviour where T : struct
{
    protected const float tweenDuration = 0.1f;
    protected const float tweenScale = 1.2f;

    protected T mData;

    private Transform mTrans;

    /// <summary>
    /// Returns a copy of the struct, so changes to the result do not reach mData.
    /// </summary>
    public T Data { get { return mData; } }

    public Transform cachedTransform
    {
        get
        {
            if (mTrans == null)
                mTrans = this.transform;

            return mTrans;
        }
    }

    #region MonoBehaviour

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Ready(object param)
    {
        // param must be an MSlot; any other type yields null here.
        MSlot slot = param as MSlot;

        if (slot.dragObj)
        {
            slot.dragObj.target = this.cachedTransform;
        }

        if (cachedTransform.parent == slot.cachedTransform)
        {
            cachedTransform.localPosition = slot.ObjPosition;
        }
        else
        {
            Vector3 vecPosition = Vector3.zero;
            vecPosition = UICamera.lastHit.point;
            slot.setDragging(this.gameObject);
            cachedTransform.position = vecPosition;
            // Local z is zeroed after moving to the hit point, so the object stays on the panel
            // plane.
            cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, cachedTransform.localPosition.y, 0);
            Vector3 vecScale = cachedTransform.localScale;
            vecScale.x *= tweenScale;
            vecScale.y *= tweenScale;
            cachedTransform.localScale = vecScale;
        }
    }
    #endregion

    public virtual void Init(T data)
    {
        this.mData = data;
    }

    public override string ToString()
    {
        return String.Format("[Obj: Data={0}]", Data);
    }
}
