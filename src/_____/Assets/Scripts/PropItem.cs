/*
 * Displays one reward or cost entry as an icon plus a count, for items and for city resources.
 * Static tables map resource types to display names and icon names, and list item IDs whose icons
 * come from the common UI atlas. Callers use either a single-resource setter or SetInfoNew.
 * SetInfoNew loads the right atlas, sets the sprite in its callback, writes the label and stores
 * the value, so a click can open the matching tip in the panel given through TipPanel.
 */
using System;
using UnityEngine;

public class PropItem : MonoBehaviour {

    public const int DEFAULTSMALL = 30;

    /// <summary>
    /// Display names per resource type, keyed by the E_PropItemType value. SetInfoNew puts one in
    /// front of a resource count when a separator is given and bName is true.
    /// </summary>
    public static XMap<int, string> m_itemName = new XMap<int, string>()
    {
        {(int)E_PropItemType.eItem,"道具"}, 
        {(int)E_PropItemType.eGold,"金币"}, 
        {(int)E_PropItemType.eFood,"食物"}, 
        {(int)E_PropItemType.eMasterXP, "经验" },
        {(int)E_PropItemType.eTalent, "潜能" },
        {(int)E_PropItemType.ePrestige, "声望" },
        {(int)E_PropItemType.eCivil, "文明" },
        {(int)E_PropItemType.eDiamond, "钻石" },
        {(int)E_PropItemType.eWorker, "工人" },
        {(int)E_PropItemType.eSoul, "技魂" },
        {(int)E_PropItemType.eStamina, "体力" },
    };


    /// <summary>
    /// Icon sprite names in the common UI atlas per resource type, read through GetIconName.
    /// </summary>
    public static XMap<int, string> m_itemIconName = new XMap<int, string>()
    {
        { (int)E_PropItemType.eItem,"道具"}, 
        {(int)E_PropItemType.eGold, CityResourceInfo.UI_ICON_GOLD }, 
        {(int)E_PropItemType.eFood, CityResourceInfo.UI_ICON_FOOD }, 
        {(int)E_PropItemType.eMasterXP, CityResourceInfo.UI_ICON_XP }, 
        {(int)E_PropItemType.eTalent, CityResourceInfo.UI_ICON_POTENTIAL }, 
        {(int)E_PropItemType.ePrestige, CityResourceInfo.UI_ICON_PRESTIGE }, 
        {(int)E_PropItemType.eCivil, CityResourceInfo.UI_ICON_CIVIL }, 
        {(int)E_PropItemType.eDiamond, CityResourceInfo.UI_ICON_DIAMOND }, 
        {(int)E_PropItemType.eWorker, CityResourceInfo.UI_ICON_WORKER },
        {(int)E_PropItemType.eSoul, CityResourceInfo.UI_ICON_SOUL },
        { (int)E_PropItemType.eStamina,CityResourceInfo.UI_ICON_STAMINA},
    };

    /// <summary>
    /// Item IDs that take their icon from the common UI atlas instead of the item icon atlas.
    /// SetPropInfo, SetInfoNew and SetNomalValueSprit all check this table first, so an entry here
    /// affects all three.
    /// </summary>
    public static XMap<int, string> m_costItemName = new XMap<int, string>()
    {
        {12003, CityResourceInfo.UI_ICON_WOOD }, 
        {12004, CityResourceInfo.UI_ICON_STONE }, 
        {12005, CityResourceInfo.UI_ICON_IRON }
    };

    public UISprite m_propIconSprite;
    /// <summary>
    /// The count is shown either by this digit-sprite Number or by m_labelNum. SetNum and
    /// SetNumColor use m_num when it is set and fall back to the label.
    /// </summary>
    public Number m_num;
    public UILabel m_labelNum;
    public UIAtlas m_propAtlas;

    /// <summary>
    /// Last value passed to SetInfoNew; OnClick uses its type, ID and count to pick and fill the
    /// tip.
    /// </summary>
    private G_NomalValue m_value;
    private GameObject m_panel;
    
    void Awake()
    {

    }

    /// <summary>
    /// An ID of 0 or a count of zero or less returns false without touching the display, so the
    /// caller can hide the entry. Only IDs in m_costItemName change the sprite. For any other ID
    /// the current sprite stays and only the count is updated.
    /// </summary>
    public bool SetPropInfo(int propID, int count)
    {
        Debug.Log(propID);
        if (propID == 0 || count <= 0)
        {
            return false;
        }
        if (m_costItemName.ContainsKey(propID))
        {
            m_propIconSprite.spriteName = m_costItemName[propID];
        }

        SetNum(count);
        return true;
    }
    
