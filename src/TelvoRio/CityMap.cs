/*
 * Holds the city's walkable graph as static data and serves path finding, node positions,
 * occupancy and depth to moving objects. InitMap turns the node table and the undirected edge list
 * into an ID-keyed map with adjacency lists. It also creates one MapNode search record per node.
 * Awake calls InitMap and resets occupancy. FindPath runs a breadth-first search with the static
 * open and closed lists and the MapNode records, and appends the route to the caller's list.
 * Occupancy is kept twice, as a map from claimed IDs to objects and a list of free IDs, and
 * SetBoxFull and SetBoxEmpty update both.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityMap : MonoBehaviour {
    /// <summary>
    /// Set by the first InitMap so later calls do not add every edge to the adjacency lists again.
    /// </summary>
    static bool m_bInit = false;
    /// <summary>
    /// openList and closeList are FindPath scratch state, cleared at each call; openList is taken
    /// from the front and appended at the back.
    /// </summary>
    static List<object> openList = new List<object>();
    static XMap<int,object> closeList = new XMap<int,object>();
    static XMap<int,object> m_cityMap = new XMap<int, object>();
    /// <summary>
    /// Maps each node ID to its MapNode, whose iF holds the hop count from the start and iParentID
    /// the link used to rebuild a path.
    /// </summary>
    static XMap<int, object> positionCode = new XMap<int, object>();
    /// <summary>
    /// m_fullMapID maps a claimed node ID to its CityObject; m_emptyMapID lists the IDs
    /// RandEmptyBoxID may pick.
    /// </summary>
    static XMap<int, object> m_fullMapID = new XMap<int,object>();
    static List<int> m_emptyMapID = new List<int>(); 
    /// <summary>
    /// Each entry is a node ID with local x and y. Pairs such as 12 and 240, 8 and 245, 14 and 256,
    /// and 108 and 243 share coordinates and are joined by an edge, so moving between them is a
    /// zero-length step.
    /// </summary>
    public static NodeDataEx[] m_nodeDatas = new NodeDataEx[]
    {
        new NodeDataEx(1,-4.2f,157.6f),
        new NodeDataEx(2,-177.5f,-19.9f),
        new NodeDataEx(6,-302.6607f,-219.8991f),
        new NodeDataEx(7,-569.476f,-94.50161f),
        new NodeDataEx(8,90.15924f,-129.8392f),
        new NodeDataEx(10,-355.7f,298.8f),
        new NodeDataEx(11,-78.03303f,-374.1429f),
        new NodeDataEx(12,-292.4f,140.6f),
        new NodeDataEx(13,254.7437f,35.6036f),
        new NodeDataEx(14,528f,157.04f),
        new NodeDataEx(15,-66.83572f,-48.39f),
        new NodeDataEx(16,314.7722f,-267.0641f),
        new NodeDataEx(17,-667.1174f,-211.3236f),
        new NodeDataEx(18,-238.3447f,-108.4182f),
        new NodeDataEx(19,-182.6047f,-254.201f),
        new NodeDataEx(20,-521.3352f,-262.7764f),
        new NodeDataEx(21,-118.2888f,-151.2955f),
        new NodeDataEx(22,200.0987f,-231.9256f),
        new NodeDataEx(104,10.34294f,-254.201f),
        new NodeDataEx(105,359.6f,213f),
        new NodeDataEx(106,-392.7029f,-82.69205f),
        new NodeDataEx(107,439.6f,-18.2f),
        new NodeDataEx(108,-581.9f,105.4f),
        new NodeDataEx(201,-144.0142f,298.9155f),
        new NodeDataEx(202,-169.7f,260.96f),
        new NodeDataEx(203,-96.80865f,241.2014f),
        new NodeDataEx(205,-197.6f,82.19f),
        new NodeDataEx(206,-107.5577f,60.75135f),
        new NodeDataEx(207,-60.39267f,125.0672f),
        new NodeDataEx(208,-29.35f,114.3f),
        new NodeDataEx(209,69.26773f,15.68234f),
        new NodeDataEx(210,213.83f,-27.19498f),
        new NodeDataEx(211,252.4f,-36f),
        new NodeDataEx(212,409.11f,-79.1f),
        new NodeDataEx(213,139.5115f,-189.0139f),
        new NodeDataEx(216,83.11026f,-277.0514f),
        new NodeDataEx(217,11.04202f,-261.3843f),
        new NodeDataEx(218,-82.95999f,-236.3171f),
        new NodeDataEx(219,-60.7f,-198.32f),
        new NodeDataEx(220,-23.4f,-142.2f),
        new NodeDataEx(221,-0.02359641f,-95.44722f),
        new NodeDataEx(222,-78.91895f,-72.07082f),
        new NodeDataEx(223,-207.4892f,-34.08415f),
        new NodeDataEx(224,-268.8522f,-16.55188f),
        new NodeDataEx(225,-338.9814f,-121.7456f),
        new NodeDataEx(226,-265.9301f,-139.2779f),
        new NodeDataEx(227,-134.4378f,-174.3425f),
        new NodeDataEx(228,-391.5782f,-197.7189f),
        new NodeDataEx(231,-169.8f,-343.2f),
        new NodeDataEx(232,-464.6295f,-299.9907f),
        new NodeDataEx(233,-622.4201f,-256.1599f),
        new NodeDataEx(234,-677.939f,-235.7056f),
        new NodeDataEx(235,-531.8365f,-285.3804f),
        new NodeDataEx(236,-531.8365f,-136.3559f),
        new NodeDataEx(237,-590.2776f,-112.9794f),
        new NodeDataEx(238,-485.0838f,-77.91485f),
        new NodeDataEx(239,-302.1f,117.6f),
        new NodeDataEx(240,-292.4f,140.6f),
        new NodeDataEx(241,-428.9f,166.4f),
        new NodeDataEx(242,-511.8f,86.1f),
        new NodeDataEx(243,-581.9f,105.4f),
        new NodeDataEx(244,57.53216f,-165.5841f),
        new NodeDataEx(245,90.15924f,-129.8392f),
        new NodeDataEx(246,189.4f,-139.65f),
        new NodeDataEx(247,309.5802f,-173.9872f),
        new NodeDataEx(248,258.0744f,-251.2459f),
        new NodeDataEx(249,-184.0171f,-165.4029f),
        new NodeDataEx(250,-239.8151f,-238.3694f),
        new NodeDataEx(251,300.996f,-45.22264f),
        new NodeDataEx(252,422.4f,150.6f),
        new NodeDataEx(253,-410.5165f,-100.31f),
        new NodeDataEx(254,453.9f,141.6f),
        new NodeDataEx(255,473.4f,172.4f),
        new NodeDataEx(256,528f,157.04f),
        new NodeDataEx(257,341.2f,184.1f)

    };
    /// <summary>
    /// Each pair is an undirected edge, added to both ends' adjacency lists by InitMap. Every ID
    /// below 200 appears in exactly one edge, to a node numbered 200 or above, so those nodes are
    /// dead ends with a single neighbour.
    /// </summary>
    public static EdgeData[] m_edgeDatas = new EdgeData[]{
        new EdgeData(1,208),
        new EdgeData(2,223),
        new EdgeData(6,250),
        new EdgeData(7,237),
        new EdgeData(8,245),
        new EdgeData(10,241),
        new EdgeData(11,231),
        new EdgeData(12,240),
        new EdgeData(13,210),
        new EdgeData(14,256),
        new EdgeData(15,222),
        new EdgeData(16,248),
        new EdgeData(17,234),
        new EdgeData(18,226),
        new EdgeData(19,250),
        new EdgeData(20,235),
        new EdgeData(21,227),
        new EdgeData(22,248),
        new EdgeData(104,217),
        new EdgeData(105,257),
        new EdgeData(106,253),
        new EdgeData(107,212),
        new EdgeData(108,243),
        new EdgeData(201,202),
        new EdgeData(202,203),
        new EdgeData(203,205),
        new EdgeData(205,206),
        new EdgeData(205,239),
        new EdgeData(205,224),
        new EdgeData(206,207),
        new EdgeData(206,209),
        new EdgeData(207,208),
        new EdgeData(209,210),
        new EdgeData(209,221),
        new EdgeData(210,211),
        new EdgeData(211,251),
        new EdgeData(211,246),
        new EdgeData(212,251),
        new EdgeData(213,216),
        new EdgeData(213,244),
        new EdgeData(213,246),
        new EdgeData(216,217),
        new EdgeData(217,218),
        new EdgeData(218,219),
        new EdgeData(218,231),
        new EdgeData(219,220),
        new EdgeData(219,227),
        new EdgeData(220,221),
        new EdgeData(220,244),
        new EdgeData(221,222),
        new EdgeData(222,223),
        new EdgeData(223,224),
        new EdgeData(224,225),
        new EdgeData(225,226),
        new EdgeData(225,228),
        new EdgeData(225,253),
        new EdgeData(226,249),
        new EdgeData(227,249),
        new EdgeData(228,232),
        new EdgeData(232,235),
        new EdgeData(233,235),
        new EdgeData(233,234),
        new EdgeData(233,236),
        new EdgeData(236,237),
        new EdgeData(236,238),
        new EdgeData(238,253),
        new EdgeData(239,240),
        new EdgeData(239,241),
        new EdgeData(241,242),
        new EdgeData(242,243),
        new EdgeData(244,245),
        new EdgeData(246,247),
        new EdgeData(247,248),
        new EdgeData(249,250),
        new EdgeData(251,252),
        new EdgeData(252,254),
        new EdgeData(252,257),
        new EdgeData(254,255),
        new EdgeData(255,256)
    };
    /// <summary>
    /// Every node is registered before any edge is read, so each edge endpoint can be looked up in
    /// m_cityMap.
    /// </summary>
    public static void InitMap()
    {
        if(m_bInit)
        {
            return;
        }
        m_bInit = true;
        foreach(NodeDataEx node in m_nodeDatas)
        {
            m_cityMap.Add(node.iID, node);
            MapNode temp = new MapNode();
            temp.iID = node.iID;
            positionCode.Add(node.iID, temp);
        }
        NodeDataEx pTemp = null;
        object temp1 = null;
        foreach(EdgeData edge in m_edgeDatas)
        {
            m_cityMap.TryGetValue(edge.iA, out temp1);
            pTemp = (NodeDataEx)temp1;
            pTemp.AdjacencyPointID.Add(edge.iB);
            m_cityMap.TryGetValue(edge.iB, out temp1);
            pTemp = (NodeDataEx)temp1;
            pTemp.AdjacencyPointID.Add(edge.iA);
        }
    }
    /// <summary>
    /// Occupancy is static, so this discards claims made before it runs and marks every node free.
    /// </summary>
    void Awake()
    {
        m_fullMapID.Clear();
        m_emptyMapID.Clear();
        InitMap();
        foreach (NodeDataEx node in m_cityMap.Values)
        {
            m_emptyMapID.Add(node.iID);
        }
    }
    /// <summary>
    /// Looks the ID up directly; GetNodeByID gives null for an absent ID instead.
    /// </summary>
    public static Vector3 GetPositon(int iPositionID)
    {
        return ((NodeDataEx)m_cityMap[iPositionID]).position;
    }
    public static NodeDataEx GetPositionInfo(int iPositionID)
    {
        return (NodeDataEx)m_cityMap[iPositionID];
    }
    /// <summary>
    /// Appends the route from start to end, both included, to pathList, so callers clear the list
    /// first as StartMove does. Every edge costs one hop. Example from 1 to 206: 1 queues 208, 208
    /// queues 207, and 207 finds 206 with parent 207. The rebuild gives 1, 208, 207, 206.
    /// </summary>
    public static bool FindPath(int start, int end, List<object> pathList)
    {
        int temp = 0;
        openList.Clear();
        closeList.Clear();
        // Equal ends give a one-node path without checking that the ID exists.
        if(start == end)
        {
            pathList.Add(CityMap.m_cityMap[start]);
            return true;
        }
         if (!CityMap.m_cityMap.ContainsKey(start)||!CityMap.m_cityMap.ContainsKey(end))
        {
            Debug.LogError("not find");
            return false;
        }
        ((MapNode)(CityMap.positionCode[start])).iF = 0;
        ((MapNode)(CityMap.positionCode[start])).iParentID = start;
        // The start was given hop count 0 and itself as parent, which the rebuild loop below stops
        // on.
        openList.Add(CityMap.m_cityMap[start]);
         while (true)
        {
            if(openList.Count == 0)
            {
                Debug.LogError("not find :start ="+start+"  end = "+end);
                return false;
            }
            NodeDataEx pMin = (NodeDataEx)openList[0];
            CityMap.closeList.Add(pMin.iID, pMin);
            openList.RemoveAt(0);
            foreach(int item in pMin.AdjacencyPointID)
            {
                if (CityMap.closeList.ContainsKey(item))
                {
                    continue;
                }
                if (!CityMap.m_cityMap.ContainsKey(item))
                {
                    continue;
                }
                // A queued node is re-parented and moved to the back only when the route through
                // pMin has fewer hops.
                if(openList.Contains(CityMap.m_cityMap[item]))
                {
                    temp = ((MapNode)(CityMap.positionCode[pMin.iID])).iF + 1;
                    if (temp < ((MapNode)(CityMap.positionCode[item])).iF)
                    {
                        openList.Remove(CityMap.m_cityMap[item]);
                        ((MapNode)(CityMap.positionCode[item])).iF = temp;
                        ((MapNode)(CityMap.positionCode[item])).iParentID = pMin.iID;
                        openList.Add(CityMap.m_cityMap[item]);
                    }
                }
                else
                {
                    ((MapNode)(CityMap.positionCode[item])).iF = (((MapNode)(CityMap.positionCode[pMin.iID])).iF + 1);
                    ((MapNode)(CityMap.positionCode[item])).iParentID = pMin.iID;
                    // The search returns as soon as end is discovered, before it is expanded.
                    if (item == end)
                    {
                        temp = item;
                        // Walks parents back from end, inserting at the front, until reaching the
                        // node whose parent is start. If end is adjacent to start the loop does
                        // not run and the result is start, end.
                        while(((MapNode)(CityMap.positionCode[temp])).iParentID != start)
                        {
                            pathList.Insert(0, CityMap.m_cityMap[temp]);
                            temp = ((MapNode)(CityMap.positionCode[temp])).iParentID;
                        }
                        pathList.Insert(0, CityMap.m_cityMap[temp]);
                        pathList.Insert(0, CityMap.m_cityMap[start]);
                        return true;
                    }
                    else
                    {
                        openList.Add(CityMap.m_cityMap[item]);  
                    }
                }
            }
        }
    }
    /// <summary>
    /// The heuristic iH is fixed at 0, so F equals the cost G.
    /// </summary>
    private static void SetPositionF(ref MapNode node, int G, int iParentID)
    {
        node.iG = G;
        node.iH = 0;
        node.iF = node.iG + node.iH;
        node.iParentID = iParentID;
    }
    /// <summary>
    /// Building IDs are used unchanged as map IDs.
    /// </summary>
    public static int BuildIdToMapId(int buildID)
    {
        return buildID;
    }
    /// <summary>
    /// Returns the squared distance, with no square root; points at (0,0) and (3,4) give 25.
    /// </summary>
    public static float GetTowPointLeng(int mapIDA, int mapIDB)
    {
        Vector3 A = CityMap.GetPositon(mapIDA);
        Vector3 B = CityMap.GetPositon(mapIDB);
        return ((A.x - B.x) * (A.x - B.x) + (A.y - B.y) * (A.y - B.y));
    }
    /// <summary>
    /// Gives null when no object has claimed the node.
    /// </summary>
    public static CityObject GetBoxItem(int iMapID)
    {
        CityObject temp = null;
        if (m_fullMapID.ContainsKey(iMapID))
        {
            temp = (CityObject)m_fullMapID[iMapID];
        }
        return temp;
    }
    /// <summary>
    /// Any previous claimer is replaced. List.Remove drops the first matching ID and does nothing
    /// if the ID is not listed.
    /// </summary>
    public static void SetBoxFull(int iMapID, CityObject cityObject)
    {
        if (m_fullMapID.ContainsKey(iMapID))
        {
            m_fullMapID.Remove(iMapID);
        }
        m_fullMapID.Add(iMapID, cityObject);
        m_emptyMapID.Remove(iMapID);
    }
    /// <summary>
    /// The node becomes available to RandEmptyBoxID again.
    /// </summary>
    public static void SetBoxEmpty(int iMapID)
    {
        m_fullMapID.Remove(iMapID);
        m_emptyMapID.Add(iMapID);
    }
    /// <summary>
    /// Integer Random.Range excludes the upper bound, so randIndex is a valid index whenever the
    /// list is non-empty. When nothing is free it returns 0, an ID m_nodeDatas does not contain.
    /// </summary>
    public static int RandEmptyBoxID()
    {
        int randIndex = Random.Range(0, m_emptyMapID.Count);
        if (m_emptyMapID.Count == 0)
        {
            return 0;
        }
        return m_emptyMapID[randIndex];
    }
    /// <summary>
    /// Depth follows height: y 157.6 gives z 15.76, so objects lower on the map get a smaller z
    /// than those above them.
    /// </summary>
    public static Vector3 AdjustZ(Vector3 position)
    {
        position.z = position.y / 10.0f;
        return position;
    }
    /// <summary>
    /// TryGetValue leaves temp null for an unknown ID, so the result is null instead of a failed
    /// lookup.
    /// </summary>
    public static NodeDataEx GetNodeByID(int iID)
    {
        NodeDataEx nodeDataEx = null;
        object temp = null;
        CityMap.m_cityMap.TryGetValue(iID,out temp);
        nodeDataEx = (NodeDataEx)temp;
        return nodeDataEx;
    }
}
