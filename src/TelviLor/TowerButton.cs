/*
 * A button for one tower area. UpdateDis picks the area's icon and appends 2 when the player's
 * grade is below the area's or the area's required checkpoint is not passed. It shows a flag once
 * the area's end checkpoint is passed. A click asks TowerAreaData.EnterApply for entry. When that
 * returns true, the highlight moves from the static m_oldBt to this button and TowerMainPanel gets
 * the area.
 */
using UnityEngine;

#region 控件
public class TowerButton : MonoBehaviour
{
    public UISprite m_spBg;
    public GameObject m_objLight;
    public GameObject m_objFlag;
    TowerAreaData m_areaData;

    static TowerButton m_oldBt;

    public static void Create(TowerAreaData areaData, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ElemTower/TowerButton", areaData, onFinish);
    }

    void Ready(object param)
    {
        Init((TowerAreaData)param);
    }

    void Init(TowerAreaData areaData)
    {
        m_areaData = areaData;
        name = "area" + m_areaData.iAreaID;
        m_objLight.SetActive(false);
        UpdateDis();
    }

    public void UpdateDis()
    {
        G_TowerArea ta = new G_TowerArea();
        m_areaData.GetTowerArea(ref ta);

        CMD_G_MasterData md = TownMain.GetMasterInfo();

        string strName = TowerDefineEx.GetAreaBtIcon(ta.iAreaID);
        if (md.iGrade < ta.iGrade || TowerAreaData.IsCheckpointPass(ta.iCPID) == false)
        {
            // Appending the int gives the icon name plus "2", so "x" becomes "x2".
            strName += 2;
        }

        m_spBg.spriteName = strName;       
        
        m_spBg.MakePixelPerfect();

        m_objFlag.SetActive(TowerAreaData.IsCheckpointPass(ta.iEndCPID));
    }

    public void BeSelect(bool bSelect)
    {
        m_objLight.SetActive(bSelect);
        if (bSelect)
        {
            m_oldBt = this;
        }
    }

    void OnClick()
    {
        // A click on the button that is already selected does nothing.
        if (m_oldBt == this) return;
        
        G_TowerArea ta = new G_TowerArea();
        m_areaData.GetTowerArea(ref ta);

        int iReturn = 0, iLow = 0, iHigh = 0;
        // Gets page bounds around the area's start checkpoint. iReturn and iLow are then passed to
        // the entry request.
        TowerMethod.GetPageLowHighCPID(ref ta, ta.iStartCPID, ref iReturn, ref iLow, ref iHigh);
        
        bool bReach = TowerAreaData.EnterApply(ta.iAreaID, iReturn, iLow);
        if (bReach)
        {
            if (m_oldBt != null)
            {
                m_oldBt.BeSelect(false);
            }

            BeSelect(true);
            // Starts on page 0 with the checkpoint that GetSuitabelCp(0) returns.
            TowerMainPanel.SetTower(m_areaData, m_areaData.GetSuitabelCp(0), 0);
        }
    }

    #region 属性
    public static TowerButton oldBt
    {
        get { return m_oldBt; }
        set { m_oldBt = value; }
    }
    public TowerAreaData areaData
    {
        get { return m_areaData; }
    }
    #endregion
}
#endregion
