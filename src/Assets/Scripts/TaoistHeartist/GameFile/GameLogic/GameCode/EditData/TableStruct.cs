/*
 * Bundles a type, id and count into one value type filled by its constructor.
 */
using UnityEngine;

public struct LackRes
{
    public int iType;
    public int iID;
    public int iCount;
    public LackRes(int type,int id,int count)
    {
        iType = type;
        iID = id;
        iCount = count;
    }
}
