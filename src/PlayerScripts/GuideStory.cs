/*
 * Turns plain-text story scripts into guide dialog sequences. A chapter file is read from the
 * persistent data path and cached in a static field. Each script is a block between "<--" and
 * "-->", picked by a header line "@<condition> <numbers>"; further "@" lines inside the block are
 * checked as conditions. CreateStory parses a block's "role:text" lines and an optional closing
 * "$" command into a GuideDialog.Param and shows it. The task, battle and opening entry points
 * pass the Cond value for their event to GuideStoryChapter, which does the lookup and display.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

public class GuideStory
{
    /// <summary>
    /// Chapter name recorded on the last load; it is only set while the cache is empty.
    /// </summary>
    static private string currChapter;
    /// <summary>
    /// Cached text of the loaded chapter. While it is non-empty, ReadChatperByName returns it
    /// without touching the disk.
    /// </summary>
    static string storyContent = null;

    #region const string for Task Step

    /// <summary>
    /// Each named value is a distinct bit. FindStroyScript matches these names as text, through
    /// ToString, against script headers.
    /// </summary>
    public enum Cond
    {
        none = 0,
        触发任务     = 0x01,
        接受任务     = 0x02,
        进行任务     = 0x04,
        达成任务     = 0x08,
        提交任务     = 0x10,
        战斗开始     = 0x20,
        战斗胜利 = 0x40,
        战斗失败 = 0x80,
        战斗平局 = 0x100,
        片头动画 = 0x200, // 开场动画
        开场对话 = 0x400, // 开场对话
    };
    /// <summary>
    /// Maps the condition name in an "@" line to its Cond value, stored boxed as object, so readers
    /// cast it back to int. Looking up a name that is not listed throws KeyNotFoundException.
    /// </summary>
    static public readonly Dictionary<string, object> dictCond = new Dictionary<string, object>()
    {
        {"触发任务", (int)Cond.触发任务},
        {"接受任务", (int)Cond.接受任务},
        {"进行任务", (int)Cond.进行任务},
        {"达成任务", (int)Cond.达成任务},
        {"提交任务", (int)Cond.提交任务},

        {"战斗开始", (int)Cond.战斗开始},
        {"战斗胜利", (int)Cond.战斗胜利},
        {"战斗失败", (int)Cond.战斗失败},
        {"战斗平局", (int)Cond.战斗平局},

        {"片头动画", (int)Cond.片头动画},
        {"开场对话",(int)Cond.开场对话},
    };

    /// <summary>
    /// Maps the command word of a "$" line to the GuideDialog.AfterDlg action that runs after the
    /// dialog. CreateStory casts the boxed int back, and an unlisted word throws
    /// KeyNotFoundException.
    /// </summary>
    static public readonly Dictionary<string, object> dictTodo = new Dictionary<string, object>()
    {
        {"引导任务", (int)GuideDialog.AfterDlg.GuideTask},
        {"提示任务", (int)GuideDialog.AfterDlg.PromptTask},
        {"引导执行任务", (int)GuideDialog.AfterDlg.GuidePerformTask},
        {"提示执行任务", (int)GuideDialog.AfterDlg.PromptPerformTask},
        {"引导完成任务", (int)GuideDialog.AfterDlg.GuideFinishTask},
        {"提示完成任务", (int)GuideDialog.AfterDlg.PromptFinishTask},
        {"引导领取任务", (int)GuideDialog.AfterDlg.GuideTaskReward},
        {"提示领取任务", (int)GuideDialog.AfterDlg.PromptTaskReward},
        {"启动战斗", (int)GuideDialog.AfterDlg.StartBattle},
        {"开启功能", (int)GuideDialog.AfterDlg.UnlockFunction},
        {"开场战斗动画", (int)GuideDialog.AfterDlg.OpeningBattleAnimation},
        {"创建角色", (int)GuideDialog.AfterDlg.CreateRole},
        {"进入副本", (int)GuideDialog.AfterDlg.EnterDuplicate},
    };

    #endregion

    #region private data

    /// <summary>
    /// 一句对话：角色与内容，类似"张三:你好"
    /// </summary>
    public struct Dialog
    {
        public string Role;                // 张三
        public string Content;             // 你好
    }

    #endregion

    /// <summary>
    /// 读章节
    /// </summary>
    /// <param name="strChatper"></param>
    /// <returns></returns>
    static public string ReadChatperByName(string strChatper)
    {
        // The file is read only while the cache is empty. After that the cached text is returned
        // whatever chapter name is passed.
        if (storyContent == null || storyContent == string.Empty)
        {
            string path = Application.persistentDataPath + "/story/";
            if (currChapter != strChatper || string.IsNullOrEmpty(storyContent))
            {
                currChapter = strChatper;
                // With the asset bundle loader singleton present, the file is treated as
                // compressed bytes: it is decompressed by CLZF2 and decoded as UTF-8
                // (ASCIIEncoding.UTF8 is the inherited Encoding.UTF8). Otherwise it is read as
                // plain text. A missing file throws from File.
                if (AssetBundleLoader.Singleton)
                {
                    storyContent = ASCIIEncoding.UTF8.GetString(CLZF2.DllDecompress(File.ReadAllBytes(path + strChatper + ".bytes")));
                }
                else
                {
                    storyContent = File.ReadAllText(path + strChatper + ".bytes");
                }
            }
        }

        return storyContent;
    }

    /// <summary>
    /// 解析剧情脚本
    /// </summary>
    /// <param name="cond">引导条件</param>
    /// <param name="strData">剧本内容</param>
    static public void CreateStory(GuideStory.Cond cond, string strData)
    {
        // Splitting on both CR and LF with empty entries removed copes with CRLF endings and blank
        // lines alike.
        string[] strDialogList = strData.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        GuideDialog.Param param = new GuideDialog.Param();
        param.dlgList = new List<GuideDialog.Dialog>();

        for (int i = 0; i < strDialogList.Length; i++)
        {
            string[] chlidStr = null;
            // "@" lines are condition headers that FindStroyScript leaves inside the returned
            // block; they carry no dialog.
            if (strDialogList[i].StartsWith("@"))
            {
                continue;
            }

            // A "$" line ends parsing, and anything after it is ignored. Its first word picks the
            // after action and an optional second word becomes param. For example, "$开启功能 3" gives
            // after = UnlockFunction and param = 3, while a non-numeric second word makes
            // int.Parse throw.
            if (strDialogList[i].StartsWith("$"))
            {
                chlidStr = strDialogList[i].Substring(1).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (chlidStr != null && chlidStr.Length > 0)
                {
                    param.after = (GuideDialog.AfterDlg)dictTodo[chlidStr[0]];
                    if (chlidStr.Length > 1)
                        param.param = int.Parse(chlidStr[1]);
                }
                break;
            }

            // 处理一句对话（可能是人名:内容）
            string[] strTemp = strDialogList[i].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            // A line without a ':', or with nothing on one side of it, yields fewer than two
            // parts. The error is logged and the method returns without showing anything, dropping
            // the lines already parsed. Only part [1] is used as the text, so anything after a
            // second ':' is not shown.
            if (strTemp.Length < 2)
            {
                Debug.LogError("Story: Parse Script Error.");
                return;
            }

            string strRole = strTemp[0];
            // "%player" becomes CreateLordsPanel.RoleName while PlayerData.MyData is null, and
            // TownMain.MasterName once it exists.
            string strInfo = strTemp[1].Replace("%player", PlayerData.MyData == null ? CreateLordsPanel.RoleName : TownMain.MasterName);
            string strRoleIcon = string.Empty;

            // "主角" stands for the player: the name is resolved as above and the bust follows the
            // occupation. For example, occupation 2 gives "DynamicPrefabs/Bust/bsx_2".
            if (strRole == "主角")
            {
                strRole = PlayerData.MyData == null ? CreateLordsPanel.RoleName : TownMain.MasterName;
                strRoleIcon = "DynamicPrefabs/Bust/bsx_" + (PlayerData.MyData == null ? CreateLordsPanel.RoleOccupation : TownMain.MasterInfo.iOccupation);
            }
            else
            {
                // Other roles may name a bust after '|'. For example, "Guard|npc_01:Halt" gives
                // role "Guard" and icon "DynamicPrefabs/Bust/npc_01"; without '|' the icon stays
                // empty.
                string[] strRoleTemp = strRole.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                strRole = strRoleTemp[0];
                if (strRoleTemp.Length > 1)
                {
                    strRoleIcon = "DynamicPrefabs/Bust/" + strRoleTemp[1];
                }
                else
                {
                    strRoleIcon = string.Empty;
                }
            }

            param.dlgList.Add(GuideDialog.CreateDialog(strRole, strRoleIcon, strInfo, null));
        }

        // Battle-start scripts always end by starting the battle, overriding any "$" action. For
        // this case only, Show also receives true.
        if (cond == GuideStory.Cond.战斗开始)
        {
            param.after = GuideDialog.AfterDlg.StartBattle;
		}

		GuideDialog.Show(param, cond == GuideStory.Cond.战斗开始);
    }

    #region 触发任务

    /// <summary>
    /// 触发一个任务
    /// 会产生一套新的章节对话
    /// </summary>
    /// <param name="taskID"></param>
    static public void ToggleTask(int taskID)
    {
        // GuideStoryChapter fills param by ref and then displays it. When no script matches the
        // task ID, nothing happens.
        GuideDialog.Param param = new GuideDialog.Param();
        if (GuideStoryChapter.FindStroyScript(ref param, Cond.触发任务, taskID))
        {
            GuideStoryChapter.CreateStory(Cond.触发任务, param);
        }
    }

    #endregion 触发任务

    #region 接受任务

    /// <summary>
    /// 成功接受一个任务
    /// 会产生一套新的章节对话
    /// </summary>
    /// <param name="taskID"></param>
    /// <returns></returns>
    static public bool AcceptTask(int taskID)
    {
        GuideDialog.Param param = new GuideDialog.Param();
        // The return value tells the caller whether an accept-task script was found and handed on
        // for display.
        bool retval = GuideStoryChapter.FindStroyScript(ref param, Cond.接受任务, taskID);
        if (retval)
        {
            GuideStoryChapter.CreateStory(Cond.接受任务, param);
        }

        return retval;
    }

    #endregion 接受任务

    #region 达成任务

    /// <summary>
    /// 达成一个任务
    /// 会产生一套新的章节对话
    /// </summary>
    /// <param name="subTaskID">子任务id</param>
    static public void AccomplishSubTask(int subTaskID)
    {
        GuideDialog.Param param = new GuideDialog.Param();
        // The lookup key here is the sub-task ID, not the parent task ID.
        if (GuideStoryChapter.FindStroyScript(ref param, Cond.达成任务, subTaskID))
        {
            GuideStoryChapter.CreateStory(Cond.达成任务, param);
        }
    }

    #endregion 达成任务

    #region 提交任务

    /// <summary>
    /// 完成一个任务
    /// 会产生一套新的章节对话
    /// </summary>
    /// <param name="taskID"></param>
    static public void FinishTask(int taskID)
    {
        GuideDialog.Param param = new GuideDialog.Param();
        if (GuideStoryChapter.FindStroyScript(ref param, Cond.提交任务, taskID))
        {
            GuideStoryChapter.CreateStory(Cond.提交任务, param);
        }
    }

    #endregion 提交任务

    #region 战斗
    /// <summary>
    /// 战斗开始时
    /// </summary>
    static public void StartBattle(int WorldID, int DungeonID)
    {
        GuideDialog.Param param = new GuideDialog.Param();
        // Both IDs are raised by one before lookup, so WorldID 0 and DungeonID 2 are searched as 1
        // and 3. When no script is found, the battle loads at once through LoadBattle; when one is
        // found, the dialog comes first.
        if (GuideStoryChapter.FindStroyScript(ref param, Cond.战斗开始, (WorldID + 1), (DungeonID + 1)))
        {
            GuideStoryChapter.CreateStory(Cond.战斗开始, param);
        }
        else
        {
            DuplicateMessage.LoadBattle();
        }
    }

    /// <summary>
    /// 战斗胜利、失败、平局
    /// </summary>
    /// <param name="Result">1:我方失败 2:我方胜利 3:平局</param>
    static public void FinishBattle(int WorldID, int DungeonID, int Result)
    {
        Cond _cond = Cond.none;

        // Any Result other than 1, 2 or 3 returns before any lookup.
        switch (Result)
        {
            case 2:
                _cond = Cond.战斗胜利;
                break;
            case 1:
                _cond = Cond.战斗失败;
                break;
            case 3:
                _cond = Cond.战斗平局;
                break;
            default:
                return;
        }

        GuideDialog.Param param = new GuideDialog.Param();
        // The same +1 shift as in StartBattle applies to both IDs.
        if (GuideStoryChapter.FindStroyScript(ref param, _cond, (WorldID + 1), (DungeonID + 1)))
        {
            GuideStoryChapter.CreateStory(_cond, param);
        }
    }
    #endregion 战斗

    /// <summary>
    /// 开场对话
    /// </summary>
    /// <param name="step">对话步骤</param>
    static public void OpeningDialog(int step)
    {
        GuideDialog.Param param = new GuideDialog.Param();
        if (GuideStoryChapter.FindStroyScript(ref param, Cond.开场对话, step))
        {
            GuideStoryChapter.CreateStory(Cond.开场对话, param);
        }
    }
    

    /// <summary>
    /// 查找剧本中对话
    /// </summary>
    /// <param name="cond">引导条件</param>
    /// <param name="val">引导值</param>
    /// <returns>符合条件的剧本</returns>
    static private bool FindStroyScript(out string strDlg, Cond cond, params int[] val)
    {
        // The key text is used only for the debug log. For example, val {1, 3} gives " 1 3",
        // logged as "战斗开始 1 3".
        string strKey = string.Empty;
        foreach (int value in val)
        {
            strKey = strKey + " " + value;
        }
        Debug.Log(cond.ToString()  + strKey);
        strDlg = null;

        // 读章节
        string strAllStory = ReadChatperByName("Chapter-1");
        // 解析每个引导剧本内容
        int findIndex = 0;      // find的开始位置
        int endIndex = 0;   // find的结束位置
        string tempStory;   // 每个任务清单
        strDlg = null;      // 返回值剧本

        // Each pass takes the next "<--"…"-->" block. No further "<--", or a block with no closing
        // "-->", ends the search with false.
        for (; ; )      // 这个循环的目的在与找到所有任务清单
        {
            findIndex = strAllStory.IndexOf("<--", findIndex);   // <-- 剧本的开始
            if (findIndex < 0)
            {
                // 此任务对话已经找完，退出
                break;
            }

            findIndex += "<--".Length;                      // <--标记的长度
            endIndex = strAllStory.IndexOf("-->", findIndex);  // 本次剧本的结束
            if (endIndex < 0)
            {
                break;
            }

            tempStory = strAllStory.Substring(findIndex, endIndex - findIndex).Trim();
            // Cond.ToString yields the enum name, so the search is for text such as "@接受任务". From
            // here findIndex is an offset inside tempStory; every rejecting branch resets it to
            // endIndex so the next pass starts after this block.
            findIndex = tempStory.IndexOf("@" + cond);
            if (findIndex < 0)
            {
                // 没有本条件下的剧本
                findIndex = endIndex;
                continue;
            }

            // 检查每个引导对话起始条件
            int findIndex1 = tempStory.IndexOf("\n", findIndex);
            // The header runs from the "@" to the next line break, trimmed. The block needs a line
            // break after the header line for this Substring to have a valid length.
            string cond1 = tempStory.Substring(findIndex, findIndex1 - findIndex).Trim();
            string[] lt1 = cond1.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // The header must carry exactly as many numbers as val, equal in order. For example,
            // val {5} matches "@接受任务 5" but not "@接受任务 5 1" or "@接受任务 6". A non-numeric token
            // makes int.Parse throw.
            if (val.Length != (lt1.Length - 1))
            {
                // 条件开始参数不匹配
                findIndex = endIndex;
                continue;
            }
            else
            {
                bool bRet1 = true;
                for (int k = 1; k < lt1.Length; k++)
                {
                    if (val[k - 1] != int.Parse(lt1[k]))
                    {
                        bRet1 = false;
                        break;
                    }
                }
                if (!bRet1)
                {
                    findIndex = endIndex;
                    continue;
                }
            }

            string[] strLine = tempStory.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (strLine == null)
            {
                // 剧情为空
                findIndex = endIndex;
                continue;
            }
            
            // 检查任务清单条件
            for (int i = 1; i < strLine.Length; i++)
            {
                // From the second line on, every "@" line is an extra condition for CheckCond. One
                // failing condition ends the whole search with false instead of moving on to later
                // blocks.
                if (strLine[i].StartsWith("@"))
                {
                    lt1 = strLine[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    int[] para = new int[lt1.Length - 1];
                    string str = string.Empty;
                    for (int n = 1; n < lt1.Length; n++)
                    {
                        para[n - 1] = int.Parse(lt1[n]);
                        str = str + " " + para[n - 1];
                    }
                    // The leading "@" is stripped and the remaining name is looked up in dictCond,
                    // which throws for unknown names.
                    if (!CheckCond((int)dictCond[lt1[0].Substring(1)], para))
                    {
                        return false;
                    }
                }
            }

            // The returned text is the whole trimmed block, header and "@" lines included.
            // CreateStory skips those lines when building dialogs.
            strDlg = tempStory;

            return true;
        }

        return false;
    }

    /// <summary>
    /// 检查剧情清单中剧情对话触发条件，只对登录状态下有效
    /// </summary>
    /// <param name="cond">条件</param>
    /// <param name="val">参数</param>
    /// <returns>是否满足条件</returns>
    public static bool CheckCond(int cond, int[] val)
    {
        // Only 进行任务 with exactly one parameter can pass: it is true when that task ID is a key in
        // TASKS.m_taskData. Every other condition or parameter count returns false, so a script
        // containing one is never returned.
        switch ((Cond)cond)
        {
            case Cond.进行任务:
                {
                    if (val != null && val.Length == 1)
                    {
                        return TASKS.m_taskData.ContainsKey(val[0]);
                    }
                    break;
                }
            default:
                break;
        }

        return false;
    }
}
