/*
 * Plain data for a graph of map points: NodeDataEx holds a point's ID, position and the IDs of its
 * neighbours, EdgeData pairs two point IDs, and MapNode carries the parent link and cost fields of
 * a path search.
 */
using UnityEngine;
using System.Collections.Generic;

public class NodeDataEx
{
    public int iID;
    public List<int> AdjacencyPointID;
    public Vector3 position;

    public NodeDataEx(int id, float x, float y)
    {
        iID = id;
        AdjacencyPointID = new List<int>();
        // The two-argument Vector3 constructor leaves z at 0, so every node lies in the z = 0
        // plane.
        position = new Vector3(x, y);
    }

    public NodeDataEx()
    {
        iID = 0;
        AdjacencyPointID = new List<int>();
        position = new Vector3();
    }
}

public struct EdgeData
{
    public int iA;
    public int iB;
    public EdgeData(int ia, int ib)
    {
        iA = ia;
        iB = ib;
    }
}

public class MapNode
{
    public int iID;
    public int iParentID;


    public int iG;  //当前已花费距离
    public int iH;	  //未来需要花费的最优距离 
    public int iF;	  //g+h

    /// <summary>
    /// All costs start at zero, so F is 0 until a search fills in G and H.
    /// </summary>
    public MapNode()
    {
        iParentID = 0;
        iID = 0;
        iG = 0;
        iH = 0;
        iF = iG + iH;
    }


}
