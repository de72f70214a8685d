/*
 * Holds one pet's client-side state and derives display values and rule checks from it. A pet is
 * filled in once by one of the two Born overloads: either from a hatch-success message with
 * default grade and XP, or from a full pet-info message. Later calls to either overload change
 * nothing while the born flag is set. Config rows for the pet and its rarity are cached in two
 * fields and reloaded on demand, and most stats, costs and feed or wash checks combine these rows
 * with the stored grade, aptitude and fullness. Timers are kept as absolute deadlines on Unity's
 * real-time clock and read back as remaining seconds.
 */
using UnityEngine;



public class PetBaseInfo
{
    //默认宠物等级
    const int DEFUALT_GRADE = 1;

    //默认宠物经验
    const int DEFUALT_XP = 0;

    //宠物索引
    int m_iIndex;

    //宠物id
    int m_iPetID;

    //宠物经验
    int m_iXp;

    //宠物等级
    int m_iGrade;

    //战斗状态0:未派出 1:场上
    int m_iFightState;

    //基础状态
    int m_iBaseState;
    
    //状态剩余时间
    int m_iLastTime;
    
    //是否出生
    bool m_bIsBorn;
    
    //宠物名字
    string m_strName;
    
    //宠物训练时长
    int m_iNeedTime;
    
    //宠物资质
    int m_iAptitude;
    
    //饱食度
    int m_iFullDegrees;

    //饱食度回复时间
    int m_iFullUpdateTime;

    /// <summary>
    /// Real-time second at which fullness was last set through SetPetFullDegressUpdate; zero until
    /// then.
    /// </summary>
    int m_iLastUpdateTime;

    /// <summary>
    /// Cached pet config row for m_iPetID; Born fills it, and InfoPetBase reloads it when its ID is
    /// zero or no longer matches the pet.
    /// </summary>
    G_PetBase m_scripteInfo = new G_PetBase();

    /// <summary>
    /// Cached rarity row; petRare and iFightNum load it on demand while its rarity ID is zero.
    /// </summary>
    G_PetRare m_scripteRare = new G_PetRare();

    public PetBaseInfo()
    {
    }

    public void SetGradeXp(int iGrade, int iXp)
    {
        m_iGrade = iGrade;
        m_iXp = iXp;
    }
	
	//出生
	public void Born(ref CMD_G_PetBornSuc petBornSuc, int iLastTime)
	{
        // The born flag makes this a one-time initializer, so a pet already filled by either
        // overload keeps its data.
        if (!m_bIsBorn) 
        {
            m_bIsBorn = true;
            m_iIndex = petBornSuc.iIndex;
            m_iPetID = petBornSuc.iPetID;
            m_iGrade = DEFUALT_GRADE;
            m_iXp = DEFUALT_XP;
            m_iFightState = (int)PET_EVENT_TYPE.PET_FIGHT_OFF;

            // The hatch-success path always starts the pet in the incubation state with the given
            // remaining time.
            SetBaseState((int)PET_EVENT_TYPE.PET_STATUS_INCUBATION, iLastTime);

            ScriptInfo.GetPetBase(m_iPetID, ref m_scripteInfo);
            // The name comes from the config name bytes, decoded as UTF-8 and then trimmed by
            // Converter.RealTrim.
            m_strName = System.Text.Encoding.UTF8.GetString(m_scripteInfo.szName);
            Converter.RealTrim(ref m_strName);

            m_iAptitude = 0;
            m_iFullDegrees = 0;
        }
	}

    //出生
    public void Born(CMD_G_PetInfo petInfo)
    {
        if (!m_bIsBorn) 
        {
            m_bIsBorn = true;
            m_iIndex = petInfo.iIndex;
            m_iPetID = petInfo.iPetID;
            m_iGrade = petInfo.iGrade;
            m_iXp = petInfo.iXp;
            m_strName = petInfo.cName;
            Converter.RealTrim(ref m_strName);
            m_iFightState = petInfo.iFight;
            SetBaseState(petInfo.iStatus, petInfo.iLastTime);
            
            ScriptInfo.GetPetBase(m_iPetID, ref m_scripteInfo);

            Debug.Log(m_scripteInfo.iBaseSprite);

            m_iNeedTime = petInfo.iNeedTime;
            m_iAptitude = petInfo.iQuantify;
            m_iFullDegrees = petInfo.iHunger;
            
        }
        else 
        {
            // Repeat calls only log the need time and last fullness update; no field changes.
            Debug.Log(m_iNeedTime + ":" + m_iLastUpdateTime);
        }
    }