    /// <summary>
    /// This works like the food, civil, worker, diamond, XP, potential, soul, prestige and stamina
    /// setters. A count of zero or less returns false and changes nothing; otherwise the fixed icon
    /// and the count are set and true is returned.
    /// </summary>
    public bool SetGoldInfo(int count)
    {
        if (count <= 0)
        {
            return false;
        }
        m_propIconSprite.spriteName = CityResourceInfo.UI_ICON_GOLD;

        SetNum(count);
        return true;
    }
    public bool SetFoodInfo(int count)
    {
        if (count <= 0)
        {
            return false;
        }
        m_propIconSprite.spriteName = CityResourceInfo.UI_ICON_FOOD;

        SetNum(count);
        return true;
    }
    public bool SetCiviliInfo(int count)
    {
        if (count <= 0)
        {
            return false;
        }
        m_propIconSprite.spriteName = CityResourceInfo.UI_ICON_CIVIL;

        SetNum(count);
        return true;
    }
    public bool SetWorkerInfo(int count)
    {
        if (count <= 0)
        {
            return false;
        }
        m_propIconSprite.spriteName = CityResourceInfo.UI_ICON_WORKER;

        SetNum(count);
        return true;
    }
    
    public bool SetDiamondInfo(int count)
    {
        if (count <= 0)
        {
            return false;
        }
        m_propIconSprite.spriteName = CityResourceInfo.UI_ICON_DIAMOND;

        SetNum(count);
        return true;
    }

    /// <summary>
    /// Tints only the count, not the icon.
    /// </summary>
    public void SetItemColor(Color color)
    {
        SetNumColor(color);
    }
    
    /// <summary>
    /// With a Number, every UISprite under it is tinted, so each digit gets the color; otherwise
    /// the label is tinted. If neither is set, nothing changes.
    /// </summary>
    public void SetNumColor(Color color)
    {
        if (m_num != null)
        {
            UISprite[] arrSp = m_num.GetComponentsInChildren<UISprite>();
            foreach (UISprite sp in arrSp)
            {
                sp.color = color;
            }
        }
        else if (m_labelNum != null)
        {
            m_labelNum.color = color;
        }
    }

    public bool SetXp(int count)
    {
        if (count <= 0)
        {
            return false;
        }
        m_propIconSprite.spriteName = CityResourceInfo.UI_ICON_XP;

        SetNum(count);
        return true;
    }

    public bool SetPotential(int count)
    {
        if (count <= 0)
        {
            return false;
        }
        m_propIconSprite.spriteName = CityResourceInfo.UI_ICON_POTENTIAL;

        SetNum(count);
        return true;
    }

    public bool SetSoul(int count)
    {
        if (count <= 0)
        {
            return false;
        }
        m_propIconSprite.spriteName = CityResourceInfo.UI_ICON_SOUL;

        SetNum(count);
        return true;
    }

    public bool SetPrestige(int count)
    {
        if (count <= 0)
        {
            return false;
        }
        m_propIconSprite.spriteName = CityResourceInfo.UI_ICON_PRESTIGE;

        SetNum(count);
        return true;
    }

    public bool SetStamina(int count)
    {
        if (count <= 0)
        {
            return false;
        }
        m_propIconSprite.spriteName = CityResourceInfo.UI_ICON_STAMINA;

        SetNum(count);
        return true;
    }


    /// <summary>
    /// If neither display is assigned, the count is not shown anywhere.
    /// </summary>
    private void SetNum(int count)
    {
        if (m_num != null)
        {
            m_num.SetValue(count.ToString());
        }
        else if (m_labelNum != null)
        {
            m_labelNum.text = count.ToString();
        }
    }

    /// <summary>
    /// iX and iY set a target icon size only when both are nonzero; otherwise the icon gets its
    /// native pixel size. Label example for a resource with the gold ID, count 500 and strIndex
    /// "x": with bName true it is the gold name, then "x500"; with bName false it is "x500"; with
    /// an empty strIndex it is "500". Item counts pass through GlobalMethod.FormatValue.
    /// </summary>
    public void SetInfoNew(G_NomalValue gvalue, int iX = 0, int iY = 0, string strIndex ="", bool bName = true)
    {
        m_value = gvalue;
        if (m_propIconSprite == null)
        {
            m_propIconSprite = GetComponentInChildren<UISprite>();
        }
        if (m_labelNum == null)
        {
            m_labelNum = GetComponentInChildren<UILabel>();
        }
        // Types other than item and resource leave the icon and label unchanged; only the depth
        // below is set.
        switch ((ENUM_NOMAL_VALUE_TYPE)gvalue.iType)
        {
            case ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM:
                {
                    G_ItemBase ItemBase = new G_ItemBase();

                    // A failed lookup is only logged; the icon and label are still built from
                    // ItemBase.
                    bool bResult = ScriptInfo.GetItemBase(gvalue.iID, ref ItemBase);
                    if (!bResult)
                    {
                        Debug.LogError("error item id =" + gvalue.iID);
                    }

                    if (m_costItemName.ContainsKey(gvalue.iID))
                    {
                        // Sprite name and size are applied in the LoadAtlas callback, whereas the
                        // label below is written straight away.
                        AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", m_propIconSprite, delegate(UIAtlas stlas, UISprite sp)
                        {
                            m_propIconSprite.spriteName = m_costItemName[gvalue.iID];
                            SetSpSize(iX, iY);
                        });
                    }
                    else
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", m_propIconSprite, delegate(UIAtlas atlas, UISprite sp)
                        {
                            m_propIconSprite.spriteName = Converter.RealTrim(System.Text.Encoding.UTF8.GetString(ItemBase.szIcon));
                            SetSpSize(iX, iY);
                        });
                    }

