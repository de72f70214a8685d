using System;
using UnityEngine;

/// <summary>
/// 所有非Manager类继承的基类
/// 记录数据和管理预制体实例化的方法
/// </summary>
public abstract class BaseObj : MonoBehaviour
{
    #region variables
    /// <summary>
    /// Data is held boxed as a ValueType; reading it requires unboxing to the original struct type.
    /// </summary>
    public ValueType Val
    {
        get { return val; }
    }
    protected ValueType val;
    #endregion

    private Transform mTrans;

    /// <summary>
    /// 类似 MonoBehaviour.TransForm
    /// 提供缓存的Transform对象
    /// </summary>
    public Transform cachedTransform
    {
        get
        {
            // The transform is fetched once, on first access, and reused afterwards.
            if (mTrans == null)
            {
                mTrans = transform;
            }
            return mTrans;
        }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init(ValueType data)
    {
        val = data;
    }

    /// <summary>
    /// 销毁缓存池中的元素
    /// </summary>
    public virtual void DestroyPooled()
    {
        ObjectPoolManager.DestroyPooled(gameObject);
    }

    /// <summary>
    /// 将一个缓存过的GameObject转换成指定类型的对象
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="child"></param>
    /// <returns></returns>
    public static BaseObj CreatePooled(GameObject parent, GameObject child)
    {
        // GetComponent returns null when the pooled child has no BaseObj.
        return ObjectPoolManager.AddChild(parent, child).GetComponent<BaseObj>();
    }

}