    //设置名字
    public void SetName(string strName)
    {
        m_strName = strName;
    }

    //设置状态
    public void SetBaseState(int iState, int iLastTime)
    {
        m_iBaseState = iState;
        // Stores an absolute deadline: a remaining time of 300 set at real-time second 100 is kept
        // as 400.
        m_iLastTime = iLastTime + (int)Time.realtimeSinceStartup;
    }

    //设置战斗状态
    public void SetFightState(int iFightState)
    {
        m_iFightState = iFightState;
    }
    
    //战斗状态
    public int iFightState
    {
        get { return m_iFightState; }
        set { m_iFightState = value; }
    }

    //最近时效
    public int iLastTime
    {
        // Converts the deadline back to remaining seconds: with 400 stored, a read at second 250
        // gives 150, and after the deadline the value turns negative.
        get { return m_iLastTime - (int)Time.realtimeSinceStartup; }
    }

    //	总和战力

    //获取当前属性
    public int iTotalPower
    {
        get
        {
            // Each total stat passes the configured maximum, current aptitude, configured base and
            // grade to the shared formula; the four properties differ only in which config fields
            // they pass.
            return ScriptMethod.G_GetPetPropProperty(m_scripteInfo.iPowerMax, m_iAptitude, m_scripteInfo.iBasePower, m_iGrade);
        }
    }
    public int iTotalAgile
    {
        get
        {
            return ScriptMethod.G_GetPetPropProperty(m_scripteInfo.iAgileMax, m_iAptitude, m_scripteInfo.iBaseAgile, m_iGrade);
        }
    }
    public int iTotalIntelligence
    {
        get
        {
            return ScriptMethod.G_GetPetPropProperty(m_scripteInfo.iIntelligenceMax, m_iAptitude, m_scripteInfo.iBaseIntelligence, m_iGrade);
        }
    }
    public int iTotalSpirit
    {
        get
        {
            return ScriptMethod.G_GetPetPropProperty(m_scripteInfo.iSpriteMax, m_iAptitude, m_scripteInfo.iBaseSprite, m_iGrade);
        }
    }
    public int iBaseState { get { return m_iBaseState; } }
    public int iPetID { get { return m_iPetID; } }
    public int iIndex { get { return m_iIndex; } }
    public int iXP { get { return m_iXp;} }
    public int iUpgradeXP
    {
        get
        {
            G_PetUpgrade upgradeXp = new G_PetUpgrade();
            // Looks up the upgrade row for the next grade, so a grade-4 pet reports the XP listed
            // for grade 5.
            ScriptInfo.GetPetUpgrade(m_iGrade + 1, ref upgradeXp);
            return upgradeXp.iXP;
        }
    } //升级需要的经验值
    public string strName { get { return m_strName; } }//名字


    //品质相关
    public int iQuelityID { get { return m_scripteInfo.iRareID; } }//品质ID
    public G_PetRare petRare
    {
        get
        {
            // Reloads when nothing is cached or the cached rarity differs from the pet's; reading
            // InfoPetBase first refreshes the base row, so the rarity follows a changed pet ID.
            if (m_scripteRare.iRareID == 0 || m_scripteRare.iRareID != InfoPetBase.iRareID)
            {
                ScriptInfo.GetPetRare(m_scripteInfo.iRareID, ref m_scripteRare);
            }

            return m_scripteRare;
        }
    }

    //pet base info
    public G_PetBase InfoPetBase
    {
        get
        {
            // A zero ID means no row was loaded; a mismatch means m_iPetID changed since the row
            // was cached.
            if (m_scripteInfo.iID == 0 || m_scripteInfo.iID != m_iPetID)
            {
                ScriptInfo.GetPetBase(m_iPetID, ref m_scripteInfo);
            }
            return m_scripteInfo;
        }
    }

    //宠物等级信息
    public int iGrade { get { return m_iGrade; } }
    /// <summary>
    /// These return the configured maxima, not the totals from the grade formula.
    /// </summary>
    public int iPower { get { return m_scripteInfo.iPowerMax; } }
    public int iAgile { get { return m_scripteInfo.iAgileMax; } }
    public int iIntelligence { get { return m_scripteInfo.iIntelligenceMax; } }
    public int iSprite { get { return m_scripteInfo.iSpriteMax; } }

