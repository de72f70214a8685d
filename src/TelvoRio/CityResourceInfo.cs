/*
 * Static lookup data for the city UI: sprite names for resource icons, and tables that turn
 * numeric codes into display strings. The icon constants feed m_noIDIcon, which maps a resource
 * type code to its sprite name. The failure tables map a result code to a Chinese message, and the
 * two VIP tables map a tier or card-length code to a name string.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityResourceInfo  {

//国家资源

    public static readonly string UI_ICON_GOLD = "icon_jinbi";
    public static readonly string UI_ICON_FOOD = "icon_shiwu";
    public static readonly string UI_ICON_CIVIL = "icon_xiaolian";
    public static readonly string UI_ICON_WORKER = "icon_gongren1";
    public static readonly string UI_ICON_DIAMOND = "icon_zuanshi";

    //资源建筑生产资源

    public static readonly string UI_ICON_WOOD = "icon_mucai";
    public static readonly string UI_ICON_STONE = "icon_shicai";
    public static readonly string UI_ICON_IRON = "icon_tiekuang";
    public static readonly string UI_ICON_XP = "txt_exp";
    public static readonly string UI_ICON_HARVEST = "icon_shiqu";
    public static readonly string UI_ICON_POTENTIAL = "icon_qianneng";

    /// <summary>
    /// Same sprite name as UI_ICON_CIVIL, so codes 1 and 4 in m_noIDIcon show the same icon.
    /// </summary>
    public static readonly string UI_ICON_SOUL = "icon_xiaolian";
    public static readonly string UI_ICON_PRESTIGE = "icon_shengwang";
    public static readonly string UI_ICON_STAMINA = "icon_tili";
    /// <summary>
    /// Entries are not in key order; only codes 0, 1, 2 and 4 have icons.
    /// </summary>
    public static XMap<int, string> m_noIDIcon = new XMap<int, string>{
        {2,UI_ICON_FOOD},
        {1,UI_ICON_CIVIL},
        {0,UI_ICON_GOLD},
        {4,CityResourceInfo.UI_ICON_SOUL},
        

    };
    public static List<int> m_fireEventID = new List<int> 
    { 
        2,3
    };
    
    public static XMap<int,string> m_strRegionUnlockFail = new XMap<int,string>(){
            {0,"用户已解锁"},
            {1,"区域不存在"},
            {2,"没有邻接区域开发"},
            {3,"领主等级不够"},
            {4,"金币不足"},
            {5,"钻石不足"}
    };
    /// <summary>
    /// Keys start at 0 here and in m_strRegionUnlockFail, but at 1 in m_strProductFail,
    /// m_strVipType, m_strVipTime and m_upgradeError.
    /// </summary>
    public static XMap<int, string> m_strTaskRequestFail = new XMap<int, string>(){
            {0,"背包空间不足\n请先整理背包后再领取奖励哦!亲"},
            {1,"钻石不足"},
            {2,"任务未完成"}
    };
    public static XMap<int, string> m_strProductFail = new XMap<int, string>(){
            {1,"目前正在执行事件"},
            {2,"目前正在生产"},
            {3,"还不能收获，需要等待"},
            {4, "工人不足" },
            {5,"生产类型错误（可能是生产类型没有开启）"},
            {6,"体力值不足"},
            {7, "建筑升级    "},
            {8,"建筑事件中"},
            {9, "背包空间不足"},
	        {10,"钻石不足"},
	        {11,"金币不足"}
    };
    /// <summary>
    /// m_strVipType and m_strVipTime both use keys 1 to 3, and each value is a name string, not
    /// message text.
    /// </summary>
    public static XMap<int, string> m_strVipType = new XMap<int, string>(){
            {1,"txt_baijin"},
            {2,"txt_zuanshi"},
            {3,"txt_zhizhun"}
    };
    public static XMap<int, string> m_strVipTime = new XMap<int, string>(){
            {1,"txt_yueka"},
            {2,"txt_jika"},
            {3,"txt_bannianka"}
    };
    /// <summary>
    /// Codes 3 and 9 have no entry, so those codes find no message here.
    /// </summary>
    public static XMap<int, string> m_upgradeError = new XMap<int, string>(){
            {1, "文明等级" },
	        {2,"领主等级"},
	        {4,"工人不足"},
	        {5,"钻石不足"},
	        {6,"食物不足"},
	        {7,"金币不足"},
	        {8,"db网络错误"},
		    {10,"建筑到了最高级了"},
	        {11,"建筑正在升级"},
	        {12,"建筑生产中"},
	        {13,"建筑有事件"},
	        {14,"道具不足"},
	        {15,"超过了图腾等级"},
	        {16,"超过了领主等级"},
	        {17,"任务未完成"},
    };
}
