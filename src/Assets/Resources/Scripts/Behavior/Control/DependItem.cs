/*
 * Shows one avatar entry with an icon, a name and a fighting-power label, filled either from a
 * fight-team member record or from a monster group id. The member overload hides all three widgets
 * when dwUserID is 0. The group overload hides them when the id is 0; otherwise it picks the
 * highest-grade monster in the group, whose type selects the icon and whose name is shown.
 */
using UnityEngine;
using System;

public class DependItem : MonoBehaviour
{
    public enum E_Type
    {
        eMonster = 0,
        ePlayer,
    };
    public UISprite m_spIcon;
    public UILabel m_lbName;
    public UILabel m_lbFight;
    
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static void Create(GameObject parent, E_Type eType, uint iID)
    {
        AssetBundleLoader.AddChild(parent, "", null , null);
    }
    
    void Ready(object param)
    {
    }

    /// <summary>
    /// Fills the entry from a member record. A zero dwUserID leaves the entry blank by hiding its
    /// widgets.
    /// </summary>
    public void Init(ResFightTeamMemInfo memInfo)
    {
        if (memInfo.dwUserID == 0)
        {
            SetInfoActive(false);
            return;
        }
        SetInfoActive(true);
        // The icon atlas path ends in the occupation number, e.g. occupation 3 loads the tx_3
        // avatar.
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + memInfo.iOccupation,
            m_spIcon, null);
        m_spIcon.MakePixelPerfect();
        m_lbName.text = Converter.RealTrim(ref memInfo.cNickName);
        // The prefix uses NGUI color markup, and the number follows it uncolored.
        m_lbFight.text = "[692a00]战力:[-]" + memInfo.iFightingPower;
    }

    /// <summary>
    /// Shows a monster group with no power text. Because iID is unsigned, the check only catches 0.
    /// </summary>
    public void Init(uint iID)
    {
        if (iID <= 0)
        {
            SetInfoActive(false);
            return;
        }
        SetInfoActive(true);
        string strName = "";
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + GetMaxGradeID((int)iID, ref strName),
            m_spIcon, null);
        m_lbName.text = strName;
        m_lbFight.text = "";
    }

    /// <summary>
    /// The icon, name and power widgets are always shown or hidden together.
    /// </summary>
    void SetInfoActive(bool bActive)
    {
        m_spIcon.gameObject.SetActive(bActive);
        m_lbName.gameObject.SetActive(bActive);
        m_lbFight.gameObject.SetActive(bActive);
    }

    /// <summary>
    /// Checks the group's five member slots in order (two before, the medium one, two after).
    /// Returns the type of the slot with the strictly highest grade and writes its name to strName.
    /// Ties keep the earlier slot. If no slot has a grade above 0, it returns 0 and the name comes
    /// from the initial one-byte buffer.
    /// </summary>
    static int GetMaxGradeID(int iGroupID, ref string strName)
    {
        G_MonsterGroup RowData = new G_MonsterGroup();
        // A lookup result of 0 is logged, but the scan goes on with the default RowData.
        if (ScriptInfo.GetMonsterGroup(0, iGroupID, ref RowData) == 0)
        {
            Debug.LogError("error id = " + iGroupID);
        }

        //名字和品阶
        G_MonsterBaseInfo BaseInfoRowData = new G_MonsterBaseInfo();
        int type = 0;
        int max = 0;
        byte[] bName = new byte[1];

        // BaseInfoRowData is reused across slots. A zero slot id skips the lookup and leaves the
        // previous row in place, which cannot win again because the test below needs a grade
        // strictly greater than max.
        if (RowData.iBeforeMoster1 != 0 && ScriptInfo.GetMonsterBaseInfoData(RowData.iBeforeMoster1, ref BaseInfoRowData) == 0)
        {
            Debug.LogError("error id = " + RowData.iBeforeMoster1);
        }
        // Example: grades 3, 5 and 5 in the first three slots give max 5 from slot two. Slot three
        // only ties, so it does not replace slot two.
        if (BaseInfoRowData.iGrade > max)
        {
            max = BaseInfoRowData.iGrade;
            type = BaseInfoRowData.iType;
            bName = BaseInfoRowData.cName;
        }
        if (RowData.iBeforeMoster2 != 0 && ScriptInfo.GetMonsterBaseInfoData(RowData.iBeforeMoster2, ref BaseInfoRowData) == 0)
        {
            Debug.LogError("error id = " + RowData.iBeforeMoster2);
        }
        if (BaseInfoRowData.iGrade > max)
        {
            max = BaseInfoRowData.iGrade;
            type = BaseInfoRowData.iType;
            bName = BaseInfoRowData.cName;
        }
        //中间
        if (RowData.iMediumMoster != 0 && ScriptInfo.GetMonsterBaseInfoData(RowData.iMediumMoster, ref BaseInfoRowData) == 0)
        {
            Debug.LogError("error id = " + RowData.iMediumMoster);
        }
        if (BaseInfoRowData.iGrade > max)
        {
            max = BaseInfoRowData.iGrade;
            type = BaseInfoRowData.iType;
            bName = BaseInfoRowData.cName;
        }
        if (RowData.iAfterMoster1 != 0 && ScriptInfo.GetMonsterBaseInfoData(RowData.iAfterMoster1, ref BaseInfoRowData) == 0)
        {
            Debug.LogError("error id = " + RowData.iAfterMoster1);
        }
        if (BaseInfoRowData.iGrade > max)
        {
            max = BaseInfoRowData.iGrade;
            type = BaseInfoRowData.iType;
            bName = BaseInfoRowData.cName;
        }
        if (RowData.iAfterMoster2 != 0 && ScriptInfo.GetMonsterBaseInfoData(RowData.iAfterMoster2, ref BaseInfoRowData) == 0)
        {
            Debug.LogError("error id = " + RowData.iAfterMoster2);
        }
        if (BaseInfoRowData.iGrade > max)
        {
            max = BaseInfoRowData.iGrade;
            type = BaseInfoRowData.iType;
            bName = BaseInfoRowData.cName;
        }

        strName = Converter.RealTrim(ref bName);
        return type;
    }
}
