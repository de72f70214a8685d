/*
 * Holds compile-time integer constants for fixed field lengths and fixed counts. The lengths cover
 * names, descriptions, paths, mail text and product names. The counts cover star levels, tower
 * areas, checkpoints and formation slots, the boss ranking size and inspire kinds. None is
 * computed; each is a literal, and const values are built into every place that reads them.
 */
using UnityEngine;

public class ExportFile
{
    public const int NAME_LENEX = 32;                       // 名字长度=32 
    public const int DESCR_LENEX = 256;                     // 描述长度=256
    public const int NOTE_LENEX = 2;                        // 位长度
    public const int FILE_PATH_LENEX = 256;                 // 文件路径长度256
    public const int REGION_LENEX = 16;                     // 中文
    public const int TASK_NAME_LENEX = 32;                  // 任务名长度32
    public const int TASK_LEVEL_LENEX = 32;                 // 任务等级32
    public const int PET_LIST_LENEX = 8;                    //灵兽出战列表长度8
    public const int PET_NAME_LENEX = 32;                   //灵兽名字长度32
    public const int SCENE_SHADE_LENEX = 8;                 // 场景滤镜长度8
    public const int EMAIL_CONTENT_LENEX = 256;             // 邮件内容长度256
    public const int PRODUCT_LENEX = 128;                   // 商品名字128
    /// <summary>
    /// Same value as NAME_LENEX but an independent constant; changing one leaves the other at 32.
    /// </summary>
    public const int NAME_SIZE = 32;                        // 名字长度=32 
    /// <summary>
    /// Sized for the whole joined string, so the ids plus their separators must fit in 256
    /// together.
    /// </summary>
    public const int PRI_LIST_LENEX = 256;                  //优先购买商品列表,每个商品id用 | 隔开 
    public const int VIP_GRADE_LIST = 16;                   //Vip等级购买对应商品id数量16
    public const int CIVIL_NAME_LENEX = 32;                 //名号
    public const int EVENT_NAME_DESC = 128;                 //事件描述
    public const int STAR_LEVEL = 10;                       // 星级10档
    public const int WORSHIP_LENEX = 16;                    // 膜拜长度16
    public const int RESOURCEGRAB_AREA_LENEX = 5;           // 洞府抢夺区域长度5
    public const int RESOURCEGRAB_SCENE_LENEX = 10;         // 洞府抢夺场景长度10
    public const int RESOURCEGRAB_SPOT_LENEX = 1000;        // 洞府抢夺关卡长度1000
    public const int TURNTABLE_ITEM_COUNT = 14;             //转盘配置数量 14
    public const int TOWER_AREA_COUNT = 10;                   //元素之塔 - 领域数量
    public const int TOWER_CHECKPOINT_COUNT = 100;            //元素之塔 - 关卡数量
    /// <summary>
    /// TOWER_SLOT_NUM and TEAM_ATTR_TYPES are both 6 but separate constants; nothing ties them
    /// together.
    /// </summary>
    public const int TOWER_SLOT_NUM = 6;                    //元素之塔阵型格子数
    public const int TEAM_ATTR_TYPES = 6;                   //阵型增加的属性一共有多少种类型
    public const int TEAM_RES_CNT = 4;                      //阵型1种需要消耗多少种资源
    public const int TEAM_ITEM_CNT = 2;                     //阵型1种需要消耗多少种物品
    public const int WORLD_BOSS_TOP_NUM = 10;               //世界BOSS - TOP统计数量
    public const int CS_INSPIRE_NUM = 4;                    //组队竞技鼓舞种类
}
