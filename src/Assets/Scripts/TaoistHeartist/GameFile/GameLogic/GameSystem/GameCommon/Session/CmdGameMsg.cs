/*
 * Builds, once in the static constructor, the table CmdMap, which maps a (main, sub) message key
 * to a list of groups. Each group is a list of further (main, sub) keys. Keys are NetKey values
 * made through MakeValue, either from CMD_GAME enum members or from raw uint numbers. The table is
 * filled in a local dictionary and published only after every entry is added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//Main 与 它下面的 Sub 的映射
internal class CmdGameMsg
{
    /// <summary>
    /// readonly fixes only the reference; the dictionary and its inner lists can still be changed
    /// through CmdMap. A newly built NetKey finds an entry only if NetKey compares by value.
    /// </summary>
    public static readonly Dictionary<System.Object, List<List<object>>> CmdMap;

    /// <summary>
    /// Dictionary.Add throws on an equal key, which here would fail type initialization and make
    /// CmdMap unusable; each entry needs a distinct (main, sub) pair.
    /// </summary>
    static CmdGameMsg()
    {
         //Map映射
        Dictionary<System.Object, List<List<object>>> map = new Dictionary<System.Object, List<List<object>>>();

        //////////////////////////////////////////////////////////////////////////

        map.Add(MakeValue(CMD_GAME.MAIN_G_ENTER_ENV, 0),//标记数据
                new List<List<System.Object>>() {
                    new List<System.Object>(){
                        // The key above passes a literal 0 as sub; literal zero converts to any
                        // enum, so the CMD_GAME overload is chosen. This first group holds three
                        // keys, the second only one.
                        MakeValue(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_SIGN_INFO),
                        MakeValue(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_MASTER_INFO),
                        MakeValue(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ENTER_FINISH)
                    },  
                    new List<System.Object>() { 
                        MakeValue(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ENTER_FAIL)
                    } 
                }
            );

        //////////////////////////////////////////////////////////////////////////
        map.Add(MakeValue(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_ENTER_SCENE),
                new List<List<System.Object>>() {
                    new List<object>(){ 
                        // Groups can come from a different main than their key, here
                        // fighting-event messages under a duplicate-event key; the PVP entry below
                        // reuses the same two fighting groups.
                        MakeValue(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_REWARD) 
                    },  
                    new List<object>(){ 
                        MakeValue(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_ERROR) 
                    },
                    new List<object>(){ 
                        MakeValue(CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_SCENE_ERROR)
                    }
                }
            );

        map.Add(MakeValue(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_FIGHTING),//PVP战斗
                new List<List<System.Object>>() {
                    new List<object>(){ 
                        MakeValue(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_REWARD) 
                    },  
                    new List<object>(){ 
                        MakeValue(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_FIGHTING_ERROR) 
                    },
                    new List<object>(){ 
                        MakeValue(CMD_GAME.MAIN_G_PVP_EVENT, CMD_GAME.SUB_G_PVP_ERROR_INFO)
                    }
                }
            );//

        //元素之塔
        map.Add(MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_APPLY),//开始叛军领域
                new List<List<System.Object>>()
                {
                    new List<object>()
                    {
                        MakeValue(CMD_GAME.MAIN_G_FIGHTING_EVENT, CMD_GAME.SUB_G_TOWER_CP_PASS_PVP)
                    },
                    new List<object>()
                    {
                        MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_SUC)
                    },
                    new List<object>()
                    {
                        MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_ELEMENT_TOWER_OCCUPY_LOSE)
                    }
                }
            );//

        // Keys sharing MAIN_G_ELEMENT_TOWER stay separate because their subs differ.
        map.Add(MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_APPLY),//开始叛军 - 通关
                new List<List<System.Object>>()
                {
                    new List<object>()
                    {
                        MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_APPLY_FAIL)
                    },
                    new List<object>()
                    {
                        MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_PASS_SUC)
                    }
                }
            );//

        map.Add(MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_RAIDS),//发送扫荡给服务器
                new List<List<System.Object>>()
                {
                    new List<object>()
                    {
                        MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_RAIDS_FAIL)
                    },
                    new List<object>()
                    {
                        MakeValue(CMD_GAME.MAIN_G_ELEMENT_TOWER, CMD_GAME.SUB_G_TOWER_RAIDS_SUC)
                    }
                }
            );//

        //////////////////////////////////////////////////////////////////////////
        #region 非服务端配置单步验证
        map.Add(MakeValue(0x4e21, 0x33),//标记数据
                new List<List<System.Object>>()
                {
                    new List<System.Object>()
                    {
                        // These entries use the uint overload, so the numbers go into NetKey
                        // directly without a CMD_GAME member.
                        MakeValue(0x4e21, 0x3A)
                    },
                    new List<System.Object>()
                    {
                        MakeValue(0x4e21, 0x39)
                    }
                }
            );
        #endregion
        CmdMap = map;
    }

    public static NetKey MakeValue(uint a, uint b)
    {
        return new NetKey(a, b);
    }

    /// <summary>
    /// Casts each enum member to uint and defers to the uint overload, so both overloads produce
    /// the same NetKey for equal numbers.
    /// </summary>
    public static NetKey MakeValue(CMD_GAME a, CMD_GAME b)
    {
        return MakeValue((uint)a, (uint)b);
    }
}
