/*
 * Panel for opening or discarding treasure chests earned at checkpoints, one chest at a time.
 * InitList copies TowerAreaData.GetTreasure into a static queue, and ReCreate pops its head into
 * Create, which loads the prefab or re-initialises the open instance. ClickExit moves to the next
 * queued chest or destroys the panel, and OnDestroy clears the instance handle. Init looks up the
 * chest and checkpoint, then chooses an item cost (m_iUseType 1) or a resource cost (2) to show in
 * m_costProp.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TowerUseTreasurePanel : MonoBehaviour
{
    struct Param
    {
        public int iCPID;
        public int iTreasureID;
    }

    public GameObject m_btGiveup;
    public GameObject m_btOpen;
    public GameObject m_btExit;
    public UILabel m_lbNameTip;
    public UISprite m_spIcon;
    public PropItem m_costProp;

    int m_iCPID;
    int m_iTreasureID;
    int m_iUseType;
    /// <summary>
    /// The one open panel. It is set in Ready and cleared in OnDestroy, and while it is null,
    /// Create loads a new prefab.
    /// </summary>
    static TowerUseTreasurePanel m_hWnd;
    /// <summary>
    /// Chests still waiting to be shown, shared by all calls because it is static.
    /// </summary>
    static List<TowerCheckpointData> m_treasureList = new List<TowerCheckpointData>();

    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btOpen, gameObject, "ClickOpen", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btGiveup, gameObject, "ClickGiveup", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btExit, gameObject, "ClickExit", UIButtonMessage.Trigger.OnClick, true);
    }

    void OnDestroy()
    {
        m_hWnd = null;
    }

    public static void Create(int iCPID, int iTreasureID, GameObject parent)
    {
        if (m_hWnd == null)
        {
            string path = "DynamicPrefabs/ElemTower/TowerUseTreasurePanel";

            Param param = new Param();
            param.iCPID = iCPID;
            param.iTreasureID = iTreasureID;

            AssetBundleLoader.AddChild(parent, path, param,null);
        }
        else
        {
            m_hWnd.Init(iCPID, iTreasureID);
        }
    }

    void Ready(object param)
    {
        Param p = (Param)param;

        transform.localPosition = new Vector3(0, 0, -5.0f);
        name = "TowerUseTreasurePanel";
        m_hWnd = this;

        MasterWnd.InitCollider(gameObject, "ClickExit",true);
        Init(p.iCPID, p.iTreasureID);
    }

    public static void Close()
    {
        if (m_hWnd != null)
        {
            GameObject.Destroy(m_hWnd.gameObject);
        }
    }

    /// <summary>
    /// Clearing first drops any previously queued chests. The first chest is shown at once, and the
    /// return value tells whether any chests existed.
    /// </summary>
    public static bool InitList( GameObject parent)
    {
        m_treasureList.Clear();

        XMap<int, object> o = TowerAreaData.GetTreasure();

        foreach (TowerCheckpointData v in o.Values)
        {
            m_treasureList.Add(v);
        }

        ReCreate(parent);

        return o.Count > 0;
    }

    public static TowerUseTreasurePanel hWnd
    {
        get { return m_hWnd; }
    }

    /// <summary>
    /// Pops the head of the queue, so a list [A, B] shows A and leaves [B].
    /// </summary>
    static void ReCreate( GameObject parent)
    {
        if (m_treasureList.Count <= 0)
        {
            return;
        }

        TowerCheckpointData v = m_treasureList[0];
        m_treasureList.RemoveAt(0);
        Create(v.iCPID, v.iTreasureID, parent);
    }

    void Init( int iCPID, int iTreasureID)
    {
        m_iCPID = iCPID;
        m_iTreasureID = iTreasureID;

        G_TowerTreasureBase tst = new G_TowerTreasureBase();

        // Each failed lookup calls ClickExit, which skips to the next queued chest or closes the
        // panel.
        if (ScriptInfo.G_GetTowerTreasureBase(iTreasureID, ref tst) == 0)
        {
            ClickExit();
            Toast.Show("错误的宝箱ID",null,"DynamicPrefabs/UIToast/Toast");
            Debug.LogError("error treasure id = " + iTreasureID);
            return;
        }

        G_TowerCheckPoint cpst = new G_TowerCheckPoint();
        if (ScriptInfo.G_GetTowerCheckPoint(iCPID, ref cpst) == 0)
        {
            ClickExit();
            Debug.LogError("error id = " + iCPID);
            return;
        }

        m_lbNameTip.text = "您在[FFC104]" + Converter.RealTrim(cpst.cName) + "[-]获得了[FFC104]" + Converter.RealTrim(tst.szName) + "[-]";
        m_spIcon.spriteName = TowerDefineEx.GetTreasureIcon(tst.iType);

        G_CostRewardGroup cost = new G_CostRewardGroup();
        if (FightTeamStructs.G_GetCostRewardGroup(tst.iCostGroup1, ref cost) == 0)
        {
            Debug.LogError("error id = " + tst.iCostGroup1);
            ClickExit();
            return;
        }

        // With no second cost group, the item cost from group 1 is always used. Otherwise the item
        // is used only if stock covers it.
        if (tst.iCostGroup2 == 0)
        {
            TeamItem teamItem = TowerMethod.GetOneItem(ref cost);

            m_iUseType = 1;
            m_costProp.TipPanel = gameObject;

            G_NomalValue nomalV = new G_NomalValue();
            nomalV.iType = 2;
            nomalV.iID = teamItem.iID;
            // The negative cost is negated back so the prop shows a positive count.
            nomalV.iCount = -teamItem.iNum;
            m_costProp.SetInfoNew(nomalV, 0, 0, "x", false);
        }
        else
        {
            G_NomalValue nomalV = new G_NomalValue();

            TeamItem teamItem = TowerMethod.GetOneItem(ref cost);
            int num = MasterItem.GetItemCount(teamItem.iID);

            // iNum is negative here: holding 2 with iNum = -3 gives -1, so the code falls back to
            // the resource cost of group 2.
            if (num + teamItem.iNum >= 0)
            {
                m_iUseType = 1;
                m_costProp.TipPanel = gameObject;
                nomalV.iType = 2;
                nomalV.iID = teamItem.iID;
                nomalV.iCount = -teamItem.iNum;
                m_costProp.SetInfoNew(nomalV, 0, 0, "x", false);
            }
            else
            {
                if (FightTeamStructs.G_GetCostRewardGroup(tst.iCostGroup2, ref cost) == 0)
                {
                    Debug.LogError("error id = " + tst.iCostGroup2);
                    ClickExit();
                    return;
                }

                m_iUseType = 2;
                TeamResoure teamRes = TowerMethod.GetOneRes(ref cost, 0);

                m_costProp.TipPanel = gameObject;
                nomalV.iType = 2;
                nomalV.iID = teamRes.iID;
                nomalV.iCount = -teamRes.iNum;
                m_costProp.SetInfoNew(nomalV, 0, 0, string.Empty, true);
            }
        }
    }

    void ClickOpen()
    {
        // The panel moves on only when the request call returns true; otherwise it stays open.
        if (TowerAreaData.UseTreasureApply(m_iCPID, m_iTreasureID, m_iUseType))
        {
            ClickExit();
        }
    }

    void ClickGiveup()
    {
        if (TowerAreaData.GiveupTreasure(m_iCPID, m_iTreasureID))
        {
            ClickExit();
        }
    }

    /// <summary>
    /// When chests remain queued, ReCreate reaches Create with m_hWnd set, so this same panel is
    /// re-initialised instead of destroyed.
    /// </summary>
    void ClickExit()
    {
        if (m_treasureList.Count > 0)
        {
            ReCreate(transform.parent.gameObject);
        }
        else
        {
            GameObject.Destroy(gameObject);
        }
    }
}