    //品质颜色
    public Color qualityColor
    {
        get
        {
            G_PetRare petRare = this.petRare;
            // Uses the rarity colour bytes with alpha fixed at 255, fully opaque.
            return new Color32(petRare.cColorR, petRare.cColorG, petRare.cColorB, 255);
        }
    }
    //品质名
    public string strQualityName
    {
        get
        {
            return System.Text.Encoding.UTF8.GetString(petRare.szName).TrimEnd('\0');
        }
    }

    //孵化花费的钻石
    public static int iDiamondCost
    {
        get
        {
            G_ValueRange valueRange = new G_ValueRange();
            ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_PET_BORN_DIAMOD, ref valueRange);
            // An index of zero marks a missing config row; the error is logged, but the truncated
            // minimum value is still returned.
            if (valueRange.iIndex == 0)
            {
                Debug.LogError("script error 1");
            }
            return (int)valueRange.fMinVal;
        }
    }

    //立即出生需要的钻石数
    public int iSpeedCostDiamond
    {
        get
        {
            G_ValueRange valueRange = new G_ValueRange();
            ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_PETSPEEDUP, ref valueRange);
            // The speed-up price comes from the remaining incubation seconds and the configured
            // per-unit value.
            return ScriptMethod.G_M_GetSpeedCost(iLastTime, valueRange.fMinVal);
        }
    }


    public static int iHatchCostGold
    {
        get
        {
            G_ValueRange valueRange = new G_ValueRange();
            ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_PET_BORN_GOLD, ref valueRange);
            return (int)valueRange.fMinVal;
        }
    }

    //宠物洗练相关
    public G_PetWash infoPetWash
    {
        get
        {
            G_PetWash petWash = new G_PetWash();

            //取下一个整十资质
            int val = (m_iAptitude / 10 + 1) * 10;
            // Rounds up to the next whole ten, capped at the configured maximum: aptitude 23 or 29
            // asks for the row of 30, 30 asks for 40, and with a cap of 35, aptitude 33 asks for
            // 35.
            if (val > m_scripteInfo.iAptitudeMax)
            {
                val = m_scripteInfo.iAptitudeMax;
            }

            ScriptInfo.GetPetWash(val, ref petWash);
            return petWash;
        }
    }

    public int iFullDegressMax
    {
        get
        {
            G_ValueRange valueRange = new G_ValueRange();
            ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_PET_FULL_DEGRESS, ref valueRange);
            return (int)valueRange.fMinVal;
        }
    }

    public void SetAptitude(int iAptitude)
    {
        m_iAptitude = iAptitude;
    }

    public void SetPetFullDegress(int iFullDegress)
    {
        m_iFullDegrees = iFullDegress;
    }
    public void SetPetFullDegressUpdate(int iFullDegress)
    {
        // Records when the new fullness was set, on the real-time clock.
        m_iLastUpdateTime = (int)Time.realtimeSinceStartup;
        m_iFullDegrees = iFullDegress;  
    }

    public int iFullDegressCur
    {
        get { return m_iFullDegrees; }
    }
    public int iFullUpdateTime
    {
        get 
        {
            // Zero means not yet loaded, so the configured fullness interval is read once and
            // cached; a configured value of zero would be read again on each access.
            if (m_iFullUpdateTime == 0)
            {
                G_ValueRange valueRange = new G_ValueRange();
                ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_PET_FULL_TIME, ref valueRange);
                m_iFullUpdateTime = (int)valueRange.fMinVal;
            }
            return m_iFullUpdateTime;
        }
    }

    //喂食花费钻石
    public int iFeedCostDiamod
    {
        get
        {
            G_ValueRange valueRange = new G_ValueRange();
            ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_PET_FEED_DIAMOD, ref valueRange);
            return (int)valueRange.fMinVal; 
        }
    }

    //喂食花费食物
    public int iFeedCostFood
    {
        get
        {
            // The food cost depends on the current grade of the farmland building.
            return ScriptMethod.G_GetPetFeedFood(BuildingManager.GetBuildingData((int)E_BuildingID.农田).iBuildingGrade);       
        }
    }
    //普通喂食
    
    public bool CanNomalFeed(ref string strResult)
    {
        bool bResult = true;
        CMD_G_MasterData masterData = TownMain.GetMasterInfo(); 
        strResult = string.Empty;
        // Every failing check appends its own line, so the caller gets all reasons at once and
        // true only when none fail.
        if (m_iFullDegrees >= iFullDegressMax)
        {
            strResult += "饱食度已满\n";
            bResult = false;
        }

        // The cost is negated before comparison, so a cost value of -50 requires at least 50 food.
        int foodLack = -1 * iFeedCostFood;
        if (masterData.iFood < foodLack)
        {
            strResult += "食物不足" + foodLack + "\n";
            bResult = false;
        }

        // The lord's grade must be strictly above the pet's: a grade-10 lord cannot feed a
        // grade-10 pet.
        if (masterData.iGrade <= m_iGrade)
        {
            strResult += "宠物不能超过领主等级\n";
            bResult = false;
        }

        return bResult;
    }
    //高级喂食
    public bool CanAdvancedFeed(ref string strRet)
    {
        // Runs the same checks as CanNomalFeed plus a diamond requirement, each failure adding a
        // line.
        bool bResult = true;
        CMD_G_MasterData masterData = TownMain.GetMasterInfo(); 
        strRet = string.Empty;

        if (m_iFullDegrees >= iFullDegressMax)
        {
            strRet += "饱食度已满\n";
            bResult = false;
        }

        int foodLack = -1 * iFeedCostFood;
        if (masterData.iFood < foodLack)
        {
            strRet += "食物不足" + foodLack + "\n";
            bResult = false;
        }

        int diamondLack = -1 * iFeedCostDiamod;
        if (masterData.iDiamond < diamondLack)
        {
            strRet += "钻石不足" + diamondLack + "\n";
            bResult = false;
        }

        if (masterData.iGrade <= m_iGrade)
        {
            strRet += "宠物不能超过领主等级\n";
            bResult = false;
        }
        
        return bResult;
    }
    
    public bool CanWash(ref string strRet)
    {
        bool bResult = true; 
        strRet = string.Empty;

        G_PetWash infoPetWash = this.infoPetWash;
        int lackCount = MasterItem.GetItemCount(infoPetWash.iPropID);
        
        // The wash item's count is negated the same way: a count of -3 needs at least three of
        // that item.
        if (lackCount < -infoPetWash.iPropCount)
        {
            strRet += "需要道具" + -infoPetWash.iPropCount + "\n";
            bResult = false;
        }

        if (m_iAptitude >= m_scripteInfo.iAptitudeMax)
        {
            strRet += "已达到资质上限\n";
            bResult = false;
        }

        return bResult;
    }

    public int iAptitudeCur
    {
        get { return m_iAptitude; }
    }

    public int iFightNum
    {
        get
        {
            // Loads the base and rarity rows only when nothing is cached, whereas InfoPetBase also
            // reloads on an ID change.
            if (m_scripteInfo.iID == 0)
            {
                ScriptInfo.GetPetBase(m_iPetID, ref m_scripteInfo);
            }
            if (m_scripteRare.iRareID == 0)
            {
                ScriptInfo.GetPetRare(m_scripteInfo.iRareID, ref m_scripteRare);
            }
            // The formula variant that takes the rarity coefficient gives the four scaled stats.
            int power = ScriptMethod.G_GetPetPropPropertyAdd(m_scripteInfo.iPowerMax, m_iAptitude, m_scripteInfo.iBasePower, m_iGrade, m_scripteRare.fCoefficient);
            int intelligence = ScriptMethod.G_GetPetPropPropertyAdd(m_scripteInfo.iIntelligenceMax, m_iAptitude, m_scripteInfo.iBaseIntelligence, m_iGrade, m_scripteRare.fCoefficient);
            int agile = ScriptMethod.G_GetPetPropPropertyAdd(m_scripteInfo.iAgileMax, m_iAptitude, m_scripteInfo.iBaseAgile, m_iGrade, m_scripteRare.fCoefficient);
            int sprite = ScriptMethod.G_GetPetPropPropertyAdd(m_scripteInfo.iSpriteMax, m_iAptitude, m_scripteInfo.iBaseSprite, m_iGrade, m_scripteRare.fCoefficient);
            // Only power, agile, intelligence and spirit go into the fighting-power formula; every
            // other slot is zero.
            return ScriptMethod.G_GetFightingPower(0, 0, 0, 0, power, agile, intelligence, sprite, 0, 0, 0, 0, 0, 0, 0, 0);
        }
    }

    public int GetPetType()
    {
        if (m_scripteInfo.iID == 0)
        {
            ScriptInfo.GetPetBase(m_iPetID, ref m_scripteInfo);
        }
        return m_scripteInfo.iTypeID;
    }
}
