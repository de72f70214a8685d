/*
 * Builds a breakdown of the master character's attributes by source: class, level, rank, battle
 * array, each equipment slot with its enhancement, forge and gems, then owned talents and talent
 * groups. Each attribute has its own label column, and lbSlot names the source of each row. Every
 * source appends one line to lbSlot and one newline to every attribute label, then writes numbers
 * only into the columns it affects, which keeps the lines aligned across columns. Awake builds the
 * ID-to-label map that Start walks, and Show loads the window and opens it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleStatus : BaseWnd {
    /// <summary>
    /// Row-header column: each line names the source whose values sit on the same line of the
    /// attribute labels.
    /// </summary>
    public UILabel lbSlot;
    public UILabel lbHPP;
    public UILabel lbHP;
    public UILabel lbMP;
    public UILabel lbAttack;
    public UILabel lbDefence;
    public UILabel lbStr;
    public UILabel lbAgi;
    public UILabel lbInt;
    public UILabel lbSpr;
    public UILabel lbHit;
    public UILabel lbDodge;
    public UILabel lbCrit;
    public UILabel lbRes;
    public UILabel lbDmgInc;
    public UILabel lbDmgDec;

    /// <summary>
    /// Maps attribute IDs to their labels. Key 0 holds null, so an attribute ID of 0 resolves to no
    /// label, and every loop that appends newlines skips that key.
    /// </summary>
    XMap<int, System.Object> lbList = new XMap<int, System.Object>();

	/// <summary>
	/// Unity runs Awake before Start, so the map is complete when Start walks and indexes it. An
	/// equipment, forge or gem attribute whose ID is not one of these keys has no column.
	/// </summary>
	void Awake () {
        lbList.Add( 0, null );
        lbList.Add( ScriptInfo.ATTR_HPPERCENT, lbHPP );
        lbList.Add( ScriptInfo.ATTR_HEALTH, lbHP );
        lbList.Add( ScriptInfo.ATTR_MANA, lbMP );
        lbList.Add( ScriptInfo.ATTR_ATTACK, lbAttack );
        lbList.Add( ScriptInfo.ATTR_DEFENCE, lbDefence );
        lbList.Add( ScriptInfo.ATTR_STRENGTH, lbStr );
        lbList.Add( ScriptInfo.ATTR_AGILITY, lbAgi );
        lbList.Add( ScriptInfo.ATTR_INTELLECT, lbInt );
        lbList.Add( ScriptInfo.ATTR_SPIRIT, lbSpr );
        lbList.Add( ScriptInfo.ATTR_HITRATE, lbHit );
        lbList.Add( ScriptInfo.ATTR_DODGERATE, lbDodge );
        lbList.Add( ScriptInfo.ATTR_CRITRATE, lbCrit );
        lbList.Add( ScriptInfo.ATTR_RESILIENT, lbRes );
        lbList.Add( ScriptInfo.ATTR_DMGINCPERCENT, lbDmgInc );
        lbList.Add( ScriptInfo.ATTR_DMGDECPERCENT, lbDmgDec );
	}
	
	void Start () {
        // Header row: each attribute label gets its name from GWord.dictAttrType, wrapped in NGUI
        // [RRGGBB]...[-] color markup.
        lbSlot.text = "来源\n";
        foreach( KeyValuePair<int, System.Object> item in lbList )
        {
            if( item.Key == 0 )
                continue;
            ((UILabel)item.Value).text = "[00FF00]" + GWord.dictAttrType[item.Key] + "[-]\n";
        }
        // CMD_G_MasterData
        {
            G_ClassStatus gcs = new G_ClassStatus();
            CMD_G_MasterData gm = TownMain.MasterInfo;
            ScriptInfo.GetClassStatus( gm.iOccupation, ref gcs );

            // Class row, chosen by occupation. Rates are stored as fractions and shown scaled by
            // 1000 and truncated, e.g. fHitRate 0.125 shows as 125.
            lbSlot.text += "\n" + Converter.RealTrim( ref gcs.strName );
            // The newline opens this row's line in every column before any value is appended, so
            // columns this source does not touch stay blank on that line.
            foreach( KeyValuePair<int, System.Object> item in lbList )
            {
                if( item.Key == 0 )
                    continue;
                ((UILabel)item.Value).text += "\n";
            }
            lbStr.text += gcs.iStrength;
            lbAgi.text += gcs.iAgility;
            lbInt.text += gcs.iIntellect;
            lbSpr.text += gcs.iSpirit;
            lbMP.text += gcs.iMana;
            lbHit.text += (int)(gcs.fHitRate * 1000);
            lbDodge.text += (int)(gcs.fDodgeRate * 1000);
            lbCrit.text += (int)(gcs.fCritRate * 1000);
            lbRes.text += (int)(gcs.fResilient * 1000);
        }
        {
            G_GradeStatus ggs = new G_GradeStatus();
            CMD_G_MasterData gm = TownMain.MasterInfo;
            // Level row: stats are looked up by occupation and current grade together.
            ScriptInfo.GetGradeStatus( gm.iOccupation, gm.iGrade, ref ggs );

            lbSlot.text += "\nLv " + TownMain.MasterInfo.iGrade;
            foreach( KeyValuePair<int, System.Object> item in lbList )
            {
                if( item.Key == 0 )
                    continue;
                ((UILabel)item.Value).text += "\n";
            }
            lbHP.text += ggs.iHealth;
            lbAttack.text += ggs.iAttack;
            lbDefence.text += ggs.iDefence;
            lbStr.text += ggs.iStrength;
            lbAgi.text += ggs.iAgility;
            lbInt.text += ggs.iIntellect;
            lbSpr.text += ggs.iSpirit;
        }
        {
            G_RankStatus grs = new G_RankStatus();
            CMD_G_MasterData gm = TownMain.MasterInfo;
            // Rank row. Percent fields (health, damage increase and decrease) are scaled by 100,
            // e.g. fDmgIncPercent 0.25 shows as 25, while rates keep the 1000 scale.
            ScriptInfo.GetRankStatus( gm.iRank, ref grs );

            lbSlot.text += "\n" + Converter.RealTrim( ref grs.strName );
            foreach( KeyValuePair<int, System.Object> item in lbList )
            {
                if( item.Key == 0 )
                    continue;
                ((UILabel)item.Value).text += "\n";
            }
            lbStr.text += grs.iStrength;
            lbAgi.text += grs.iAgility;
            lbInt.text += grs.iIntellect;
            lbSpr.text += grs.iSpirit;
            lbHPP.text += (int)(grs.fHealthPercent * 100);
            lbHP.text += grs.iHealth;
            lbMP.text += grs.iMana;
            lbAttack.text += grs.iAttack;
            lbDefence.text += grs.iDefence;
            lbHit.text += (int)(grs.fHitRate * 1000);
            lbDodge.text += (int)(grs.fDodgeRate * 1000);
            lbCrit.text += (int)(grs.fCritRate * 1000);
            lbRes.text += (int)(grs.fResilient * 1000);
            lbDmgInc.text += (int)(grs.fDmgIncPercent * 100);
            lbDmgDec.text += (int)(grs.fDmgDecPercent * 100);
        }
        {
            // The battle-array row is written only when the player data holds an array entry;
            // otherwise no line is added for it.
            if( PlayerData.MyData.hasData( PlayerData.ARRAY ) )
            {
                G_BattleArray gba = new G_BattleArray();
                int slot = 1;
                { 
                    // Looks for the array slot whose stored value equals the master's occupation
                    // and takes the key of the first match; slot stays 1 when nothing matches.
                    XMap<long, System.ValueType> xm = PlayerData.MyData[ PlayerData.ARRAY ] as XMap<long, System.ValueType>;
                    foreach( var item in xm )
                    {
                        int id = (int)item.Value;
                        if( id == TownMain.MasterInfo.iOccupation )
                        {
                            slot = (int)item.Key;
                            break;
                        }
                    }
                }
                ScriptInfo.G_GetBattleArray( slot, ref gba );

                lbSlot.text += "\n" + ArraySlot.ArrayIndexMap[ slot ];
                foreach( KeyValuePair<int, System.Object> item in lbList )
                {
                    if( item.Key == 0 )
                        continue;
                    ((UILabel)item.Value).text += "\n";
                }
                // Array bonuses land in the same columns under other field names: dexterity goes
                // to agility, aim to hit, constitution to resilience and absorb damage to damage
                // decrease.
                lbStr.text += gba.iStrengthIncrease;
                lbAgi.text += gba.iDexterityIncrease;
                lbInt.text += gba.iIntelligenceIncrease;
                lbSpr.text += gba.iSpiritIncrease;
                lbHit.text += (int)(gba.fAimIncrease * 1000);
                lbDodge.text += (int)(gba.fDodgeIncrease * 1000);
                lbCrit.text += (int)(gba.fCriticalHitIncrease * 1000);
                lbRes.text += (int)(gba.fConstitutionIncrease * 1000);
                lbDmgInc.text += (int)(gba.fDamageIncrease * 100);
                lbDmgDec.text += (int)(gba.fAbsorbDamageIncrease * 100);
            }
        }
        {
            G_Equipment ge = new G_Equipment();
            CMD_G_ItemData igd = new CMD_G_ItemData();
            CMD_G_EquipData ged = new CMD_G_EquipData();

            // role
            for( int i = ScriptInfo.ITEM_SLOT_CLOTH; i <= ScriptInfo.ITEM_SLOT_SHOE; ++i )
            {
                // Every slot from cloth through shoe gets a header row, even when nothing is
                // equipped there.
                lbSlot.text += "\nE:[" + GWord.dictEquipType[i] + "]";
                foreach( KeyValuePair<int, System.Object> item in lbList )
                {
                    if( item.Key == 0 )
                        continue;
                    ((UILabel)item.Value).text += "\n";
                }

                // An iIndex of 0 means the slot is empty, and the slot then keeps only its header
                // row.
                igd = PlayerData.MyData.GetData<CMD_G_ItemData>( PlayerData.ITEM, i );
                if( igd.iIndex != 0 )
                {
                    ScriptInfo.GetEquipment( igd.iID, ref ge );
                    // 基础属性
                    for( int k = 0; k < 2; ++k )
                    {
                        System.Object obj;
                        // TryGetValue leaves obj null for ID 0 or for an ID without a column, and
                        // the cast then yields a null label, so the lb check skips those base
                        // stats.
                        lbList.TryGetValue( ge.Status[k].iSID, out obj );

                        UILabel lb = (UILabel)obj;
                        if( lb != null )
                            lb.text += MakeAttrValue( ge.Status[k].iSID, ge.Status[k].fValue );
                    }

                    // Per-item equipment data is looked up by the item's key. A record key of 0
                    // means no record, and then no enhancement, forge or gem rows are written.
                    ged = PlayerData.MyData.GetData<CMD_G_EquipData>( PlayerData.EQUIP, (long)igd.key );
                    if( ged.key != 0 )
                    {
                        // 强化
                        if( ged.iLevel > 0 )
                        {
                            lbSlot.text += "\n+" + ged.iLevel;
                            foreach( KeyValuePair<int, System.Object> item in lbList )
                            {
                                if( item.Key == 0 )
                                    continue;
                                ((UILabel)item.Value).text += "\n";
                            }
                            // Enhancement adds fIncValue once per level, e.g. fIncValue 2 at level
                            // 5 adds 10 to an unscaled attribute such as strength.
                            for( int k = 0; k < 2; ++k )
                            {
                                if( ge.Status[k].iSID == 0 )
                                    continue;
                                ((UILabel)lbList[ge.Status[k].iSID]).text += 
                                    MakeAttrValue( ge.Status[k].iSID, ge.Status[k].fIncValue * ged.iLevel );
                            }
                        }
                        // forge
                        lbSlot.text += "\n洗练";
                        // The forge and gem rows are written whenever the equipment record exists,
                        // even if every forge attribute and gem is empty.
                        foreach( KeyValuePair<int, System.Object> item in lbList )
                        {
                            if( item.Key == 0 )
                                continue;
                            ((UILabel)item.Value).text += "\n";
                        }
                        for( int k = 0; k < 2; ++k )
                        {
                            // A forge attribute ID of 0 marks an empty entry.
                            if( ged.Forge[k].iAID != 0 )
                            {
                                ((UILabel)lbList[ged.Forge[k].iAID]).text += 
                                    MakeAttrValue( ged.Forge[k].iAID, ged.Forge[k].fValue );
                            }
                        }
                        // gem
                        lbSlot.text += "\n宝石";
                        foreach( KeyValuePair<int, System.Object> item in lbList )
                        {
                            if( item.Key == 0 )
                                continue;
                            ((UILabel)item.Value).text += "\n";
                        }
                        // Only the first nSlot gem positions are read. A gem ID of 0 is an empty
                        // socket, and a gem whose data lookup returns false adds nothing.
                        for( int k = 0; k < ged.nSlot; ++k )
                        {
                            if( ged.Gem[k] != 0 )
                            {
                                G_ItemGem gem = new G_ItemGem();
                                if( ScriptInfo.GetItemGem( ged.Gem[k], ref gem ) )
                                {
                                    foreach( tagAttr attr in gem.Attr )
                                    {
                                        // Each gem attribute is checked against the map first, so
                                        // an attribute without a column is dropped.
                                        if( attr.iAID != 0 && lbList.ContainsKey( attr.iAID ) )
                                        {
                                            ((UILabel)lbList[attr.iAID]).text += 
                                                MakeAttrValue( attr.iAID, attr.fValue );
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        {
            // talent
            XMap<long, System.ValueType> xm = PlayerData.MyData.GetDict( PlayerData.TALENT );

            // One list serves every talent and is cleared before each lookup, so statuses from
            // earlier talents are not written again.
            List<G_TalentStatus> gts = new List<G_TalentStatus>();

            // The keys of the talent dictionary are the IDs of the talents the player owns.
            foreach( long iid in xm.Keys )
            {
                int tid = (int)iid;
                gts.Clear();
                ScriptInfo.GetTalentStatus( tid, gts );

                foreach( var item in gts )
                {
                    // A target ID of 0 applies to every occupation. Any other target must equal
                    // the master's occupation, or the entry gets no row.
                    if( item.iTargetID != 0 && item.iTargetID != TownMain.MasterInfo.iOccupation )
                        continue;

                    G_TalentStatus gt = item;
                    // Row header shows the name, the talent ID and the target occupation.
                    lbSlot.text += "\n" + Converter.RealTrim( ref gt.strName ) + "[" + gt.iTalentID + "]" + "->" + gt.iTargetID;
                    foreach( KeyValuePair<int, System.Object> pair in lbList )
                    {
                        if( pair.Key == 0 )
                            continue;
                        ((UILabel)pair.Value).text += "\n";
                    }
                    lbStr.text += gt.iStrength;
                    lbAgi.text += gt.iAgility;
                    lbInt.text += gt.iIntellect;
                    lbSpr.text += gt.iSpirit;
                    lbHPP.text += (int)(gt.fHealthPercent * 100);
                    lbHP.text += gt.iHealth;
                    lbMP.text += gt.iMana;
                    lbAttack.text += gt.iAttack;
                    lbDefence.text += gt.iDefence;
                    lbHit.text += (int)(gt.fHitRate * 1000);
                    lbDodge.text += (int)(gt.fDodgeRate * 1000);
                    lbCrit.text += (int)(gt.fCritRate * 1000);
                    lbRes.text += (int)(gt.fResilient * 1000);
                    lbDmgInc.text += (int)(gt.fDmgIncPercent * 100);
                    lbDmgDec.text += (int)(gt.fDmgDecPercent * 100);
                }
            }
        }
        {
            // talent group
            int[] iTypeList = new int[10];
            // Fills the 10-element buffer with talent group types and returns how many are valid;
            // only that many are read.
            int lenTypeList = ScriptInfo.GetTalentGroupList( ref iTypeList );
            for( int i = 0; i < lenTypeList; ++i )
            {
                // 第一组职业天赋设置
                List<G_TalentGroup> list = new List<G_TalentGroup>( );
                ScriptInfo.GetTalentGroup( iTypeList[i], list );
                // The whole group applies only if the player owns the talent named by the first
                // entry's iPrevID, so the group list must hold at least one entry.
                if( PlayerData.MyData.GetDict( PlayerData.TALENT ).ContainsKey( list[0].iPrevID ) )
                {
                    foreach( G_TalentGroup item in list )
                    {
                        // Same occupation filter as for single talents.
                        if( item.iTargetID != 0 && item.iTargetID != TownMain.MasterInfo.iOccupation )
                            continue;

                        G_TalentGroup gt = item;
                        lbSlot.text += "\n" + Converter.RealTrim( ref gt.strName ) + "[" + gt.iGroupID + "]" + "->" + gt.iTargetID;
                        foreach( KeyValuePair<int, System.Object> pair in lbList )
                        {
                            if( pair.Key == 0 )
                                continue;
                            ((UILabel)pair.Value).text += "\n";
                        }
                        lbStr.text += gt.iStrength;
                        lbAgi.text += gt.iAgility;
                        lbInt.text += gt.iIntellect;
                        lbSpr.text += gt.iSpirit;
                        lbHPP.text += (int)(gt.fHealthPercent * 100);
                        lbHP.text += gt.iHealth;
                        lbMP.text += gt.iMana;
                        lbAttack.text += gt.iAttack;
                        lbDefence.text += gt.iDefence;
                        lbHit.text += (int)(gt.fHitRate * 1000);
                        lbDodge.text += (int)(gt.fDodgeRate * 1000);
                        lbCrit.text += (int)(gt.fCritRate * 1000);
                        lbRes.text += (int)(gt.fResilient * 1000);
                        lbDmgInc.text += (int)(gt.fDmgIncPercent * 100);
                        lbDmgDec.text += (int)(gt.fDmgDecPercent * 100);
                    }
                }
            }
        }
	}
	
	void Update () {
	
	}

    /// <summary>
    /// A click anywhere on the window closes it through the base window's OnClose.
    /// </summary>
    void OnClick()
    {
        OnClose();
    }

    /// <summary>
    /// Turns an attribute value into its display integer. Hit, dodge, crit, resilience and
    /// health-percent IDs are scaled by 1000, damage increase and decrease by 100, and other IDs
    /// stay unscaled. ID 0 gives 0, and the cast truncates toward zero, e.g. 12.7 strength gives
    /// 12.
    /// </summary>
    public static int MakeAttrValue( int iAID, float fValue )
    {
        int iMulti = 1;
        switch( iAID )
        {
            case ScriptInfo.ATTR_HPPERCENT:
            case ScriptInfo.ATTR_HITRATE:
            case ScriptInfo.ATTR_DODGERATE:
            case ScriptInfo.ATTR_CRITRATE:
            case ScriptInfo.ATTR_RESILIENT:
                iMulti = 1000;
                break;
            case ScriptInfo.ATTR_DMGINCPERCENT:
            case ScriptInfo.ATTR_DMGDECPERCENT:
                iMulti = 100;
                break;
            case 0:
                return 0;
            default:
                break;
        }
        return (int)(fValue * iMulti);
    }

    public static void Show() {
        // Adds the BattleStatus prefab under the object found at this Anchor path, then calls
        // OnOpen on its component in the loader's callback once the child object exists.
        AssetBundleLoader.AddChild( GameObject.Find( "Anchor/PanelUI 2 MessageBox" ),
            "DynamicPrefabs/WindowPrefab/BattleStatus", (int)0, delegate( GameObject go ) {
                go.GetComponent<BattleStatus>().OnOpen();
            }
        );
    }
}
