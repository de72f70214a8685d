/*
 * Plain value types that bundle a few related ints, floats, flags or object references, so game
 * code can pass them around as one unit. None has methods or layout attributes. The two types with
 * array or object fields keep value semantics only for their other members.
 */
using UnityEngine;

public struct ItemCount
{
    public int iID;
    public int iCount;
    public int iWeights;
}

public struct ItemGroupID
{
    /// <summary>
    /// Copying this struct copies the array reference, not the elements, so a write through one
    /// copy shows in every copy.
    /// </summary>
    public int[] iItemGroupID;
}

public struct LocalTaskArena
{
    public int iType;
}

public struct LocalTaskCity
{
    public int iType;
}

public struct LocalTaskDuplicate
{
    public int iType;
    public int iGrade;
}

public struct LocalTaskFight
{
    public int iType;
}

public struct LocalTaskItem
{
    public int iType;
    public int iGrade;
}

public struct LocalTaskPotential
{
    public int iType;
}

public struct LocalTaskProduct
{
    public int iBID;
    public int iProductID;
    public int iSpeed;
}

public struct LocalTaskSmithy
{
    public int iType;
}

public struct LocalTaskUpgrade
{
    public int iType;
    public int iGrade;
}

public struct PetItemStruct
{
    public int iIndex;
    public int iID;
}

/// <summary>
/// Because this is a struct, setting flag on a copy read from a collection leaves the stored entry
/// unchanged, while spEffect and go still point at the same shared objects.
/// </summary>
public struct RemindData
{
    public bool flag;
    public UISpriteAnimationEx spEffect;
    public GameObject go;
}

public struct ResAmount
{
    public int iID;
    public int iCount;
}

public struct SelectUser
{
    public uint userID;
}

public struct SpeedStructParam
{
    public int iBuildingID;
    public int iCostDia;
}

public struct SpeedUpDownInfo
{
    public float fs;
    public float fv;
    public float fa;
}

public struct SubTaskInfo
{
    public int iSubID;
    public int iType;
    public int iDoneTime;
    public int iTotalTime;
}

public struct TaskDuplicate
{
    public int worldID;
    public int sceneID;
    public int difficulty;
    public int totalTimes;
    public int currentTimes;
}

public struct TaskRecode
{
    public int iTaskType;
    public int iTargetType;
    public int iTargetGrade;
}

public struct TeamItem
{
    public int iID;
    public int iNum;
}

public struct TeamResoure
{
    public int iID;
    public int iNum;
}
