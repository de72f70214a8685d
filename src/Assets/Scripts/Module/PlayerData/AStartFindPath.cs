/*
 * Finds a path on a grid with A* search. The map is indexed [x, y], moves go to the four
 * orthogonal neighbours at a cost of 1 each, and the estimate is Manhattan distance. Candidates
 * wait in an open list kept sorted by F, and visited cells are recorded as y * iLenX + x keys. On
 * success the path is written into the caller's list, from the end cell back to the start.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Search node. parent links back toward the start; iG counts steps taken, iH estimates the
/// remaining distance, and iF is their sum.
/// </summary>
public class NodeC
{
    public NodeC()
    {
    }
    public int iX;
    public int iY;
    public int iG;
    public int iH;
    public int iF;
    public NodeC parent;
}
public class AStartFindPath
{
    public int[,] m_mapInfo = new int[10, 10];
    public const int CAN_MOVE = 1;

    /// <summary>
    /// iH is the Manhattan distance. Node (2,3) with end (5,1) gives 3 + 2 = 5, and with iG 4 the
    /// iF is 9.
    /// </summary>
    static void CaculateNode(ref NodeC node, int iEndX, int iEndY)
    {
        //计算h
        node.iH = 0;
        node.iH += node.iX > iEndX ? node.iX - iEndX : iEndX - node.iX;
        node.iH += node.iY > iEndY ? node.iY - iEndY : iEndY - node.iY;
        node.iF = node.iG + node.iH;
    }

    /// <summary>
    /// Returns false when the start or end lies beyond iLenX or iLenY or holds 0, or when the open
    /// list runs empty. The start and end only need to be nonzero, while each neighbour must equal
    /// CAN_MOVE.
    /// </summary>
    public static bool FindPath(int[,] map, int iLenX, int iLenY, int iStartX, int iStartY, int iEndX, int iEndY, List<NodeC> list)
    {
        //如果起点超出范围
        if (iStartX >= iLenX || iStartY >= iLenY)
        {
            return false;
        }

        //如果终点超出范围
        if (iEndX >= iLenX || iEndY >= iLenY)
        {
            return false;
        }

        //如果起点 不可通过
        if (map[iStartX, iStartY] == 0)
        {
            return false;
        }

        //如果终点 不可通过
        if (map[iEndX, iEndY] == 0)
        {
            return false;
        }

        NodeC startNode = new NodeC();
        startNode.iX = iStartX;
        startNode.iY = iStartY;
        startNode.iG = 0;
        startNode.parent = null;
        CaculateNode(ref startNode, iEndX, iEndY);

        List<NodeC> openList = new List<NodeC>();
        List<int> closeList = new List<int>();
        openList.Add(startNode);
        NodeC curNode;  //当前节点

        int iX = 0;
        int iY = 0;

        while (true)
        {
            //如果openlist为0,则找不到路径
            if (openList.Count == 0)
            {
                return false;
            }

            // The lowest F is at index 0. The end is recognised when it is taken from the list,
            // not when it is first generated.
            curNode = openList[0];
            openList.RemoveAt(0);

            //找到了终点
            if (curNode.iX == iEndX && curNode.iY == iEndY)
            {
                GetPath(curNode, list);
                return true;
            }

            // Closed key example: with iLenX 10, cell (3,2) gives 23.
            closeList.Add(curNode.iY * iLenX + curNode.iX);

            // Neighbours are tried up, down, left, then right. When F values are equal, this order
            // decides which path is returned.
            iX = curNode.iX;
            iY = curNode.iY - 1;

            if (iY >= 0 && map[iX, iY] == CAN_MOVE && !closeList.Contains(iY * iLenX + iX))
            {
                CheckNext(curNode, iX, iY, iEndX, iEndY, openList);
            }

            iX = curNode.iX;
            iY = curNode.iY + 1;
            if (iY < iLenY && map[iX, iY] == CAN_MOVE && !closeList.Contains(iY * iLenX + iX))
            {
                CheckNext(curNode, iX, iY, iEndX, iEndY, openList);
            }

            iX = curNode.iX - 1;
            iY = curNode.iY;
            if (iX >= 0 && map[iX, iY] == CAN_MOVE && !closeList.Contains(iY * iLenX + iX))
            {
                CheckNext(curNode, iX, iY, iEndX, iEndY, openList);
            }

            iX = curNode.iX + 1;
            iY = curNode.iY;
            if (iX < iLenX && map[iX, iY] == CAN_MOVE && !closeList.Contains(iY * iLenX + iX))
            {
                CheckNext(curNode, iX, iY, iEndX, iEndY, openList);
            }
        }
    }

    static void CheckNext(NodeC curNode, int iX, int iY, int iEndX, int iEndY, List<NodeC> openList)
    {
        NodeC node = new NodeC();
        node.iG = curNode.iG + 1;
        node.iX = iX;
        node.iY = iY;
        node.parent = curNode;
        CaculateNode(ref node, iEndX, iEndY);

        SortInset(openList, node);
    }

    /// <summary>
    /// Fills list from the end node back to the start. The path (0,0)→(1,0)→(1,1) gives
    /// [(1,1),(1,0),(0,0)].
    /// </summary>
    static void GetPath(NodeC endNode, List<NodeC> list)
    {
        if(null == list)
        {
            list = new List<NodeC>();
        }

        list.Clear();

        NodeC curNode = endNode;
        while(null != curNode)
        {
            list.Add(curNode);
            curNode = curNode.parent;
        }
    }

    //按F值大小升序插入
    static void SortInset(List<NodeC> list, NodeC node)
    {
        // Inserts before the first node with a strictly greater F, so equal values keep their
        // arrival order. F values [4,6,6,8] with a new 6 become [4,6,6,6,8]. When no node is
        // greater, the new node goes at the end.
        int iCount = list.Count;
        int i = 0;
        for (i = 0; i < iCount; ++i)
        {
            if (list[i].iF > node.iF)
            {
                list.Insert(i, node);
                break;
            }
        }
        if (i == iCount)
        {
            list.Insert(i, node);
        }
    }
}
