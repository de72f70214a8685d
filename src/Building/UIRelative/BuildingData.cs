/*
 * Plain value struct holding a building type's name, its icon and skin names, its production
 * function type and its function list. The constructor copies each argument into the matching
 * field.
 */
using System.Collections.Generic;
using UnityEngine;


public struct BuildingTypeEx
{
    // 加载时除了基本信息外需要的特别字段
    public string strName;
    public string strProductIcon;
    public string strHarvestIcon;
    public string strSkinName;
    public E_BuildingFunctionType eProductFunType;
    /// <summary>
    /// The list is stored by reference, so later changes a caller makes to it are visible through
    /// this struct.
    /// </summary>
    public List<E_BuildingFunctionType> funList;

    public BuildingTypeEx(string sName, string sProductIcon, string sHarvestIcon,
        string sSkinName, E_BuildingFunctionType pft, List<E_BuildingFunctionType> fl)
    {
        strName = sName;
        strProductIcon = sProductIcon;
        strHarvestIcon = sHarvestIcon;
        strSkinName = sSkinName;
        eProductFunType = pft;
        funList = fl;
    }
};
