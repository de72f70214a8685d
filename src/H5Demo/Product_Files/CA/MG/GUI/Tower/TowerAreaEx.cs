/*
 * Display data for one tower area: button icon, area name key and background colour.
 */
using UnityEngine;

// 区域
public struct TowerAreaEx
{
    public string strBtIcon;
    public string strAreaName;
    public Color32 BgColor;

    public TowerAreaEx(string strIcon, string strName, Color32 bgColor)
    {
        strBtIcon = strIcon;
        strAreaName = strName;
        BgColor = bgColor;
    }
}
