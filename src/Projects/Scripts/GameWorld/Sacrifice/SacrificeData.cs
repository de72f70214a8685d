/*
 * Static state shared by the worship windows: the worship and diamond status maps, the selected
 * type and slot, and which window is open. It also builds the worship item list. Destroy clears
 * both maps and removes the sacrifice function from building type 100.
 */
using UnityEngine;
using System.Collections.Generic;

public class SacrificeData : MonoBehaviour {
    public static XMap<int, System.Object> m_SacrificeData = new XMap<int, System.Object>();//祭祀资源类型和祭祀时间
    public static XMap<int, System.Object> m_DiamondData = new XMap<int, System.Object>();//钻石资源类型和祭祀时间
	
	void Start () {
	}
	void Update () {	
	}
	/// <summary>
	/// Counts as open once any worship status entry exists.
	/// </summary>
	public static bool isOpen//建筑是否开启
    {
        get 
		{ 
			return m_SacrificeData.Count > 0 ? true : false;
		}
    }
	public static int m_SeleteSacrificeType;//选择的祭祀类型--当前页面类型
	public static int m_SeleteSlotID;//选择的道具ID
	
	/// <summary>
	/// The sub window takes precedence over the main window; NULL means neither is open.
	/// </summary>
	public static SacrificeInterfaceType m_interfaceType
	{
		get 
		{
			if(WndBase.GetInstance<WndSacrificeSub>() != null)
				return SacrificeInterfaceType.SUB;
			else if(MasterWnd.GetInstance<WndSacrificeMain>() != null)
				return SacrificeInterfaceType.MAIN;
			else
				return SacrificeInterfaceType.NULL;
		}
	}
	/// <summary>
	/// A new map is built on every read. It skips items with iIndex below 100 and keeps those that
	/// CheckItemForWorship accepts for m_SeleteSacrificeType, keyed by iIndex.
	/// </summary>
	public static XMap<int, System.Object> m_ItemData//道具数据
	{
		get
		{
			XMap<int, System.Object> ItemData = new XMap<int, System.Object>();
            XMap<long, System.ValueType> dict;
           dict = PlayerData.MyData.GetDict(PlayerData.ITEM);
            foreach(KeyValuePair<long,System.ValueType> v in dict )
            {
                CMD_G_ItemData item = (CMD_G_ItemData)v.Value;
				if(item.iIndex < 100)
					continue;
				if(ScriptInfo.CheckItemForWorship(item.iID,m_SeleteSacrificeType) > 0)
					ItemData.Add(item.iIndex,item);
				
			}
			return ItemData;
			
		}
		
	}
    void Awake() { }
	public static void Destroy()
    {
		m_SacrificeData.Clear();
		m_DiamondData.Clear();
		    if (((BuildingTypeEx)BuildingDefine.m_typeDefine[100]).funList.Contains(E_BuildingFunctionType.eSacrifice))
                ((BuildingTypeEx)BuildingDefine.m_typeDefine[100]).funList.Remove(E_BuildingFunctionType.eSacrifice);
	}
}
