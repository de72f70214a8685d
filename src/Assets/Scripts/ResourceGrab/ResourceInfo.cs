/*
 * Builds the client model of resource grabbing: regions hold scenes and scenes hold spots, all
 * created from script tables when InitAllSpots runs. Each spot also registers itself in a static
 * map keyed by MakeKey, which UpdateSpots, GetSpotData and the SetSpotInfo overloads use to apply
 * server updates to occupation, output and timers. Remaining times are stored with the local
 * receive time and counted down on read. SetActivityOpen and SetActivityClose switch spots into
 * and out of an activity mode that overrides product and cost values. SetOpenDic has to fill the
 * open scene set before InitAllSpots, and ClearAllSpots resets everything.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ResourceRegionData
{        
	private int m_iRegionID;
	private int m_iScenceCount;
	/// <summary>
	/// Scenes keyed by scene ID; m_scenceDataIndex holds the same objects keyed by their 1-based
	/// order in the table list.
	/// </summary>
	private XMap<int, System.Object> m_scenceData = new XMap<int, System.Object>();
    private XMap<int, System.Object> m_scenceDataIndex = new XMap<int, System.Object>();
	private G_ResourceArea m_scrResourceArea = new G_ResourceArea();
	/// <summary>
	/// Loads up to ten scene IDs and the area row; on either lookup failure it logs and returns
	/// early, leaving the region with no scenes. Only nonzero scene IDs present in the open set are
	/// kept, numbered from 1 in list order, so with a list 4, 0, 7 and only 7 open, scene 7 gets
	/// index 1.
	/// </summary>
	public ResourceRegionData(int iRegionID)
	{
		// 设置基础数值
		m_iRegionID = iRegionID;
		
		// 同一地区场景1对1
		int[] iScenceArray = new int[10]; 
		if ( ScriptInfo.GetResoureSceneIDList( iRegionID, ref iScenceArray) == 0)
		{
			Debug.LogError("error region ID = " + iRegionID);
			return;
		}
		
		// 场景信息
		if ( ScriptInfo.G_GetResourceArea( m_iRegionID, ref m_scrResourceArea ) == 0 )
		{
			Debug.LogError("error region ID = " + iRegionID);
			return;
		}
		
		// 实例化场景
		m_scenceData.Clear();
		m_iScenceCount = 0;
        // The open set comes from SetOpenDic, so it must be filled before regions are built or
        // every scene is skipped.
        XMap<int, int> openDIc = ResourceSpotData.GetOpenDic();
		foreach( int iScence in iScenceArray)
		{
            if (iScence != 0 && openDIc.ContainsKey(iScence))
			{
				++m_iScenceCount;
				ResourceScenceData scenceData = new ResourceScenceData(this, iScence, m_iScenceCount);
				m_scenceData.Add( iScence, scenceData);
                m_scenceDataIndex.Add(m_iScenceCount, scenceData);
			}
		}
	}
	
	/// <summary>
	/// Guard so InitAllSpots builds the regions once until ClearAllSpots resets it.
	/// </summary>
	static private bool m_bInit = false;
	static private XMap<int, object> m_regionData = new XMap<int, System.Object>();
	// 初始化所有区域
	static public void InitAllSpots()
	{
		if ( m_bInit )
		{
			return;
		}
		// The flag is set before loading, so a failed region list still blocks later calls until
		// ClearAllSpots runs.
		m_bInit = true;
		
		//	获取区域数量和索引
		int[] iRegionArray = new int[5];
		// Up to five region IDs; zero entries are unused slots and are skipped below.
		if ( ScriptInfo.GetResoureAreaIDList( ref iRegionArray ) == 0)
		{
			Debug.LogError("get region error !");
			return;
		}
		
		// 实例化区域
		m_regionData.Clear();
		foreach( int iRegionID in iRegionArray)
		{
			if (iRegionID != 0)
			{
				ResourceRegionData region = new ResourceRegionData(iRegionID);
				m_regionData.Add(iRegionID, region);
			}
		}
	}
	// 清理数据
	static public void ClearAllSpots()
	{
		// Resets the init flag, the regions, the shared spot registry and open set, and the scene
		// panel's remembered scene, so the next InitAllSpots rebuilds from scratch.
		m_bInit = false;
		m_regionData.Clear();
		ResourceSpotData.Clear();
        ResourceScencePanel.m_oldScenceData = null;
	}
	
	public int GetRegionID()
	{
		return m_iRegionID;;
	}
	
	public int GetTotalProtectTime()
	{
		return m_scrResourceArea.iProtectTime;
	}
	public int GetFoodCost()
	{
		return m_scrResourceArea.iExpend;
	}
	public int GetLimitCount()
	{
		return m_scrResourceArea.iLimit;
	}
    public G_ResourceArea GetAreaData()
    {
        return m_scrResourceArea;
    }
    /// <summary>
    /// Returns fMinVal of a script value range as an int; GetTotalOccupyTime below reads a
    /// different range the same way.
    /// </summary>
    static public int GetWorkerCost()
    {
        G_ValueRange valueRange = new G_ValueRange();
        ScriptInfo.GetValueRange(3003, ref valueRange);

        return (int)valueRange.fMinVal;
    }
    static public int GetTotalOccupyTime()
    {
        G_ValueRange valueRange = new G_ValueRange();
        ScriptInfo.GetValueRange(3002, ref valueRange);

        return (int)valueRange.fMinVal;
    }
	public XMap<int, System.Object> GetScenceData()
	{
		return m_scenceData;
	}
    public XMap<int, System.Object> GetScenceDataIndex()
    {
        return m_scenceDataIndex;
    }
	/// <summary>
	/// First scene in the map's enumeration order, or null for a region with no open scenes.
	/// </summary>
	public ResourceScenceData GetFirstScence()
	{
		foreach( ResourceScenceData scence in m_scenceData.Values)
		{
			return scence;
		}
		return null;
	}
	
	/// <summary>
	/// Picks the first region whose level range contains the clan leader's grade; null when the
	/// player has no clan or no region fits.
	/// </summary>
	static public ResourceRegionData GetFirstRegion()
	{
		foreach( ResourceRegionData region in m_regionData.Values)
		{
            if (region.IsAllOpen())
            {
                return region;
            }
		}
		return null;
	}
	
	public string GetName()
	{
		return  Converter.RealTrim(ref m_scrResourceArea.cName) ;
	}
	
	public int GetScenceCount()
	{
		return m_iScenceCount;
	}
    public int GetOpenGrade()
    {
        return m_scrResourceArea.iLevel;
    }
	
	static public XMap<int, System.Object> GetRegionsData()
	{
		return m_regionData;
	}
	
	/// <summary>
	/// True as soon as any spot in any of this region's scenes belongs to the player's clan.
	/// </summary>
	public bool HasMySpot()
	{
		// 资源区
		foreach( ResourceScenceData scence in m_scenceData.Values)
		{
			// 资源点
			XMap<int, System.Object> spotMap = scence.GetSpotsData();
			foreach(ResourceSpotData spot in spotMap.Values)
			{
				if ( spot.IsMine() )
				{
					return true;
				}
			}
		}
		return false;
	}
    /// <summary>
    /// Checks only the lower bound: false with no clan or when the leader's grade is below the
    /// region's level; IsAllOpen also checks the upper bound.
    /// </summary>
    public bool IsMinOpen()
    {
        if (ClanData.MyData == null || ClanData.MyData.ClanID == 0u ||
            ((CMD_G_FightTeamMember)ClanData.MyData.GetData<CMD_G_FightTeamMember>(
                6, 
                (long)((CMD_G_FightTeamBase)ClanData.MyData.GetData<CMD_G_FightTeamBase>(2)).dwBossUID)).iGrade < m_scrResourceArea.iLevel)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// True only when leader data is available and its grade lies in iLevel..iMaxLevel inclusive,
    /// e.g. grade 40 fits a 30 to 40 range but 41 does not.
    /// </summary>
    public bool IsAllOpen()
    {
        CMD_G_FightTeamMember leader = new CMD_G_FightTeamMember();
        bool bOk = ResourceSpotData.GetLeaderData(ref leader);
        if (bOk && leader.iGrade >= m_scrResourceArea.iLevel && leader.iGrade <= m_scrResourceArea.iMaxLevel)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Lowest opening level over all regions; with no regions loaded the 9999 start value is
    /// returned.
    /// </summary>
    public static int GetMinOpen()
    {
        int iMin = 9999;
        foreach (ResourceRegionData region in m_regionData.Values)
        {
            if (region.m_scrResourceArea.iLevel < iMin)
            {
                iMin = region.m_scrResourceArea.iLevel;
            }
        }
        return iMin;
    }
	/// <summary>
	/// Looks up the region, then the scene, logging and returning on a missing ID; the scene then
	/// resets each of its spots through GiveUp.
	/// </summary>
	static public void ClearScence(int iRegionID, int iScenceID)
	{
		// 区域
		ResourceRegionData region = null;
		System.Object data = null;
		if (!m_regionData.TryGetValue(iRegionID, out data))
		{
			Debug.LogError("error id = " + iRegionID );
			return;
		}
		region = (ResourceRegionData)data;
		
		// 场景
		ResourceScenceData scence = null;
		System.Object data1 = null;
		if(! region.GetScenceData().TryGetValue(iScenceID, out data1))
		{
			Debug.LogError("error id = " + iScenceID );
			return;
		}
		scence = (ResourceScenceData)data1;
		scence.ClearData();
	}
}

public class ResourceScenceData
{
	/// <summary>
	/// Multiplier that packs a scene ID and a spot ID into one int key.
	/// </summary>
	private const int KEY_CODE = 100000;
	
	private int m_iRegionID;
	private int m_iScenceID;
    private int m_iIndex;
	private ResourceRegionData m_regionData;
	/// <summary>
	/// Spots of this scene under MakeKey keys; each spot also adds itself to the static registry in
	/// ResourceSpotData.
	/// </summary>
	private XMap<int, System.Object> m_spotsData = new XMap<int, System.Object>();
	
	public ResourceScenceData(ResourceRegionData regionData, int iScenceID, int iIndex)
	{
		m_iRegionID = regionData.GetRegionID();
		m_iScenceID = iScenceID;
		m_regionData = regionData;
        m_iIndex = iIndex;
		
        // Buffer for up to 1000 spot IDs; zeros mark unused entries and are skipped, and a failed
        // lookup leaves the scene with no spots.
        int[] iArray = new int[1000];
        if (ScriptInfo.GetResoureSpotIDList(m_iScenceID, ref iArray) == 0)
		{
			Debug.LogError("error scence ID = " + m_iScenceID );
			return;
		}
		
		m_spotsData.Clear();
        foreach (int id in iArray)
		{
            if (id != 0)
			{
                ResourceSpotData spot = new ResourceSpotData(regionData,this, id);
				m_spotsData.Add(MakeKey(m_iScenceID, id), spot);
			}
		}
	}
	
	/// <summary>
	/// Example: scene 3, spot 42 gives 3 * 100000 + 42 = 300042. Keys stay unique and decodable
	/// only while spot IDs are below 100000, and scene IDs above 21474 overflow int.
	/// </summary>
	static public int MakeKey(int iScence, int iSpotID)
	{
		return iScence * KEY_CODE + iSpotID;
	}
	
	/// <summary>
	/// Inverse of MakeKey: 300042 splits into scene 300042 / 100000 = 3 and spot 300042 % 100000 =
	/// 42.
	/// </summary>
	static public void DecodeKey(int iKey, ref int iScenceID, ref int iSpotID)
	{
		iScenceID = iKey / KEY_CODE;
		iSpotID = iKey % KEY_CODE;
	}
	
	public int GetID()
	{
		return m_iScenceID;
	}
    public int GetReiongID()
    {
        return m_iRegionID;
    }
	public XMap<int, System.Object> GetSpotsData()
	{
		return m_spotsData;
	}
	public ResourceSpotData GetFirstSpot()
	{
		foreach(ResourceSpotData spot in m_spotsData.Values)
		{
			return spot;
		}
		return null;
	}
    public int GetIndex()
    {
        return m_iIndex;
    }
	// 获取区域
	public ResourceRegionData GetRegionData()
	{
		return m_regionData;
	}
	/// <summary>
	/// Resets the occupation data of every spot in this scene; ResourceRegionData.ClearScence calls
	/// it.
	/// </summary>
	public void ClearData()
	{
		foreach(ResourceSpotData spot in m_spotsData.Values)
		{
			spot.GiveUp();
		}
	}
}

public class ResourceSpotData
{
	/// <summary>
	/// SetActivityClose treats a time at or below this value as closed rather than waiting.
	/// </summary>
	public const int             ACTIVITY_CLOSE_TIME = -1;
	
	private const int            MAX_NUM = 25;
	/// <summary>
	/// Icon lookup takes the quality ID modulo this value; TestData also uses it as a time
	/// multiplier.
	/// </summary>
	private const int ICON_NAME_PARAM = 10;
	
	private CMD_G_ResSpotInfo     m_resSpotInfo;
	// 已占领状态下， 协议和玩家地图进入<RESPOT_HARVEST>的状态不同。
	private CMD_G_ResSpotOccupyApplySuc m_resSpotOccupyInfo;
	
	private G_ResourceQuality m_scrQuality;
	private ResActive m_activitySpot;
	
	/// <summary>
	/// Each saved time is the realtimeSinceStartup at which the matching left time was set; the
	/// getters subtract the elapsed seconds from it.
	/// </summary>
	private float                m_fProductSaveTime;
	private float                m_fProtectSaveTime;
	private float                m_fOccupySaveTime;
	
	private int                  m_iRegionID;
    private ResFightTeamInfo     m_OldTeamInfo;
	
	private ResourceScenceData   m_scenceData;
	private ResourceRegionData   m_regionData;
	
    /// <summary>
    /// Icons keyed by quality ID modulo ten; GetIconName falls back to a default name for
    /// remainders not listed.
    /// </summary>
    private XMap<int, string> m_spotQualityIcon = new XMap<int, string>() { { 1, "win_ziyuan0" }, { 2, "win_ziyuan1" }, { 3, "win_ziyuan2" }, { 4, "win_ziyuan3" }, { 5, "win_ziyuan4" } };
    /// <summary>
    /// False while activity data from SetActivity applies to this spot; several getters then
    /// substitute activity values.
    /// </summary>
    private bool m_bNomal = true;
    private ENUM_RES_SPOT_OCCUPY_CHANGE m_eChangeReasion = ENUM_RES_SPOT_OCCUPY_CHANGE.SPOT_OCCUPY_CHANGE_LOSE_TIMEOUT;

	/// <summary>
	/// Builds the spot from the scene and spot IDs, loads its table row to set the quality, and
	/// registers it in the static map. A failed table lookup is only logged, so the spot is still
	/// created; a duplicate key is logged and the first spot stays registered.
	/// </summary>
	public ResourceSpotData(ResourceRegionData regionData,ResourceScenceData  scenceData, int iSpotID)
	{
		m_iRegionID = regionData.GetRegionID();
        m_regionData = regionData;
		m_scenceData = scenceData;
		// 设置初始信息
		m_resSpotInfo = new CMD_G_ResSpotInfo(scenceData.GetID(), iSpotID);
		G_ResourceSpot scrSpot = new G_ResourceSpot();
		if (ScriptInfo.G_GetResourceSpot(m_resSpotInfo.iScenceID, iSpotID, ref scrSpot) == 0)
		{
            Debug.LogError("error: iSpot = " + iSpotID + "  iScenceID =" + m_resSpotInfo.iScenceID );
		}
		
		this.SetQuality(scrSpot.iQuality);
		// 加入列表
		int iKey = ResourceScenceData.MakeKey(m_resSpotInfo.iScenceID, iSpotID);
		if ( ! m_spotsData.ContainsKey(iKey))
		{
			m_spotsData.Add(iKey, this);
		}
		else
		{
            Debug.LogError("error: iScenceID =" + m_resSpotInfo.iScenceID + "   iSpotID =" + iSpotID );
		}
	}
	
	/// <summary>
	/// Registry of every spot across all scenes and regions, keyed by MakeKey; server updates reach
	/// spots only through it.
	/// </summary>
	static private XMap<int, System.Object> m_spotsData = new XMap<int, System.Object>();
	

    /// <summary>
    /// Activity countdown: the server's seconds and the local time they arrived, combined in
    /// GetActivityTime.
    /// </summary>
    private static int m_iStartTime = 0;
	private static int m_iSavedStartTime = 0;
    private static ENUM_SpotActivityStatus m_eStatus = ENUM_SpotActivityStatus.eClose;

    /// <summary>
    /// Scene IDs that region construction is allowed to build; each key maps to itself.
    /// </summary>
    private static XMap<int, int> m_openDic = new XMap<int, int>();
	/// <summary>
	/// Builds one sample record owned by the local player for scene 1, spot 1, and passes it
	/// through UpdateSpots; that spot must already be registered or only an error is logged.
	/// </summary>
	public static void TestData()
	{
		CMD_G_ResSpotInfo[] spotInfo = new CMD_G_ResSpotInfo[1];
		for(int i =0; i < spotInfo.Length; ++i)
		{
			spotInfo[i].cVictorySign = "签名：" + i;
			spotInfo[i].dwUserID = PlayerInfo.m_dwGameID;
			spotInfo[i].dependPlayers = new ResFightTeamMemInfo[3];
			for (int j = 0; j < spotInfo[i].dependPlayers.Length; ++j)
			{
				spotInfo[i].dependPlayers[j].cNickName = string.Empty;
			}
			spotInfo[i].iLeftOccupyTime = (i + 1) * ICON_NAME_PARAM;
			spotInfo[i].iLeftProductTime = (i + 1) * 100;
			spotInfo[i].iLeftProtectTime = (i + 1) * 1000;
			spotInfo[i].iScenceID = 1;
			spotInfo[i].iSpotID = 1;
			spotInfo[i].iStatuts = ENUM_RES_SPOT_STATUS.SPOT_PRODUCTING;
			spotInfo[i].iResType = 1;
			spotInfo[i].iOutput = 20000;
			spotInfo[i].teamInfo = new ResFightTeamInfo();
			spotInfo[i].teamInfo.cName = string.Empty;
		}
		UpdateSpots(spotInfo);
	}
	
	/// <summary>
	/// Empties the registry and the open set; ResourceRegionData.ClearAllSpots calls this.
	/// </summary>
	static public void Clear()
	{
		m_spotsData.Clear();
        m_openDic.Clear();
	}
	
	static public ResourceSpotData GetSpotData(int iScenceID, int iSpotID)
	{
		int iKey = ResourceScenceData.MakeKey(iScenceID, iSpotID);
		ResourceSpotData spot = null;
		System.Object obj;
		if ( !m_spotsData.TryGetValue(iKey, out obj))
		{
            Debug.LogError("error:iScenceID = " + iScenceID + "   iSpotID =" + iSpotID );
		}
		spot = (ResourceSpotData)obj;
		return spot;
	}
	
	/// <summary>
	/// Applies each server record to its registered spot; unknown spots are logged and skipped.
	/// Returns the scene of the last record that matched, or null when none matched or the array is
	/// empty.
	/// </summary>
	static public ResourceScenceData UpdateSpots(CMD_G_ResSpotInfo[] spotsInfo)
	{
		int iKey = 0;
		ResourceSpotData spot = null;
		System.Object obj = null;
		foreach(CMD_G_ResSpotInfo info in spotsInfo)
		{
			iKey = ResourceScenceData.MakeKey(info.iScenceID, info.iSpotID);
			if( m_spotsData.TryGetValue(iKey, out obj) )
			{
				spot = (ResourceSpotData)obj;
				spot.SetSpotInfo(info);
			}
			else
			{
                Debug.LogError("error:iScenceID = " + info.iScenceID + "   iSpotID =" + info.iSpotID);
			}
		}
		if (spot == null)
		{
			return null;
		}
		return spot.GetScenceData();
	}
	

	
	public uint GetTeamID()
	{
		return m_resSpotInfo.teamInfo.dwTeamID;
	}
	public string GetTeamName()
	{
		return Converter.RealTrim(m_resSpotInfo.teamInfo.cName);
	}

	private void SetProductLeftTime(int iLeftTime)
	{
		m_resSpotInfo.iLeftProductTime = iLeftTime;
		m_fProductSaveTime = Time.realtimeSinceStartup;
	}
	/// <summary>
	/// Remaining seconds counted down locally: set 60 at realtime 100.0 and read at 112.7 gives 60
	/// - 12 = 48. The value is not clamped, so it goes negative after expiry.
	/// </summary>
	public int GetProductLeftTime()
	{
		return m_resSpotInfo.iLeftProductTime - (int)(Time.realtimeSinceStartup - m_fProductSaveTime);
	}
	private void SetProtectLeftTime(int iLeftTime)
	{
		m_resSpotInfo.iLeftProtectTime = iLeftTime;
		m_fProtectSaveTime = Time.realtimeSinceStartup;
	}
	public int GetProtectLeftTime()
	{
		return m_resSpotInfo.iLeftProtectTime - (int)(Time.realtimeSinceStartup - m_fProtectSaveTime);
	}
	private void SetOccupyLeftTime(int iLeftTime)
	{
		m_resSpotInfo.iLeftOccupyTime = iLeftTime;
		m_fOccupySaveTime = Time.realtimeSinceStartup;
	}
	public int GetOccupyLeftTime()
	{
		return m_resSpotInfo.iLeftOccupyTime - (int)(Time.realtimeSinceStartup - m_fOccupySaveTime);
	}

	/// <summary>
	/// User IDs of the depend slots in order; empty slots give 0, which GetDependPlayerNum does not
	/// count.
	/// </summary>
	public uint[] GetDependPlayer()
	{
		uint[] dependPlayers = new uint[m_resSpotInfo.dependPlayers.Length];
		for(int i = 0; i < dependPlayers.Length; ++ i)
		{
			dependPlayers[i] = m_resSpotInfo.dependPlayers[i].dwUserID;
		}
		return dependPlayers;
	}
	public int GetDependPlayerNum()
	{
		int iNum = 0;
		for(int i = 0; i < m_resSpotInfo.dependPlayers.Length; ++ i)
		{
			if (m_resSpotInfo.dependPlayers[i].dwUserID != 0)
			{
				iNum ++;
			}
		}
		return iNum;
	}
	public ResFightTeamMemInfo[] GetDependMem()
	{
		return m_resSpotInfo.dependPlayers;
	}

	/// <summary>
	/// Reloads the quality row only when the ID differs from the one held; a failed lookup is only
	/// logged.
	/// </summary>
	private void SetQuality(int iQualityID)
	{
		if( m_scrQuality.iQuality != iQualityID)
		{
			if( ScriptInfo.G_GetResourceQuality(iQualityID, ref m_scrQuality) == 0)
			{
                Debug.LogError("error quality id = " + iQualityID);
			}
		}
	}
	/// <summary>
	/// For activity spots the base number, resource type and interval are replaced by the
	/// activity's product values.
	/// </summary>
	public G_ResourceQuality GetQuality()
	{
		G_ResourceQuality data = m_scrQuality;
        if (!m_bNomal)
        {
            data.iBaseNum = m_activitySpot.iProductNum;
            data.iResType = m_activitySpot.iProductType;
            data.iInterval = m_activitySpot.iProductTime;
        }
        
		return data;
	}
	/// <summary>
	/// For activity spots the resource ID and type come from the activity data.
	/// </summary>
	public CMD_G_ResSpotInfo GetSpotInfo()
	{
		CMD_G_ResSpotInfo spotInfo = m_resSpotInfo;

        if (!m_bNomal)
        {
            spotInfo.iResID = m_activitySpot.iResID;
            spotInfo.iResType = m_activitySpot.iProductType;

        }
		return spotInfo;
	}
	
	/**
	 *    刷新数据
	 */
	 // spot info
	private void SetSpotInfo(CMD_G_ResSpotInfo spotInfo)
	{
		
		// 计数
		this.SetProductLeftTime(spotInfo.iLeftProductTime);
		this.SetProtectLeftTime(spotInfo.iLeftProtectTime);
		this.SetOccupyLeftTime(spotInfo.iLeftOccupyTime);
	
		// The setters above record the receive times; replacing the whole record afterwards keeps
		// those times valid, since it carries the same left values.
		m_resSpotInfo = spotInfo;
	}
	 // 占领信息
	public void SetSpotInfo(CMD_G_ResSpotOccupyChange spotInfo)
	{
        // The previous team and the reason are kept for GetOldTeamID and GetChangeReason first. A
        // timeout clears the spot; a loss to a player installs the new team with three empty
        // depend slots, idle status, zero output and full occupy and protect timers. Any other
        // reason changes nothing more.
        m_OldTeamInfo = m_resSpotInfo.teamInfo;
        m_eChangeReasion = spotInfo.iChangeReaSon;
        if (m_eChangeReasion == ENUM_RES_SPOT_OCCUPY_CHANGE.SPOT_OCCUPY_CHANGE_LOSE_TIMEOUT)
        {
            GiveUp();
        }
		// 权力移交
		else if(m_eChangeReasion == ENUM_RES_SPOT_OCCUPY_CHANGE.SPOT_OCCUPY_CHANGE_LOSE_PLAYER)
		{
			m_resSpotInfo.teamInfo = spotInfo.teamInfo;
			
			m_resSpotInfo.dependPlayers = new ResFightTeamMemInfo[3];
			for(int i = 0; i < 3; ++ i)
			{
				m_resSpotInfo.dependPlayers[i].cNickName = string.Empty;
			}
			m_resSpotInfo.iStatuts = ENUM_RES_SPOT_STATUS.SPOT_IDLE;
            // Activity spots take the quality's activity resource type instead of the normal one.
            if (IsNomal())
            {
                m_resSpotInfo.iResType = m_scrQuality.iResType;
            }
            else
            {
                m_resSpotInfo.iResType = m_scrQuality.iActiveResType;
            }
			m_resSpotInfo.iOutput = 0;
			SetProductLeftTime(0);
            SetOccupyLeftTime(ResourceRegionData.GetTotalOccupyTime());
            SetProtectLeftTime(GetTotalProtectTime());

            return;
		}
	}
	
	/// <summary>
	/// Normal spots use the region's protect time, activity spots the activity's own value.
	/// </summary>
	public int GetTotalProtectTime()
	{
        if (m_bNomal)
        {
            return m_regionData.GetTotalProtectTime();
        }
        return m_activitySpot.iProtectTime;
	}
	 // 产量更新
	public void SetSpotInfo(CMD_G_ResSpotProduct spotInfo)
	{
		// Status, type, output and resource ID come from the server, and the product timer
		// restarts from the message's left time.
		m_resSpotInfo.iStatuts = spotInfo.iStatuts;
		m_resSpotInfo.iResType = spotInfo.iResType;
		m_resSpotInfo.iOutput = spotInfo.iOutput;
		m_resSpotInfo.iResID = spotInfo.iResID;
		this.SetProductLeftTime(spotInfo.iLeftProductTime);
	}
	 // 防护期超时
	public void SetSpotProtectTimeout()
	{
		this.SetProtectLeftTime(0);
	}

	
	public void SetSpotInfo(CMD_G_ResSpotDepend spotInfo)
	{
		// Walks the existing depend slots and fills each from the message's player IDs and the
		// clan member data; the message array must be at least as long as the slots, and
		// ClanData.MyData must be set.
		m_resSpotInfo.cVictorySign = spotInfo.cVictorySign;
		int iIndex = 0;
		for( ; iIndex < m_resSpotInfo.dependPlayers.Length; ++ iIndex)
		{
            CMD_G_FightTeamMember memberData = ClanData.MyData.GetData<CMD_G_FightTeamMember>(
                6,
                (long)spotInfo.dwDependPlayers[iIndex]);

			m_resSpotInfo.dependPlayers[iIndex].dwUserID = spotInfo.dwDependPlayers[iIndex];
            m_resSpotInfo.dependPlayers[iIndex].cNickName = memberData.cNickName;
            m_resSpotInfo.dependPlayers[iIndex].iFightingPower = memberData.iFightingPower;
            m_resSpotInfo.dependPlayers[iIndex].iOccupation = memberData.iOccupation;
		}


	}
	 // 驻队人员、标志相应
	public void SetSpotInfo(CMD_G_ResSpotDependPost spotInfo)
	{
		// Team, depend players and sign are replaced as a whole from the message.
		m_resSpotInfo.teamInfo = spotInfo.teamInfo;
		m_resSpotInfo.dependPlayers = spotInfo.dependPlayersInfo;
		m_resSpotInfo.cVictorySign = spotInfo.cVictorySign;
	}
	 // 成功收获 相应
	public void SetSpotInfo(CMD_G_ResSpotHarvestSuc spotInfo)
	{
		// After a harvest the accumulated output drops to zero.
		m_resSpotInfo.iStatuts = spotInfo.iStatuts;
		m_resSpotInfo.iOutput = 0;
	}
	 // 失去占领
	public void SetSpotInfo(CMD_G_ResSpotOccupyLost spotInfo)
	{
	}
	 // 放弃占领
	public void GiveUp()
	{
		// Keeps the old team for GetOldTeamID, then returns the spot to an unoccupied idle state
		// with three empty depend slots and all timers at zero.
		m_OldTeamInfo = m_resSpotInfo.teamInfo;
		m_resSpotInfo.cVictorySign = string.Empty;
		m_resSpotInfo.dependPlayers = new ResFightTeamMemInfo[3];
        m_resSpotInfo.teamInfo = new ResFightTeamInfo();
		m_resSpotInfo.iStatuts = ENUM_RES_SPOT_STATUS.SPOT_IDLE;
		m_resSpotInfo.iOutput = 0;
		// 清理计时
		SetOccupyLeftTime(0);
		SetProtectLeftTime(0);
		SetProductLeftTime(0);
	}
	 // 获取派出信息
	 public CMD_G_ResSpotOccupyApplySuc GetSpotOccupyInfo()
	 {
		return m_resSpotOccupyInfo;
	 }
	 // 派出成功
	 public void SetSpotInfo(CMD_G_ResSpotOccupyApplySuc applySuc)
	 {
		m_resSpotOccupyInfo = applySuc;
	 }
	 // 撤出成功
	 public void SetSpotOccupyInfo()
	 {
		// Withdrawal replaces the dispatch info with an empty record.
		m_resSpotOccupyInfo = new CMD_G_ResSpotOccupyApplySuc();
	 }
	 
	 // 资源点名字
	 public string GetSpotName()
	 {
		// The quality name bytes are decoded as UTF-8 and trimmed.
		return Converter.RealTrim(System.Text.Encoding.UTF8.GetString(this.m_scrQuality.cName));
	 }
	 // 产量（全部）
	 public int GetProductCount()
	 {
        // Normal spots compute the per-cycle amount from the quality row and the player's grade,
        // then add the clan bonus: 200 with a 0.1 bonus gives 200 + 20 = 220. Activity spots use
        // the fixed activity amount.
        if (m_bNomal)
        {
            CMD_G_MasterData masterData = PlayerData.MyData.GetData<CMD_G_MasterData>(1);
            int iProduct = ScriptMethod.G_GetSpotProduct(m_scrQuality.iBaseNum, masterData.iGrade, m_scrQuality.fLevelRatio, m_scrQuality.fTimeRatio, m_scrQuality.iInterval);
            return iProduct + (int)(iProduct * GetProductAddtion());
        }
        else
        {
            int iProduct = m_activitySpot.iProductNum;
            return iProduct;
        }
    
        
	 }
	 // 产量（当前）
	 // 由于时间是从服务器得到的，只是用等级是无法计算产量的。
	 public int GetResCountCur()
	 {
		 return m_resSpotInfo.iOutput;
	 }
	// 物产类型
    public bool IsNomal()
    {
        return m_bNomal;
    }
	public G_NomalValue GetProductValue()
	{
		// Starts as a resource with the server's ID and current output; activity spots take the
		// activity's resource ID and become an item when the activity product type is the item
		// type, and normal spots become an item when their resource type is.
		G_NomalValue goodValue = new G_NomalValue();
		goodValue.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES;
		goodValue.iID = m_resSpotInfo.iResID;
		goodValue.iCount = m_resSpotInfo.iOutput;
        if (!m_bNomal)
        {
            if (m_activitySpot.iProductType == (int)(ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM))
            {
                goodValue.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM;
                goodValue.iID = m_activitySpot.iResID;
            }
            else
            {
                goodValue.iID = m_activitySpot.iResID;
            }
        }
        else if (m_resSpotInfo.iResType == (int)(ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM))
        {
            goodValue.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM;
        }
		return goodValue;
	}
    public G_NomalValue GetFocusOccupyCost()
    {
        // Focus occupy cost as a resource, with type and amount taken from the activity data.
        G_NomalValue goodValue = new G_NomalValue();
        goodValue.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES;
        goodValue.iID = m_activitySpot.iFocusOccupyACTVType;
        goodValue.iCount = m_activitySpot.iFocusOccupyACTVNum;
        return goodValue;
    }
	// 总产量
	public int GetResCountTotal()
	{
		// Per-cycle amount times the region's limit count, e.g. 220 * 5 = 1100.
		return this.GetProductCount() * m_regionData.GetLimitCount();
	}
    public int GetItemCountTotal()
    {
        return m_activitySpot.iProductNum * m_regionData.GetLimitCount();
    }
	// 食物消耗
	public int GetFoodCost()
	{
        // Activity spots cost no food.
        if (m_bNomal)
        {
            return m_regionData.GetFoodCost();
        }
        return 0;
	}
	// 是否是我的
	public bool IsMine()
	{
		// Requires an occupied spot and loaded clan data whose clan ID equals the owning team ID.
		if (m_resSpotInfo.teamInfo.dwTeamID != 0 && 
			ClanData.MyData != null && 
			m_resSpotInfo.teamInfo.dwTeamID !=0 &&
            m_resSpotInfo.teamInfo.dwTeamID == ClanData.MyData.ClanID)
		{
			return true;
		}
		return false;
	}
	
	// 是否是胜利旗帜
	public string GetVectorySign()
	{
		return m_resSpotInfo.cVictorySign;
	}
	 // 怪物
	 public bool IsMonster()
	 {
		// A spot with no owning team counts as held by monsters.
		return m_resSpotInfo.teamInfo.dwTeamID == 0 ? true : false;
	 }
	
	// 状态
	public ENUM_RES_SPOT_STATUS GetStatus()
	{
		return m_resSpotInfo.iStatuts;
	}
	public int GetKey()
	{
        
		return ResourceScenceData.MakeKey(m_resSpotInfo.iScenceID, m_resSpotInfo.iSpotID);
	}
    public ResourceScenceData GetScenceData()
    {
        return m_scenceData;
    }
	
	/// <summary>
	/// Empty list without clan data or with clan ID 0; otherwise every registered spot owned by the
	/// player's clan, across all regions.
	/// </summary>
	static public List<ResourceSpotData> GetMySpot()
	{
		List<ResourceSpotData> arrayData = new List<ResourceSpotData>();
		
		if (ClanData.MyData == null)
		{
			return arrayData;
		}
		int iClanID = (int)ClanData.MyData.ClanID;
		// 资源点
		foreach(ResourceSpotData spot in m_spotsData.Values)
		{
			if (iClanID != 0 && iClanID == spot.m_resSpotInfo.teamInfo.dwTeamID)
			{
				arrayData.Add(spot);
			}
		}

		return arrayData;
	}
	
	public int GetID()
	{
		return m_resSpotInfo.iSpotID;
	}
	public int GetRegionID()
	{
		return m_iRegionID;
	}
	
	
	/// <summary>
	/// True only when the player's clan owns this spot and the player is that clan's boss; IsLeader
	/// below runs the boss check alone.
	/// </summary>
	public bool CanSet()
	{
		if (ClanData.MyData != null && m_resSpotInfo.teamInfo.dwTeamID == ClanData.MyData.ClanID)
		{
            if (PlayerInfo.m_dwGameID == ((CMD_G_FightTeamBase)ClanData.MyData[2]).dwBossUID)
            {
                return true;
            }
		}
		
		return false;
	}
	public bool IsLeader()
	{
        if (ClanData.MyData != null)
        {
            if (PlayerInfo.m_dwGameID == ((CMD_G_FightTeamBase)ClanData.MyData[2]).dwBossUID)
            {
                return true;
            }
        }
		
		return false;
	}
	

	/// <summary>
	/// False without a clan; otherwise fills leader with the member record of the clan boss and
	/// returns true.
	/// </summary>
	static public bool GetLeaderData(ref CMD_G_FightTeamMember leader)
	{
		if (ClanData.MyData == null || ClanData.MyData.ClanID == 0)
		{
			return false;
		}
		leader = (CMD_G_FightTeamMember)ClanData.MyData.GetData<CMD_G_FightTeamMember>(6, (long)((CMD_G_FightTeamBase)ClanData.MyData.GetData<CMD_G_FightTeamBase>(2)).dwBossUID);
		return true;
	}
	// 加成
	public float GetProductAddtion()
	{
        // Bonus fraction for own spots: the boss and elite members each read a different script
        // value range; other players and spots not owned return the untouched range's fMinVal.
        G_ValueRange valueRange = new G_ValueRange();
		if (IsMine())
		{
            CMD_G_FightTeamBase clanBase =(CMD_G_FightTeamBase)ClanData.MyData.GetData<CMD_G_FightTeamBase>(2);
            if (PlayerInfo.m_dwGameID == clanBase.dwBossUID)
            {
                ScriptInfo.GetValueRange(3006, ref valueRange);
            }
			else
			{
				bool bIsElite = false;
				foreach(uint iEliteId in clanBase.dwElite)
				{
					if (PlayerInfo.m_dwGameID == iEliteId)
					{
						bIsElite = true;
						break;
					}
				}
                if (bIsElite)
                {
                    ScriptInfo.GetValueRange(3005, ref valueRange);
                }
			}
		}
        return valueRange.fMinVal;
	}
	
	public string GetIconName()
	{
		string ret = null;
		// Uses the quality ID modulo ten: 13 maps to key 3, while 10 gives 0, which is not listed,
		// so the fallback name is used.
		if (!m_spotQualityIcon.TryGetValue(m_scrQuality.iQuality % ICON_NAME_PARAM, out ret))
		{
			ret = "win_ziyuan1";
		}
		return ret;
	}
    public uint GetOldTeamID()
    {
        return m_OldTeamInfo.dwTeamID;
    }
    public ENUM_RES_SPOT_OCCUPY_CHANGE GetChangeReason()
    {
        return this.m_eChangeReasion;
    }
    /// <summary>
    /// False for an unoccupied spot; otherwise true only when every depend slot has user ID 0.
    /// </summary>
    public bool NoDepend()
    {
        if (this.m_resSpotInfo.teamInfo.dwTeamID == 0)
        {
            return false;
        }
        bool bRet = true;
        foreach (ResFightTeamMemInfo mem in m_resSpotInfo.dependPlayers)
        {
            if (mem.dwUserID != 0)
            {
                bRet = false;
                break;
            }
        }
        return bRet;
    }



    // 活动地图数据
    private void SetActivity(ResActive data)
    {
        // The product timer restarts only while the activity is not yet marked open;
        // SetActivityOpen sets that mark after applying all spots, so repeated open messages keep
        // running timers.
        if (m_eStatus != ENUM_SpotActivityStatus.eOpen)
        {
            SetProductLeftTime(data.iProductTime);
        }
        m_bNomal = false;
        m_activitySpot = data;
    }
    private void SetActivityFalse()
    {
        m_bNomal = true;
        // Back to normal mode with the activity data dropped.
        m_activitySpot = new ResActive();
    }
    public int GetEffectType()
    {
        return m_activitySpot.iResEffect;
    }
    public G_ResourceArea GetAreaData()
    {
        // Activity spots override the focus occupy food cost with the activity amount.
        G_ResourceArea areaData = this.m_regionData.GetAreaData();
        if (!m_bNomal)
        {
            areaData.iFocusOccupyACTVFood = m_activitySpot.iFocusOccupyACTVNum;
        }
        return areaData;
    }
    /// <summary>
    /// Records the activity countdown; on the first open call it resets every spot to normal with
    /// zero protect time, then applies activity data per spot and logs unknown spots.
    /// </summary>
    static public void SetActivityOpen(int iTime, ResActive[] data)
    {
        m_iSavedStartTime = (int)Time.realtimeSinceStartup;
        m_iStartTime = iTime;
        if (m_eStatus != ENUM_SpotActivityStatus.eOpen)
        {
            SetSpotFalse(true);
        }
        foreach (ResActive actData in data)
        {
            ResourceSpotData spotData = GetSpotData(actData.iSceneID, actData.iSpot);
            if (spotData != null)
            {
                spotData.SetActivity(actData);
            }
            else
            {
                Debug.LogError("error scenceid = " + actData.iSceneID + ": spotid = " + actData.iSpot);
            }
        }
        m_eStatus = ENUM_SpotActivityStatus.eOpen;
    }

    /// <summary>
    /// Both branches reset every spot to normal mode; a time at or below -1 marks the activity
    /// closed, any later time marks it waiting.
    /// </summary>
    static public void SetActivityClose(int iTime)
    {
        m_iStartTime = iTime;
        m_iSavedStartTime = (int)Time.realtimeSinceStartup;
        if (iTime <= ResourceSpotData.ACTIVITY_CLOSE_TIME)
        {
            SetSpotFalse(false);
            m_eStatus = ENUM_SpotActivityStatus.eClose;
        }
        else
        {
            SetSpotFalse(false);
            m_eStatus = ENUM_SpotActivityStatus.eWaiting;
        }
    }
    static private void SetSpotFalse(bool bOpen)
    {
        foreach (ResourceSpotData spot in m_spotsData.Values)
        {
            spot.SetActivityFalse();
            if (bOpen)
            {
                spot.SetProtectLeftTime(0);
            }
        }
    }
    static public ENUM_SpotActivityStatus GetActivityStatus()
    {
        return m_eStatus;
    }
    /// <summary>
    /// Countdown from the last open or close message: 300 seconds received at realtime 50 and read
    /// at 80 gives 300 - 30 = 270.
    /// </summary>
    static public int GetActivityTime()
    {
        return m_iStartTime - ((int)Time.realtimeSinceStartup - m_iSavedStartTime);
    }

    /// <summary>
    /// Adds scene IDs to the open set checked during region construction; only Clear empties it.
    /// </summary>
    static public void SetOpenDic(int[] iSecences)
    {
        foreach (int iSecence in iSecences)
        {
            m_openDic.Add(iSecence, iSecence);
        }
    }
    static public XMap<int, int> GetOpenDic()
    {
        return m_openDic;
    }
}