                    if (strIndex == string.Empty)
                    {
                        SetLabelCount(GlobalMethod.FormatValue(gvalue.iCount));
                    }
                    else if (bName)
                    {
                        SetLabelCount(Converter.RealTrim(System.Text.Encoding.UTF8.GetString(ItemBase.szName)) + strIndex + GlobalMethod.FormatValue(gvalue.iCount));
                    }
                    else
                    {
                        SetLabelCount(strIndex + GlobalMethod.FormatValue(gvalue.iCount));
                    }
                    
                }
                break;
            case ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES:
                {   
                    AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", m_propIconSprite, delegate(UIAtlas atlas, UISprite sp)
                    {
                        // The resource ID is read as an E_PropItemType, so an unknown ID ends up
                        // with the gold icon.
                        m_propIconSprite.spriteName = GetIconName((E_PropItemType)gvalue.iID);
                        SetSpSize(iX, iY);
                    });

                    if (strIndex == string.Empty)
                    {
                        SetLabelCount(gvalue.iCount.ToString());
                    }
                    else if (bName)
                    {
                        SetLabelCount(m_itemName[gvalue.iID] + strIndex + gvalue.iCount.ToString());
                    }
                    else
                    {
                        SetLabelCount(strIndex + gvalue.iCount);
                    }
                    
                }
                break;
        }
        // Set for every call, without waiting for any atlas callback.
        m_propIconSprite.depth = 10;
    }

    private void SetSpSize(int iX, int iY)
    {
        if (iX != 0 && iY != 0)
        {
            GlobalMethod.AdjustIconSize(m_propIconSprite, iX, iY, false);
        }
        else
        {
            m_propIconSprite.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Unlike SetNum, this writes only to the label, so an entry that shows its count through m_num
    /// alone gets no count from SetInfoNew.
    /// </summary>
    private void SetLabelCount(string str)
    {
        if (m_labelNum != null)
        {
            m_labelNum.text = str;
        }
    }

    /// <summary>
    /// Always returns a sprite name: a type missing from m_itemIconName logs an error and yields
    /// the gold icon.
    /// </summary>
    public static string GetIconName(E_PropItemType eType)
    {
        string strIcon = string.Empty;
        if (!m_itemIconName.TryGetValue((int)eType, out strIcon))
        {
            strIcon = CityResourceInfo.UI_ICON_GOLD;
            Debug.LogError("error type = " + eType);
        }
        return strIcon;
    }
    
    // show tips by tapping 
    private void OnClick()
    {
        if (m_value.iType == (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM)
        {
            BaseTip.Hide(m_panel);
            Item.ToolTip(m_panel, gameObject, m_value.iID);
        }
        else
        {
            BaseTip.Hide(m_panel);
            ResourceTip.Show(m_panel, m_value.iID, m_value.iCount, delegate(GameObject go)
            {
                BaseTip.AdjustPosition(go.transform, transform);
            });
        }
    }

    public GameObject TipPanel
    {
        set { m_panel = value; }
    }
    /**
     * 此函数务必与SetInfoNew()同步
     */
    public static void SetNomalValueSprit(UISprite sp, G_NomalValue nValue)
    {
        // Sets only the given sprite's icon, with the same atlas and name choice as SetInfoNew,
        // but with no sizing and no label.
        switch((ENUM_NOMAL_VALUE_TYPE)nValue.iType)
        {
            case ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM:
                {
                    G_ItemBase ItemBase = new G_ItemBase();

                    bool bResult = ScriptInfo.GetItemBase(nValue.iID, ref ItemBase);
                    if (!bResult)
                    {
                        Debug.LogError("error item id =" + nValue.iID);
                    }

                    if ( m_costItemName.ContainsKey( nValue.iID ) )
                    {
                        AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", sp, delegate(UIAtlas atlas, UISprite psp)
                        {
                            sp.spriteName = m_costItemName[nValue.iID];
                        });
                    }
                    else
                    {
                        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", sp, delegate(UIAtlas atlas, UISprite psp)
                        {
                            sp.spriteName = Converter.RealTrim(System.Text.Encoding.UTF8.GetString(ItemBase.szIcon));
                        });
                    }
                    
                }
                break;
            case ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_RES:
                {
                    AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", sp, delegate(UIAtlas atlas, UISprite psp)
                    {
                        sp.spriteName = GetIconName( (E_PropItemType)nValue.iID );
                    });
                }
                break;
        }
    }
    
}
