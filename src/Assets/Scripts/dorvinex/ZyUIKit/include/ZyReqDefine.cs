/// <summary>
/// 值对
/// <summary>
public struct TypeValueItem
{
    //类型
    public int iType;
    //值
    public float fValue;
};

/// <summary>
/// 材料
/// <summary>
public struct tagMaterial
{
    /// <summary>
    /// Fields default to zero, so an unset entry has id 0 and count 0.
    /// </summary>
    public int iMID;
    public int iCount;
};

/// <summary>
/// 属性
/// <summary>
public struct tagAttr
{
    public int iAID;
    public float fValue;
};

/// <summary>
/// 装备状态
/// <summary>
public struct tagStatus
{
    public int iSID;
    public float fValue;
    public float fIncValue;
};
