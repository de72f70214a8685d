/*
 * Collects tower UI constants and static lookup tables keyed by area ID or by type. The area table
 * maps IDs 1 to 6 to TowerAreaEx entries. GetAreaBtIcon, GetAreaBgColor and GetAreaName cast the
 * stored object back to TowerAreaEx and fall back to area 1 for any ID not in the table.
 * GetTreasureIcon falls back to type 1 in the same way, and m_towerMsg pairs a display name with a
 * callback for each message type.
 */
using UnityEngine;

public class TowerDefineEx 
{
	public enum ENUM_TreasureUseType
	{
		eItem	= 1,
		eRes	= 2,
		eOther	= 3,
	}

	public const int MAX_FAST_PASS_NUM = 3;
    public const int CP_COUNT_PER_PAGE = 10;
    public const  int SLOT_COUNT_PER_CP = 2;
    public const  int MAX_ADDTION_NUM = 4;
    public const int MAX_TEAM_PASS_NUM = 3;
    public const int SLOT_OPEN_FLAG = -1;
    public const int MIN_CAN_RAIDS_FLOOR = 10;
    public const int SLOT_ID_FLAG = -1;
    public const int MAX_ITEM_REWARD_COUNT = 4;
    public const int MAX_FIGHTRECODE = 8;

	/// <summary>
	/// Values are stored as object, so each getter unboxes them with a cast to TowerAreaEx; an
	/// entry of any other type would make that cast throw.
	/// </summary>
	public static readonly XMap<int, object> m_areaDefine = new XMap<int, object>()
	{
		{ 1, new TowerAreaEx("bt_huo", "txt_huo", new Color32(255,137,93,255)) },
		{ 2, new TowerAreaEx("bt_tu", "txt_tu", new Color32(255,245,78,255)) },
		{ 3, new TowerAreaEx("bt_shui", "txt_shui", new Color32(12,255,192,255)) },
		{ 4, new TowerAreaEx("bt_mu", "txt_mu", new Color32(184,255,255,255)) },
		{ 5, new TowerAreaEx("bt_feng", "txt_feng", new Color32(28,255,36,255)) },
		{ 6, new TowerAreaEx("bt_an", "txt_an", new Color32(255,255,255,255)) },
	};

	public static XMap<int, string> m_AttributesName
	{
		get
		{
			// Forwards to GWord.dictAttrType on every read.
			return GWord.dictAttrType;
		}
	}

	public const string m_strDisBg = "bg_weikaiqi1";
	public const string m_strAreaBg = "bg_anzhita";
	public const string m_strAreaBossBg = "bg_boss1";

	public static readonly XMap<int, string> m_treasureIcon = new XMap<int, string>()
	{
		{ 1, "gd_332" },
	};

	public static readonly XMap<int, object> m_towerMsg = new XMap<int, object>()
	{
		{ 1, new TowerMsgEx("幻境战报", GuidePrompt.PromptTowerFight)},
		{ 2, new TowerMsgEx("连胜战报", GuidePrompt.PromptFightWin) },
    };

	public static string GetAreaBtIcon(int iAreaID)
	{
		object value;
		// An unlisted ID falls back to the area 1 entry; for example, area ID 9 gets area 1's
		// icon.
		if( !m_areaDefine.TryGetValue(iAreaID, out value) )
		{
			value = m_areaDefine[1];
        }
		TowerAreaEx team = (TowerAreaEx)value;

		return team.strBtIcon;
	}

	public static Color32 GetAreaBgColor(int iAreaID)
	{
		object value;
		if( !m_areaDefine.TryGetValue(iAreaID, out value) )
		{
			value = m_areaDefine[1];
		}
		TowerAreaEx team = (TowerAreaEx)value;

		return team.BgColor;
	}

	public static string GetAreaName(int iAreaID)
	{
		object value;
		if( !m_areaDefine.TryGetValue(iAreaID, out value) )
		{
			value = m_areaDefine[1];
		}
		TowerAreaEx team = (TowerAreaEx)value;
		
		return team.strAreaName;
	}

	public static string GetTreasureIcon(int iType)
	{
		string strRet = null;
		// Any treasure type other than 1 gets the type 1 icon.
		if (!m_treasureIcon.TryGetValue(iType, out strRet))
		{
			strRet = m_treasureIcon[1];
		}
		
		return strRet;
	}
}
