using UnityEngine;

public class ToolTip<TObj, TData> : BaseTip
    where TObj : Obj<TData>
    where TData : struct
{
    #region variables
    /// <summary>
    /// Static, so there is one value per closed generic type, shared by every tip of that type; the
    /// latest Init wins.
    /// </summary>
    protected static TObj mObj;
    #endregion

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public virtual void Init(TObj obj)
    {
        mObj = obj;
    }
}
