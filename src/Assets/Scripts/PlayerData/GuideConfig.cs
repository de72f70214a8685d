/*
 * Builds step-by-step on-screen guides that point the player at UI objects. Each public method
 * unpacks its boxed info argument into ids, indices or task parameters and, in most cases, clears
 * the static GuideArrow queue. It then inserts steps, each a hierarchy path plus the message to
 * send (OnClick, OnDrag, OnDrop, OnLongpress, OnDoubleclick, or an Auto call such as LocateSlot),
 * and finishes with Launch, Ready or RunSingle. Many also centre the city view on the target
 * through ScenceMoveScript. When bOpenWnd is true, most guides that read it create the target
 * window through MasterWnd instead of queuing the clicks that reach it from the main screen. The
 * task-driven variants turn G_TaskSystem parameters into ids and hand off to the basic guides, and
 * failed preconditions produce a Toast or MessageBox instead of a queue.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 客户端引导配置表
/// </summary>
public class GuideConfig
{
    #region 引导跳转代理
    /// <summary>
    /// 代理
    /// </summary>
    /// <param name="param">代理参数</param>
    /// <param name="bOpenWnd">true:直接寻找界面 false:先打开父窗口界面 否则无法找到子界面</param>
    public delegate void GuideDelegate(object param, bool bOpenWnd);
    #endregion
    /// <summary>
    /// Payload for GuideDungeon and GuideTeamDungeon. world and scene are used as raw indices in UI
    /// paths and, plus one, in the fighting-scene lookup. bRaids picks trusteeship over battle, and
    /// bElite picks the hard difficulty.
    /// </summary>
    public struct InfoDungeon
    {
        public int world;
        public int scene;
        public bool bRaids;
        public bool bElite;
        public InfoDungeon(int w, int s, bool br, bool be)
        {
            world = w;
            scene = s;
            bRaids = br;
            bElite = be;
        }
    }
    /// <summary>
    /// Payload for GuideEquipEmbed. equip and gem are entry indices under the embed window's Panel
    /// - Entries list, and slot is the number appended to "Slot ".
    /// </summary>
    public struct InfoEmbed
    {
        public int equip;
        public int gem;
        public int slot;
        public InfoEmbed(int e, int g, int s)
        {
            equip = e;
            gem = g;
            slot = s;
        }
    }
    /// <summary>
    /// Payload for GuideEquipInherit. src is dragged onto SlotParent and dst onto SlotChild, both
    /// as entry indices in the inherit window.
    /// </summary>
    public struct InfoInherit
    {
        public int src;
        public int dst;
        public InfoInherit(int s, int d)
        {
            src = s;
            dst = d;
        }
    }
    #region 可以改动的引导配置
    /// <summary>
    /// info is ignored. Without bOpenWnd the steps run from the portrait icon through the master
    /// frame to the upgrade button and are launched. With bOpenWnd the rank window is created
    /// directly and only the upgrade button is queued.
    /// </summary>
    public static void GuideRankUpgrade(object info, bool bOpenWnd = false)
    {
        GuideArrow.Clear();
        if (!bOpenWnd)
        {
            GuideArrow.Insert(GuideStatus.Success, "PanelUI/TOPLEFT/GOPortrait/FullInfo/GOIcon/Icon - Master", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "MasterFrame/Button2", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "WndRank/GONext/btnUpgrade", "OnClick");
            GuideArrow.Launch();
        }
        else
        {
            MasterWnd.Create("WndRank");
            // An empty-path OnClick step leads the queue here, as in many of the guides below that
            // end with Ready instead of Launch.
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "WndRank/GONext/btnUpgrade", "OnClick");
            GuideArrow.Ready(); 
        }        
    }

    //for 7 8 9
    public static void GuideArmyTrain(object info, bool bOpenWnd = false)
    {
        // info must box an int, otherwise the unboxing throws. The value is appended to pnClip/ to
        // pick the troop tab, so 2 gives "pnClip/2".
        int iType = (int)info;  //兵种类型Btype 1~3
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        if (!bOpenWnd)
        {
            // From the city, the barracks building is tapped with a vertical arrow. Then the
            // function-list child named by the integer value of eTrainSoldier is tapped.
            GuideArrow.Insert(GuideStatus.Success, "PanelGame/City/BuildingList/8Binying", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
            GuideArrow.Insert(GuideStatus.Success, "BtList/" + ((int)E_BuildingFunctionType.eTrainSoldier).ToString(), "OnClick");
        }
        else { MasterWnd.Create("WndArmyTrain"); }

        // Both branches meet here, so the tab and train-button steps are queued whether the window
        // was reached by clicks or created directly.
        GuideArrow.Insert(GuideStatus.Success, "pnClip/" + iType, "OnClick");

        GuideArrow.Insert(GuideStatus.Success, "WndArmyTrain/btnTrain", "OnClick");        
        GuideArrow.Ready();
        
        // The centring runs in both branches, including when the window was created directly.
        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("PanelGame/City/BuildingList/8Binying"));
    }

    //for 7 8 9
    public static void GuideArmyAdvance(object info, bool bOpenWnd = false)
    {
        int iType = (int)info; //兵种类型Btype 1~3
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        if(!bOpenWnd)
        {
            GuideArrow.Insert(GuideStatus.Success, "PanelGame/City/BuildingList/8Binying", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
            GuideArrow.Insert(GuideStatus.Success, "BtList/" + ((int)E_BuildingFunctionType.eTrainSoldier).ToString(), "OnClick");
        }
        else { MasterWnd.Create("WndArmyTrain"); }

        GuideArrow.Insert(GuideStatus.Success, "pnClip/" + iType, "OnClick");
        // Same route as GuideArmyTrain up to the troop tab. It then taps the upgrade button and
        // the upgrade button of the ArmyDlgUpgrade dialog.
        GuideArrow.Insert(GuideStatus.Success, "WndArmyTrain/btnUpgrade", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "ArmyDlgUpgrade/btnUpgrade", "OnClick");
        GuideArrow.Ready();

        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("PanelGame/City/BuildingList/8Binying"));
    }




    /// <summary>
    /// 副本引导
    /// </summary>
    /// <param name="info"></param>
    public static void GuideDungeon(object info, bool bOpenWnd = false)
    {
		UnityEngine.Debug.LogError("111=============");
        // info must box an InfoDungeon; unboxing any other type throws InvalidCastException.
        InfoDungeon idg = (InfoDungeon)info;
        int world = idg.world;
        int scene = idg.scene;
        bool raids = idg.bRaids;
        bool elite = idg.bElite;

        // GuideScene returns a route code. The switch below handles 1, 2 and 3 and logs any other
        // value, while codes 1 and 3 also get the dungeon-map button as their first step.
        int iType = DuplicateScenario.GuideScene(world, scene);
        GuideArrow.Clear();

        //先打开副本地图
        if (iType == 1 || iType == 3)
        {
            GuideArrow.Insert(GuideStatus.Success, "BOTTOMRIGHT/ButtonFuben", "OnClick");
        }

        // The icon child is named by the raw scene index, so scene 4 gives "EnemyMap/4/Button -
        // Icon".
        GuideArrow.Insert(GuideStatus.Success, "EnemyMap/" + scene.ToString() + "/Button - Icon", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
        //扫荡只有普通副本才有
        if (elite)
        {
            // Elite runs always switch to the hard tab before battling.
            GuideArrow.Insert(GuideStatus.Success, "WndEnemyInfo/Difficulty/Hard/Hard", "OnClick");
        }
        else
        {
			G_FightingScene xFightInfo = new G_FightingScene();
			// The lookup takes world and scene one higher than the payload, so world 0, scene 4 is
			// read as 1, 5. The Normal tab is tapped only when that scene has more than one
			// difficulty.
			ScriptInfo.GetFightingScene(world+1, scene+1, 0, ref xFightInfo);
			if (xFightInfo.iDifficultyNum > 1)
			{
				GuideArrow.Insert(GuideStatus.Success, "WndEnemyInfo/Difficulty/Normal/Normal", "OnClick");
			}
        }

        // Elite runs and runs without bRaids go to the battle button. Only a non-elite run with
        // bRaids set uses trusteeship, which adds a second confirm button.
        if (!raids || elite)
        {
            GuideArrow.Insert(GuideStatus.Success, "WndEnemyInfo/Button - Battle", "OnClick");            
        }        
        else
        {
            GuideArrow.Insert(GuideStatus.Success, "WndEnemyInfo/Button - Trusteeship", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "WndTrusteeship/Buttons/Button - Trusteeship", "OnClick");
        }

        switch (iType)
        {
            case 1:
                {
                    // Code 1 readies the queue and then sends OnClick straight to the same map
                    // button that the first queued step names.
                    GuideArrow.Ready();
                    GameObject.Find("BOTTOMRIGHT/ButtonFuben").SendMessage("OnClick");
                    break;
                }
            case 2:
                {
                    // Code 2 has no map-button step. It launches and tells the scenario
                    // background's SceneMove which scene to aim at.
                    GuideArrow.Launch();
                    SceneMove xSM = GameObject.Find("PanelScenario/Panel - BG").GetComponent<SceneMove>();
                    xSM.SetAimSceneID(scene);
                    break;
                }
            case 3:
                {
                        // Code 3 only readies the queue, leaving the map button as its first step.
                        GuideArrow.Ready();
                    break;
                }
            default:
                {
                    Debug.LogError("副本引导出错，错误码=" + iType);
                    break;
                }
        }
    }

    /// <summary>
    /// 副本引导
    /// </summary>
    /// <param name="info"></param>
    public static void GuideTeamDungeon(object info, bool bOpenWnd = false)
    {        
        // Only scene and bElite are read. bOpenWnd chooses between tapping the team-dungeon button
        // and creating the window through CreateNew.
        InfoDungeon idg = (InfoDungeon)info;
        int scene = idg.scene;
        bool elite = idg.bElite;

        GuideArrow.Clear();
        if (!bOpenWnd)
        {
            GuideArrow.Insert(GuideStatus.Success, "BOTTOMRIGHT/ButtonTeamDuplicate", "OnClick");
        }
        else
        {
            MasterWnd.CreateNew("TeamDuplicate/WndTeamDuplicate");
        }
        //创建队伍
        GuideArrow.Insert(GuideStatus.Success, "WndTeamDuplicate/Operate/Button - Create", "OnClick");
        
        //选择副本
        if (elite)
        {
            // List children are zero-based while scene is one-based, so scene 3 selects
            // "SceneList/2". For elite runs the difficulty child "1" of that scene is tapped
            // before the scene itself.
            GuideArrow.Insert(GuideStatus.Success, "WndTeamDuplicate/PanelTeamMap/SceneList/" + (scene-1) + "/Difficulty/1", "OnClick");
        }
        GuideArrow.Insert(GuideStatus.Success, "WndTeamDuplicate/PanelTeamMap/SceneList/" + (scene - 1), "OnClick");

        //邀请好友
        GuideArrow.Insert(GuideStatus.Success, "WndTeamRoom/Operate/Button - Invite", "OnClick");

        //邀请好友
        GuideArrow.Insert(GuideStatus.Success, "WndTeamRoom/WndInvite/ButtonUp/27", "OnClick");

        // Launch is used in both branches, including after the window was created directly.
        GuideArrow.Launch();
    }

    /// <summary>
    /// 天赋引导
    /// </summary>
    /// <param name="info"></param>
    public static void GuideTalentLearn(object info, bool bOpenWnd = false)
    {
        // Without bOpenWnd the steps go portrait, learn button, exit, and are launched. With it,
        // the talent window is created and the learn and exit steps follow an empty leading step,
        // then the queue is readied.
        GuideArrow.Clear();
        if (!bOpenWnd)
        {
            GuideArrow.Insert(GuideStatus.Success, "PanelUI/TOPLEFT/GOPortrait/FullInfo/GOIcon/Icon - Master", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "WndTalent/pnFg/GONeed/Button - Learn", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "FullFrame/Button - Exit", "OnClick");
            GuideArrow.Launch();
        }
        else
        {
            MasterWnd.Create("WndTalent");
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "WndTalent/pnFg/GONeed/Button - Learn", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "FullFrame/Button - Exit", "OnClick");
            GuideArrow.Ready();
        }
    }

    /// <summary>
    /// 阵型引导
    /// </summary>
    /// <param name="info"></param>
    public static void GuideArrayEnbattle(object info, bool bOpenWnd = false)
    {
        // info is a boxed int entry index. 0 only points at the array button through RunSingle,
        // while any other value queues a drag of that entry onto array position 0 followed by the
        // exit button.
        int slot = (int)info;        
        if (slot == 0)
        {
            GuideArrow.RunSingle(GuideStatus.Success, "BOTTOMRIGHT/Button - Array", "OnClick", 6);
        }
        else
        {
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "BOTTOMRIGHT/Button - Array", "OnClick", 6);
            // OnDrag on the entry followed by OnDrop on position 0 makes up one drag-and-drop
            // gesture in that order.
            GuideArrow.Insert(GuideStatus.Success, "WndArray/Panel - Entries/" + slot.ToString(), "OnDrag");
            GuideArrow.Insert(GuideStatus.Success, "WndArray/GOArray/0", "OnDrop");
            GuideArrow.Insert(GuideStatus.Success, "WndArray/FullFrame/Button - Exit", "OnClick");
            GuideArrow.Launch();
        }
    }

    /// <summary>
    /// 装备锻造
    /// </summary>
    /// <param name="info"></param>
    public static void GuideEquipSmithing(object info, bool bOpenWnd = false)
    {
        // This guide always starts from the city and never reads bOpenWnd.
        int slot = (int)info;
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "PanelGame/City/BuildingList/12Tiejiangpu", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
        GuideArrow.Insert(GuideStatus.Success, "BtList/"+ 21, "OnClick");
        
        // Slot 0 means no entry was given. The entry child then comes from
        // MasterData.HasItemOfType, whose result is appended as the child name.
        if (slot == 0)
        {
            GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndSmithing/Panel - Entries/" + MasterData.HasItemOfType(4, ScriptInfo.ITEM_SLOT_WEAPON), "OnClick");
        }
        else
        {
            // A nonzero slot is used directly as the entry child, so 3 gives "Panel - Entries/3".
            GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndSmithing/Panel - Entries/" + slot, "OnClick");
        }


        GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndSmithing/Button - Smithing", "OnClick");
        GuideArrow.Ready();

        // The blacksmith building is centred after the queue is readied.
        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("PanelGame/City/BuildingList/12Tiejiangpu"));
    }

    /// <summary>
    /// 装备打孔
    /// </summary>
    /// <param name="info"></param>
    public static void GuideEquipPunch(object info, bool bOpenWnd = false)
    {
        int item = (int)info;
        // Returns with a toast, before the queue is touched, when the id is 0 or the player's item
        // data has no such entry.
        if (item == 0 || !PlayerData.MyData.hasData(PlayerData.ITEM, item))
        {
            // 无法获取引导路线
            Toast.Show("没有打孔装备");
            return;
        }

        // The item's key locates its equipment record. A record whose key is 0 leaves slot at 0,
        // so the last step points at "Slot 0".
        CMD_G_ItemData itemData = PlayerData.MyData.GetData<CMD_G_ItemData>(PlayerData.ITEM, item);
        CMD_G_EquipData equipData = PlayerData.MyData.GetData<CMD_G_EquipData>(PlayerData.EQUIP, itemData.key);
        int slot = 0;
        if (equipData.key != 0)
        {
            slot = equipData.nSlot;
        }

        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "City/BuildingList/12Tiejiangpu", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
        GuideArrow.Insert(GuideStatus.Success, "SmithyFrame/Button1", "OnClick");
        // The entry child is the item's iIndex, not the id that was passed in.
        GuideArrow.Insert(GuideStatus.Success, "Panel - Entries/" + itemData.iIndex, "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "GOGemSlots/Slot " + slot, "OnClick");
        GuideArrow.Ready();

        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("PanelGame/City/BuildingList/12Tiejiangpu"));
    }

    /// <summary>
    /// 装备宝石镶嵌
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideEquipEmbed(object info, bool bOpenWnd = false)
    {
        InfoEmbed infoEmbed = (InfoEmbed)info;
        int equip = infoEmbed.equip;
        int gem = infoEmbed.gem;
        int slot = infoEmbed.slot;

        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "PanelGame/City/BuildingList/12Tiejiangpu", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
        GuideArrow.Insert(GuideStatus.Success, "SmithyFrame/Button1", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndEmbed/Panel - Entries/" + equip, "OnClick");
        // After the equipment entry, the gem toggle is tapped. The gem entry is then long-pressed
        // and dropped on the numbered slot, so slot 2 gives "GOGemSlots/Slot 2".
        GuideArrow.Insert(GuideStatus.Success, "GOCheck/btnGem", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndEmbed/Panel - Entries/" + gem, "OnLongpress");
        GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndEmbed/GOGemSlots/Slot " + slot, "OnDrop");
        GuideArrow.Ready();

        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("PanelGame/City/BuildingList/12Tiejiangpu"));
    }

    /// <summary>
    /// 装备继承
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideEquipInherit(object info, bool bOpenWnd = false)
    {
        InfoInherit infoInherit = (InfoInherit)info;
        int src = infoInherit.src;
        int dst = infoInherit.dst;

        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "PanelGame/City/BuildingList/12Tiejiangpu", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
        GuideArrow.Insert(GuideStatus.Success, "BtList/"+ 23, "OnClick");
        // Two drag gestures run in order: src onto SlotParent, then dst onto SlotChild, then the
        // inherit button. Swapping the payload fields swaps which entry lands in which slot.
        GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndInherit/Panel - Entries/" + src, "OnLongpress");
        GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndInherit/SlotParent", "OnDrop");
        GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndInherit/Panel - Entries/" + dst, "OnLongpress");
        GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndInherit/SlotChild", "OnDrop");
        GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndInherit/Button - Inherit", "OnClick");
        GuideArrow.Ready();

        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("PanelGame/City/BuildingList/12Tiejiangpu"));
    }

    /// <summary>
    /// 装备强化
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideEquipForge(object info, bool bOpenWnd = false)
    {
        int slot = (int)info;
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "PanelGame/City/BuildingList/12Tiejiangpu", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
        // Opens the blacksmith function child 22 and switches to the frame's third button. It then
        // taps the entry for slot and the normal forge button.
        GuideArrow.Insert(GuideStatus.Success, "BtList/"+ 22, "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndSmithing/SmithyFrame/Button3", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndForge/Panel - Entries/" + slot, "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/WndForge/GOCostNormal/Button - NormalForge", "OnClick");
        GuideArrow.Ready();

        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("PanelGame/City/BuildingList/12Tiejiangpu"));
    }

    /// <summary>
    /// 装备制作
    /// </summary>
    public static void GuideEquipCompose(object info, bool bOpenWnd = false)
    {
        int iSlot = (int)info;

        // A slot of 0 shows the message and launches without clearing or inserting steps. Any
        // other value is a bag slot number.
        if (iSlot == 0)
        {
            //已经做了最简单引导，没有则提示文本
            MessageBox.Show(MessageBox.MB.OK, "亲，您没有制作书哦，可以通过副本或商店获得");            
            
            GuideArrow.Launch();
        }
        else
        {
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "Button - Item", "OnClick", 6);
            // LocateSlot is queued as an Auto step with the slot number before the slot itself is
            // tapped, so iSlot 15 then taps "Panel - Slots/15". The book's use button and the
            // design button follow.
            GuideArrow.Insert(GuideStatus.Auto, "WndItem", "LocateSlot", iSlot);
            GuideArrow.Insert(GuideStatus.Success, "WndItem/Panel - Slots/" + iSlot, "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "WndItem/pnUnit/ItemTip/btnUse", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "WndDesign/GOMain/btnDesign", "OnClick");
            GuideArrow.Launch();
        }       
    }
    
    /// <summary>
    /// 道具使用（不是物品功能引导）
    /// </summary>
    public static void GuideItemUse(object info, bool bOpenWnd = false)
    {        
        int iSlot = (int)info;

        if (iSlot == 0)
        {
            // With no slot, bForce is turned off before the message box, and no queue is built.
            GuideArrow.bForce = false;
            MessageBox.Show(MessageBox.MB.OK, "您目前没有该类道具，可以通过打副本或商店购买获得!");
        }
        else 
        {
            CMD_G_ItemData data = PlayerData.MyData.GetData<CMD_G_ItemData>(PlayerData.ITEM, iSlot);

            // A record with iIndex 0 is treated as an empty slot, and the method then does
            // nothing.
            if (data.iIndex != 0)
            {
                G_ItemBase m_xBase = Item.GetBase(data.iID);
                int m_iType = m_xBase.iTID;

                GuideArrow.Clear();
                GuideArrow.Insert(GuideStatus.Success, "Button - Item", "OnClick", 6);
                GuideArrow.Insert(GuideStatus.Auto, "WndItem", "LocateSlot", iSlot);
                GuideArrow.Insert(GuideStatus.Success, "WndItem/Panel - Slots/" + iSlot, "OnClick");
                // Equipment uses the use button under Right in the item tip; every other item type
                // uses the plain one.
                if (m_iType != ScriptInfo.ITEM_TYPE_EQUIPMENT)
                    GuideArrow.Insert(GuideStatus.Success, "WndItem/pnUnit/ItemTip/btnUse", "OnClick");
                else
                    GuideArrow.Insert(GuideStatus.Success, "WndItem/pnUnit/ItemTip/Right/btnUse", "OnClick");

                // Launch when starting from the main screen. Otherwise the item window is created
                // first and the queue readied.
                if (!bOpenWnd)
                {
                    GuideArrow.Launch();
                }
                else
                {
                    MasterWnd.Create("WndItem");
                    GuideArrow.Ready();
                }
            }
        }
    }

    /// <summary>
    /// 包囊格子引导
    /// </summary>
    /// <param name="info"></param>
    public static void GuideItemBagEnlarge(object info, bool bOpenWnd = false)
    {
        // info is ignored and slot 0 is always the target. Ready is called here before
        // MasterWnd.Create, the reverse of the other open-window branches.
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "Button - Item", "OnClick");
        GuideArrow.Insert(GuideStatus.Auto, "WndItem", "LocateSlot", 0);
        GuideArrow.Insert(GuideStatus.Success, "Panel - Slots/" + 0, "OnClick");
        GuideArrow.Ready();
        MasterWnd.Create("WndItem");
    }

    /// <summary>
    /// 对某一个建筑存在进行引导
    /// </summary>
    /// <param name="info"></param>
    public static void GuideBuildingExist(object info, bool bOpenWnd = false)
    {
        // iType 0 matches every building; any other value matches only buildings with that
        // iBuildingType.
        int iType = (int)info;
        BuildingDataInfo data = null;

        //某些类型，找出最低级的没有建造完成的data
        foreach (BuildingDataInfo value in BuildingManager.buildingDataList.Values)
        {
            // The first match is always taken, and later matches replace it only when their grade
            // is 0. The scan stops once the held building is unlocked. For example, with A (grade
            // 2, locked), B (grade 0, locked) and C (grade 0, unlocked), it takes A, then B, then
            // C and stops.
            if (iType == 0 || iType == value.iBuildingType)
            {
                if (value.iBuildingGrade == 0 || (data == null))
                {
                    data = value;
                    if(data.BeUnlocked())
                        break;
                }
            }
        }

        // The chosen building's model object supplies the hierarchy path for the tap step and the
        // centring target.
        GameObject go = BuildingManager.GetBuildingData(data.iBuildingID).buildingModel.gameObject;

        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, NGUITools.GetHierarchy(go), "OnClick", 5, 6, GuideMark.ArrowLayout.Vert);

        // The build button is added only for an unlocked building; otherwise the guide stops at
        // the building tap.
        if (data.BeUnlocked())
        {
            GuideArrow.Insert(GuideStatus.Success, "BuildingBuildPanel/btBuild", "OnClick");       
        }
        GuideArrow.Ready();
        
        ScenceMoveScript.MoveChildeToCenter(go);
    }

    /// <summary>
    /// 建筑指引 - 建筑升级
    /// </summary>
    /// <param name="info"></param>
    public static void GuideBuildingUpgrade(object info, bool bOpenWnd = false)
    {
        //获取目标建筑id
        LocalTaskUpgrade resetLocaltask = (LocalTaskUpgrade)info;
        // info must be a LocalTaskUpgrade. iType is used as the key into buildingDataList, and
        // GuideBuildingUpgradeNew fills it with a building id.
        int iType = resetLocaltask.iType;

        //一共2个表对建筑进行控制 : 流派表，随时间解锁的类型表
        BuildingDataInfo m_Building = null;
        System.Object obj = null;

        if (BuildingManager.buildingDataList.TryGetValue(iType, out obj))
        {
            m_Building = obj as BuildingDataInfo;
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            //建筑特殊操作
            if (m_Building.mainState == BuildingMainState.eFree && m_Building.iBuildingGrade > 0)
            {
                //找出对应建筑，计算3级路径，并且尝试引导         
                GameObject go = BuildingManager.GetBuildingData(m_Building.iBuildingID).buildingModel.gameObject;

                // This branch handles a free, already built building. It taps the building, then
                // function child 11 and the upgrade button.
                GuideArrow.Insert(GuideStatus.Success, NGUITools.GetHierarchy(go), "OnClick", 5, 6, GuideMark.ArrowLayout.Vert);
                //升级                
                GuideArrow.Insert(GuideStatus.Success, "BtList/" + 11, "OnClick");
                GuideArrow.Insert(GuideStatus.Success, "BuildingUpgradePanel/btUpgrade", "OnClick");
                if(resetLocaltask.iGrade != 0)
                {
                    // A nonzero iGrade appends an Auto tap on the same building and the speed-up
                    // button of the upgrade-speed panel.
                    GuideArrow.Insert(GuideStatus.Auto, NGUITools.GetHierarchy(go), "OnClick");
                    GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/UpgradeSpeedPanel/BuildingUpgradeBase/ButtonSpeed", "OnClick");
                }

                GuideArrow.Ready();
                
                ScenceMoveScript.MoveChildeToCenter(go);
            }
            else
            {
                //找出对应建筑，计算3级路径，并且尝试引导         
                GameObject go = BuildingManager.GetBuildingData(m_Building.iBuildingID).buildingModel.gameObject;
                // Buildings that are not free, or have grade 0, get the building tap and the build
                // button instead.
                GuideArrow.Insert(GuideStatus.Success, NGUITools.GetHierarchy(go), "OnClick", 5, 6, GuideMark.ArrowLayout.Vert);
                GuideArrow.Insert(GuideStatus.Success, "BuildingBuildPanel/btBuild", "OnClick", 5);

                if (resetLocaltask.iGrade != 0)
                {
                    // The same speed-up pair as the first branch is added when iGrade is nonzero.
                    GuideArrow.Insert(GuideStatus.Auto, NGUITools.GetHierarchy(go), "OnClick");
                    GuideArrow.Insert(GuideStatus.Success, "PanelUI 1 Window/UpgradeSpeedPanel/BuildingUpgradeBase/ButtonSpeed", "OnClick");
                }

                GuideArrow.Ready();
                ScenceMoveScript.MoveChildeToCenter(go);
            }
        }
        else   
        {
            // For an unknown key, a confirm box names the id and no queue is built.
            MessageBox.Show(MessageBox.MB.CONFIRM, "没有ID=" + iType + "的建筑");
        }
    }

    /// <summary>
    /// 建筑指引 - 某建筑资源获取
    /// </summary>
    /// <param name="info"></param>
    public static void GuideBuildingHarvest(object info, bool bOpenWnd = false)
    {
        // info is a boxed building id. If the building has no model, an error is logged instead of
        // a guide being built.
        int iBID = (int)info; 
        BuildingModel m_Building = BuildingManager.GetBuildingData(iBID).buildingModel;

        if (m_Building != null)
        {
            GameObject go = m_Building.gameObject;
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            // Only the building tap is queued; no function button follows.
            GuideArrow.Insert(GuideStatus.Success, NGUITools.GetHierarchy(go), "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
            GuideArrow.Ready();
            
            ScenceMoveScript.MoveChildeToCenter(go);
        }
        else
        {
            Debug.LogError("NO Building ID = " + iBID + " has Product");
        }
    }

    /// <summary>
    /// 建筑指引 - 某建筑生产
    /// </summary>
    /// <param name="info"></param>
    public static void GuideBuildingProduct(object info, bool bOpenWnd = false)
    {
        // info must be a LocalTaskProduct, as built by GuideBuildingProductNew.
        LocalTaskProduct resetLocalTask = (LocalTaskProduct)info;

        //检测是否点击到指定的建筑
        BuildingModel m_Building = BuildingManager.GetBuildingData(resetLocalTask.iBID).buildingModel;
        if (m_Building != null)
        {
            // The model's building data decides whether the function steps can be shown.
            BuildingDataInfo m_Info = (BuildingDataInfo)m_Building.m_buildingData;
            //和建筑交互
            GameObject go2 = m_Building.gameObject;
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, NGUITools.GetHierarchy(go2), "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
            //和建筑功能                          
            if (m_Info.iBuildingGrade > 0 && m_Info.mainState == BuildingMainState.eFree)
            {
                // These steps are added only for a built, free building. The function child is the
                // integer of the type's eProductFunType, and the product child is the id padded to
                // two digits, so 5 gives "ProductList/05" while 12 stays "12".
                GuideArrow.Insert(GuideStatus.Success, "BtList/" + ((int)BuildingDefine.GetTypeDefine(m_Info.iBuildingType).eProductFunType).ToString(), "OnClick");
                if (m_Info.iBuildingType != (int)E_BuildingType.科技馆)
                    GuideArrow.Insert(GuideStatus.Success, "ProductList/" + resetLocalTask.iProductID.ToString().PadLeft(2, '0'), "OnClick");
                else
                    GuideArrow.Insert(GuideStatus.Success, "ProductList/" + resetLocalTask.iProductID.ToString().PadLeft(2, '0'), "OnClick");
            }

            //是否需要随机加速操作操作
            if (resetLocalTask.iSpeed != 0)
            {
                // A nonzero iSpeed queues an Auto tap on the building followed by the product
                // speed-up button.
                GuideArrow.Insert(GuideStatus.Auto, NGUITools.GetHierarchy(go2), "OnClick");
                GuideArrow.Insert(GuideStatus.Success, "ProductSpeedPanel/BuildingUpgradeBase/ButtonSpeed", "OnClick");
            }

            GuideArrow.Ready();
            
            ScenceMoveScript.MoveChildeToCenter(go2);
        }
        else
        {
            Debug.LogError("NO Building ID = " + resetLocalTask.iBID + " has Product");
        }
    }
         
    /// <summary>
    /// 建筑指引 - 祭祀领取
    /// </summary>
    /// <param name="info"></param>
    public static void GuideBuildingWorship(object info, bool bOpenWnd = false)
    {
        //获取目标祭祀等级
        int iLevel = (int)info;
        // Runs only while sacrifice is open. Building id 1 is used for the totem, and its function
        // steps are added only while it is free.
        if (SacrificeData.isOpen)
        {
            BuildingDataInfo m_Info = BuildingManager.GetBuildingData(1);

            // Negative levels fall back to level 1. The level then becomes a zero-based child, so
            // level 3 gives "Sacrifice/2/...".
            if (iLevel < 0)
                iLevel = 1;

            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "BuildingList/1Tuteng", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
            if (m_Info.mainState == BuildingMainState.eFree)
            {
                GuideArrow.Insert(GuideStatus.Success, "BtList/" + ((int)E_BuildingFunctionType.eSacrifice).ToString(), "OnClick");
                GuideArrow.Insert(GuideStatus.Success, "Sacrifice/" + (iLevel - 1).ToString() + "/Panel - Middle/Button - Normal", "OnClick");
            }
            GuideArrow.Ready();
            
            // Centres by path string here instead of by a found GameObject.
            ScenceMoveScript.MoveChildeToCenter("BuildingList/1Tuteng");
        }
        else
            Toast.Show("还没有开启祭祀");
    }

    /// <summary>
    /// 建筑指引 - NPC寻路
    /// </summary>
    /// <param name="info"></param>
    public static void GuidePNCRole(object info, bool bOpenWnd = false)
    {
        // info is a boxed int cast to ENUM_RoleType. The found role's GameObject name serves both
        // as the step path and as the centring target.
        ENUM_RoleType iRoleType = (ENUM_RoleType)(int)info;

        //通过类型查找当前对象
        NPCRole role = NPCRole.GetRoleByType(iRoleType);

        if (role != null)
        {
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, role.name, "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
            GuideArrow.Ready();
            //定位这个人
            ScenceMoveScript.MoveChildeToCenter(role.name);
        }
        else
        {
            Toast.Show("没有你要寻找的NPC");
        }
    }

    /// <summary>
    /// 建筑指引 - 建筑事件
    /// </summary>
    /// <param name="info"></param>
    public static void GuideEventBuilding(object info, bool bOpenWnd = false)
    {
        int iBID = (int)info;
        // Uses the same single-tap pattern as GuideBuildingHarvest, but shows a toast instead of
        // logging when the model is null.
        BuildingModel go = BuildingManager.GetBuildingData(iBID).buildingModel;

        if (go != null) 
        {
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, NGUITools.GetHierarchy(go.gameObject), "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
            GuideArrow.Ready();

            ScenceMoveScript.MoveChildeToCenter(go.gameObject);
        }
        else
        {
            Toast.Show("目前没有建筑事件");
        }
    }

    /// <summary>
    /// 战斗事件
    /// </summary>
    /// <param name="info"></param>
    public static void GuideEventFight(object info, bool bOpenWnd = false)
    {
        int iSlot = (int)info;
        int iTarget = -1; 

        // -1 asks for the first slot whose event value is nonzero. Any other value is used only
        // when it is below the array length and its event is nonzero.
        if (iSlot == -1)
        {
            //搜索第一个开放的事件
            for (int i = 0; i < BattleEventManager.m_Events.Length; i++)
            {
                if(BattleEventManager.m_Events[i] != 0)
                {
                    iTarget = i;
                    break;
                }
            }
        }
        else
        {
            if(iSlot < BattleEventManager.m_Events.Length)
            {
                if(BattleEventManager.m_Events[iSlot] != 0)
                {
                    iTarget = iSlot;
                }
            }
        }

        //子物体名称
        if (iTarget == -1)
        {
            Toast.Show("目前没有战斗事件");
        }
        else
        {
            // Slot objects are named one-based, so index 0 gives "BattleEventManager/Slot1".
            string CP = "BattleEventManager/Slot" + (iTarget + 1).ToString();
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, CP, "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
            GuideArrow.Ready();

            ScenceMoveScript.MoveChildeToCenter(CP);
        }
    }

    /// <summary>
    /// 宝箱事件
    /// </summary>
    /// <param name="info"></param>
    public static void GuideEventChest(object info, bool bOpenWnd = false)
    {
        // `as` yields null for a missing or non-Treasure argument. In that case the first Treasure
        // component under City/CityEvent is used.
        Treasure m_Chest = info as Treasure;

        if (m_Chest == null)
        {
            Treasure[] collection = GameObject.Find("City/CityEvent").GetComponentsInChildren<Treasure>();

            // GetComponentsInChildren returns an empty array when nothing is found, which leaves
            // m_Chest null and leads to the toast.
            if (collection != null && collection.Length > 0)
                m_Chest = collection[0];
        }

        if (m_Chest == null)
        {
            Toast.Show("目前没有宝箱事件");
            return;
        }

        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, NGUITools.GetHierarchy(m_Chest.gameObject), "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
        GuideArrow.Ready();

        ScenceMoveScript.MoveChildeToCenter(m_Chest.gameObject);
    }

    /// <summary>
    /// 工人事件
    /// </summary>
    /// <param name="info"></param>
    public static void GuideEventWorker(object info, bool bOpenWnd = false)
    {
        // A given worker is kept only when its iEventID is nonzero. A null argument searches the
        // created workers for the first one that has an event.
        Worker m_Worker = (Worker)info;

        if (m_Worker == null)
        {
            foreach (Worker iter in WorkerMain.m_createdWorker)
            {
                if (iter.iEventID != 0)
                {
                    m_Worker = iter;
                    break;
                }
            }
        }
        else
        {
            if (m_Worker.iEventID == 0)
            {
                m_Worker = null;
            }
        }

        if (m_Worker != null)
        {
            //已经做了最简单引导，没有则提示文本
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            // The worker's GameObject name is used as the step path and again for centring.
            GuideArrow.Insert(GuideStatus.Success, m_Worker.name, "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
            GuideArrow.Ready();

            ScenceMoveScript.MoveChildeToCenter(m_Worker.name);
        }
        else
        {
            Toast.Show("没有工人事件哦");
        }
    }


    /// <summary>
    /// 主城附魔 - 这个会和装备附魔产生一定的路劲混论
    /// </summary>
    /// <param name="info"></param>
    public static void GuideMasterEnchant(object info, bool bOpenWnd = false)
    {
        GuideArrow.Clear();
        // Without bOpenWnd the enchant building is tapped and centred. With it, the enchant window
        // is created and no steps are queued.
        if (!bOpenWnd) 
        {
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "PanelGame/City/BuildingList/108Fumoshendian", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
            GuideArrow.Ready();

            ScenceMoveScript.MoveChildeToCenter(GameObject.Find("PanelGame/City/BuildingList/108Fumoshendian"));        
        }
        else
        {
            MasterWnd.Create("WndEnchant");
        }
    }

    /// <summary>
    /// 引导技能目录
    /// </summary>
    /// <param name="info"></param>
    public static void GuideSkillConfig(object info, bool bOpenWnd = false)
    {
        // Only skills present in the player's skill data get the full route; others get a
        // single-step arrow on the skill button.
        int iWisheSkillID = (int)info;        
        //有权限显示出来的技能才能够显示
        if (PlayerData.MyData.hasData(PlayerData.SKILL, iWisheSkillID))
        {
            G_SkillMain data = new G_SkillMain();
            // iSkillPos is one-based. Position 2 taps "WndSkill/GOCast/1" and then
            // "WndSkill/GOCast/1/" followed by the skill id.
            ScriptInfo.GetSkillMain(iWisheSkillID, ref data);
            
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "BOTTOMRIGHT/Button - Skill", "OnClick", 6);
                GuideArrow.Insert(GuideStatus.Success, "WndSkill/GOCast/" + (data.iSkillPos-1), "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "WndSkill/GOCast/" + (data.iSkillPos - 1) + "/" + iWisheSkillID, "OnClick");
            if (!bOpenWnd)
                GuideArrow.Launch();
            else
            {
                MasterWnd.Create("WndSkill");
                GuideArrow.Ready();
            }            
        }
        else
        {
            GuideArrow.RunSingle(GuideStatus.Success, "BOTTOMRIGHT/Button - Skill", "OnClick");
        }
    }

    /// <summary>
    /// 引导到竞技场宝箱
    /// </summary>
    /// <param name="info"></param>
    public static void GuideArenaChest(object info, bool bOpenWnd = false)
    {
        // info is ignored. The guide taps the arena building, its fight function and then the
        // chest button.
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "BuildingList/13Jinjichang", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
        GuideArrow.Insert(GuideStatus.Success, "BtList/" + ((int)E_BuildingFunctionType.eFight).ToString(), "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "BtGetChest", "OnClick");
        GuideArrow.Ready();

        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("BuildingList/13Jinjichang"));
    }

    /// <summary>
    /// 引导到竞技场挑战
    /// </summary>
    /// <param name="info"></param>
    public static void GuideArenaFight(object info, bool bOpenWnd = false)
    {
        //找到第一个可以战斗的对象，退出
        PVPUserInfo[] xUser = BtPvp.m_PvpInfoData.ChallengUserInfo;
        // The first challenger whose bFightingStatus is not 1 is chosen. If every entry is 1, or
        // the array is empty, the refresh button is queued instead.
        int iTargetIndex = -1;

        for (int i = 0; i < xUser.Length; i++)
        {
            //非战斗
            if (xUser[i].bFightingStatus != 1)
            {
                iTargetIndex = i;
                break;          
            }
        }        
        //点击
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "BuildingList/13Jinjichang", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
        GuideArrow.Insert(GuideStatus.Success, "BtList/" + ((int)E_BuildingFunctionType.eFight).ToString(), "OnClick");
        if (iTargetIndex == -1)
        {
            GuideArrow.Insert(GuideStatus.Success, "BtRefresh", "OnClick");
        }
        else
        {
            // The challenger index names the card, so index 2 gives "CP2/BtFight".
            string CP = "CP" + iTargetIndex +"/BtFight";
            GuideArrow.Insert(GuideStatus.Success, CP, "OnClick");
        }
        GuideArrow.Ready();

        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("BuildingList/13Jinjichang"));
    }

    /// <summary>
    /// 引导到区域解锁
    /// </summary>
    /// <param name="info"></param>
    public static void GuideRegionUnlock(object info, bool bOpenWnd = false)
    {
        // A negative id accepts any lock, otherwise only the lock with that id. The first accepted
        // entry with bCanUnlock wins, in dictionary enumeration order.
        int iLockID = (int)info;
        LockItem target = null;

        foreach (LockItem iter in MapLock.m_LockInfo.Values)
        {
            //这个判定用来进行一定的优化
            if (iLockID < 0 || iLockID == iter.m_iLockID )
            {
                if (iter.bCanUnlock)
                {
                    target = iter;
                    break;
                }
            }            
        }

        //发现我可以操作的区域子集的话
        if (target != null)
        {
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            // The lock's own hierarchy path is the tap target, followed by centring on it.
            GuideArrow.Insert(GuideStatus.Success, NGUITools.GetHierarchy(target.gameObject), "OnClick", 5, 6, GuideMark.ArrowLayout.Vert);
            GuideArrow.Ready();

            ScenceMoveScript.MoveChildeToCenter(target.gameObject);
        }
        else
        {
            Toast.Show("没有可开启的区域!");
        }
    }

    public static void GuidePetFeed(object info, bool bOpenWnd = false)
    {
        // Feeding, rebirth and pet fight all require at least one pet. Each opens the pet tab from
        // the item button and launches.
        if (PetMain.petData.Count <= 0)
        {
            //已经做了最简单引导，没有则提示文本
            Toast.Show("您还没有宠物");
        }
        else
        {            
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "Button - Item", "OnClick", 6);
            GuideArrow.Insert(GuideStatus.Success, "FullFrame/Button1", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "WndPet/ActiveItem/btFeed", "OnClick");
            // The last step is the normal-feed button inside the feed panel.
            GuideArrow.Insert(GuideStatus.Success, "Panel-Feed/Active/btNomalFeed", "OnClick");
            GuideArrow.Launch();
        }
    }

    public static void GuideRebirth(object info, bool bOpenWnd = false)
    {
        if (PetMain.petData.Count <= 0)
        {
            //已经做了最简单引导，没有则提示文本
            Toast.Show("您还没有宠物");
        }
        else
        {
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "Button - Item", "OnClick", 6);
            GuideArrow.Insert(GuideStatus.Success, "FullFrame/Button1", "OnClick");
            // Uses the wash button and then the confirm wash button in the wash panel.
            GuideArrow.Insert(GuideStatus.Success, "WndPet/ActiveItem/btWash", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "Panel-Wash/Active/btWash", "OnClick");
            GuideArrow.Launch();
        }
    }

    public static void GuidePetHatch(object info, bool bOpenWnd = false)
    {
        // A negative value asks for any egg-type item; otherwise the item with that id is read. A
        // result with iID 0 means nothing was found.
        int iWisheEgg = (int)info;
        CMD_G_ItemData item = new CMD_G_ItemData();
        if (iWisheEgg < 0)
        {
            item = MasterData.ReadItemOfType(ScriptInfo.ITEM_TYPE_EGG);
        }
        else
        {
            item = MasterData.ReadItemOfID(iWisheEgg);
        }

        if (item.iID != 0)
        {
            //点击
            GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "BuildingList/11Xunlongchang", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
            BuildingDataInfo BidInfo = BuildingManager.GetBuildingData(11);
            // The function child comes from building 11's type definition. The egg child is named
            // by the item id, followed by the hatch button.
            GuideArrow.Insert(GuideStatus.Success, "BuildingFunctionPanel/BtList/" + ((int)BuildingDefine.GetTypeDefine(BidInfo.iBuildingType).eProductFunType).ToString(), "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "Active/EggList/" + item.iID, "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "Active/btHatch", "OnClick");
            GuideArrow.Ready();

            ScenceMoveScript.MoveChildeToCenter(GameObject.Find("BuildingList/11Xunlongchang"));
        }
        else
        {
            Toast.Show("找不到合适的宠物蛋");
        }
    }

    public static void GuidePetFight(object info, bool bOpenWnd = false)
    {
        if (PetMain.petData.Count <= 0)
        {
            //已经做了最简单引导，没有则提示文本
            Toast.Show("您还没有宠物");
        }
        else
        {
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "Button - Item", "OnClick", 6);
            GuideArrow.Insert(GuideStatus.Success, "FullFrame/Button1", "OnClick");
            // Only the fight button is queued after opening the pet tab.
            GuideArrow.Insert(GuideStatus.Success, "WndPet/ActiveItem/btFight", "OnClick");
            GuideArrow.Launch();
        }
    }

    #region 战队引导
    public static void GuideClanCreate(object info, bool bOpenWnd = false)
    {
        // This guide applies only with the clan feature enabled and no clan data, and it just
        // points at the clan button. Failing the check does nothing, with no message.
        if (MainUI.GetFunc(MainUI.FUNC.Clan) && ClanData.MyData == null)
        {
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "Button - Clan", "OnClick");
            GuideArrow.Launch();
        }
    }

    public static void GuideClanDonate(object info, bool bOpenWnd = false)
    {
        // Requires the feature flag and existing clan data. bOpenWnd switches to creating the clan
        // info window and readying.
        if (MainUI.GetFunc(MainUI.FUNC.Clan) && ClanData.MyData != null)
        {
            GuideArrow.Clear();
            GuideArrow.Insert(GuideStatus.Success, "Button - Clan", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "WndClanInfo/InfoFrame/btnDonate", "OnClick");
            if (!bOpenWnd)
                GuideArrow.Launch();
            else
            {
                
                MasterWnd.Create("WndClanInfo");
                GuideArrow.Ready();
            } 
        }
    }

    public static void GuideClanProduct(object info, bool bOpenWnd = false)
    {
        if (MainUI.GetFunc(MainUI.FUNC.Clan) && ClanData.MyData != null)
        {
            // When GetMySpot returns an empty collection, a toast is shown. Otherwise the guide
            // goes to the first spot, "Spot1", and its product button.
            if (ResourceSpotData.GetMySpot().Count == 0)
            {
                Toast.Show("你的战队没有占领任何资源");
            }
            else
            {
                GuideArrow.Clear();
                GuideArrow.Insert(GuideStatus.Success, "Button - Clan", "OnClick");
                GuideArrow.Insert(GuideStatus.Success, "WndClanInfo/InfoFrame/btnViewSpot", "OnClick");
                GuideArrow.Insert(GuideStatus.Success, "GOSpots/Spot1/btnCtrl", "OnClick");
                GuideArrow.Insert(GuideStatus.Success, "ResourceSpotPanel/Active/btProduct", "OnClick");

                if (!bOpenWnd)
                    GuideArrow.Launch();
                else
                {
                    MasterWnd.Create("WndClanInfo");
                    GuideArrow.Ready();
                } 
            }            
        }
    }


    public static void GuideClanEvent(object info, bool bOpenWnd = false)
    {
        if (MainUI.GetFunc(MainUI.FUNC.Clan) && ClanData.MyData != null)
        {
            GuideArrow.Clear();
            
            // The open-window branch creates the event log window and readies the cleared queue
            // without adding steps.
            if (!bOpenWnd)
            {
                GuideArrow.Insert(GuideStatus.Success, "Button - Clan", "OnClick");
                GuideArrow.Insert(GuideStatus.Success, "WndClanInfo/ClanViewFrame/Button3", "OnClick");
                GuideArrow.Launch();
            }
            else
            {
                MasterWnd.Create("WndClanEventLog");
                GuideArrow.Ready();
            } 
        }
    }

    /// <summary>
    /// 战队科技升级
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideClanScienceUpgrade(object info, bool bOpenWnd = false)
    {
        // Shows a toast and returns when there is no clan data or the clan id is 0. The clan
        // feature flag is not checked here.
        if (ClanData.MyData == null || ClanData.MyData.ClanID == 0)
        {
            Toast.Show("你目前还没有加入任何战队！");
            return;
        }
        G_TaskSystem taskinfo = (G_TaskSystem)info;
        int attri = taskinfo.iParameter[0];
        int type = taskinfo.iParameter[1];
        int star = taskinfo.iParameter[2];
        int nIndex = 0;
        // The bless id from attribute, type and star names the science entry. The tab index is
        // type only when the attribute is 2 and the type is nonzero, otherwise 0, so attribute 2
        // with type 3 selects "pnClip/3".
        int blessid = ClanViewScience.GetBlessIDByAttrID(attri, type, star);

        if (attri == 2 && type != 0)
        {
            nIndex = type;
        }
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "Button - Clan", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "WndClanInfo/ClanViewFrame/Button1", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "WndClanScience/pnClip/" + nIndex, "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "WndClanScience/pnSci/" + blessid + "/btnUp", "OnClick");
        // The target carries the "(Clone)" suffix that Unity gives to instantiated objects, so it
        // names the bless dialog created at run time.
        GuideArrow.Insert(GuideStatus.Success, "WndClanScience/pnUnit/ClanDlgBless(Clone)/upGrade", "OnClick");
        if (!bOpenWnd)
        {
            GuideArrow.Launch();
        }
        else
        {

            MasterWnd.Create("WndClanInfo");

            GuideArrow.Ready();
        }
    }

    /// <summary>
    /// 怪物Boss点
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideClanSummon(object info, bool bOpenWnd = false)
    {
        if (ClanData.MyData == null || ClanData.MyData.ClanID == 0)
        {
            Toast.Show("你目前还没有加入任何战队！");
            return;
        }

        // The route is the clan button followed by the dream button on the info frame.
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "Button - Clan", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "WndClanInfo/InfoFrame/btnDream", "OnClick");

        if (!bOpenWnd)
        {
            GuideArrow.Launch();
        }
        else
        {
            MasterWnd.Create("WndClanInfo");

            GuideArrow.Ready();
        }
    }

    public static void GuideClanDefeatBoss(object info, bool bOpenWnd = false)
    {
        // Defeating the boss uses exactly the same route as summoning it.
        GuideClanSummon(info, bOpenWnd);
    }

    #endregion
    #region 元素之塔引导
    /// <summary>
    /// 元素之塔楼层引导
    /// </summary>
    /// <param name="iCPID"></param>
    /// <param name="bPoint"></param>
    private static bool GuideTowerFloor(int iCPID, bool bPoint = true)
    {
        // Checkpoint 0 is treated as 1. An unknown id logs and returns false, and every caller
        // then stops before adding steps or centring.
        if (iCPID == 0)
            iCPID = 1;

        TowerCheckpointData m_CPData = TowerAreaData.GetCheckpointByID(iCPID);

        if (m_CPData == null)
        {
            Debug.LogError("error id = " + iCPID);
            return false;
        }

        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "BuildingList/106Yuanshuzhita", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
        // The Auto step passes the checkpoint data to TowerMainPanel's SetTowerGuide.
        GuideArrow.Insert(GuideStatus.Auto, "TowerMainPanel", "SetTowerGuide", (object)m_CPData, 6, GuideMark.ArrowLayout.Hori);
        
        // The list child wraps every ten floors as (iFloor - 1) % 10, so floor 23 gives "List/2".
        // Passing bPoint false skips this tap.
        if(bPoint)
            GuideArrow.Insert(GuideStatus.Success, "TowerMainPanel/Active/CPListPanel/List/" + ((m_CPData.iFloor - 1) % 10), "OnClick");

        GuideArrow.Ready();

        // The static flag is set after Ready, and callers still insert further steps after this
        // returns.
        TowerMainPanel.m_bHasGuide = true;

        return true;
    }

    /// <summary>
    /// 元素之塔炮塔操作
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideTowerPoint(object info, bool bOpenWnd = false)
    {
        int[] parameter = ((G_TaskSystem)info).iParameter;

        // The MIN parameter is the checkpoint. The go-pass button is added only when it equals the
        // player's next checkpoint.
        int xBeg = parameter[(int)MissionParameter.MIN];

        // On failure, nothing is centred and no extra step is added.
        if (!GuideTowerFloor(xBeg)) return;

        if (xBeg == TowerAreaData.iMyNextCPID)
        {
            GuideArrow.Insert(GuideStatus.Success, "TowerMainPanel/Active/NoPassCPInfoPanel/BtGoPass", "OnClick");
        }

        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("BuildingList/106Yuanshuzhita"));
    }

    /// <summary>
    /// 元素之塔挑战
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideTowerChallenge(object info, bool bOpenWnd = false)
    {
        int[] parameter = ((G_TaskSystem)info).iParameter;

        int xBeg = parameter[(int)MissionParameter.MIN];

        int xEnd = parameter[(int)MissionParameter.MID];

        int xNextTarget = TowerAreaData.iMyNextCPID;

        // The next checkpoint is used when it lies within MIN..MID, otherwise MIN. For example,
        // range 10–20 with next 15 picks 15 and adds go-pass, while next 25 picks 10 and adds
        // nothing.
        int xTarget = 0;
        //寻找一个可以挑战的目标，能和令牌匹配的话就匹配
        if (xNextTarget <= xEnd && xNextTarget >= xBeg)
        {
            xTarget = xNextTarget;
        }
        else
        {
            xTarget = xBeg;
        }

        if (!GuideTowerFloor(xTarget)) return;

        if (xTarget == xNextTarget)
        {
            GuideArrow.Insert(GuideStatus.Success, "TowerMainPanel/Active/NoPassCPInfoPanel/BtGoPass", "OnClick");
        }

        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("BuildingList/106Yuanshuzhita"));
    }

    /// <summary>
    /// 元素之塔专注
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideTowerProduct(object info, bool bOpenWnd = false)
    {
        int[] parameter = ((G_TaskSystem)info).iParameter;

        int xBeg = parameter[(int)MissionParameter.MIN];

        int xEnd = parameter[(int)MissionParameter.MID];

        // The current checkpoint is used here instead of the next one, with the same range test.
        int xNextTarget = TowerAreaData.iMyCurCPID;

        int xTarget = 0;
        //寻找一个可以挑战的目标，能和令牌匹配的话就匹配
        if (xNextTarget <= xEnd && xNextTarget >= xBeg)
        {
            xTarget = xNextTarget;
        }
        else
        {
            xTarget = xBeg;
        }

        if (!GuideTowerFloor(xTarget)) return;

        // The occupy button on slot 0 is added when the target is at or below the current
        // checkpoint. For example, range 5–8 with current 12 picks 5 and adds it.
        if (xTarget <= xNextTarget)
        {
            GuideArrow.Insert(GuideStatus.Success, "TowerMainPanel/Active/PassCPInfoPanel/SlotInfoList/0/BtOccupy", "OnClick");
        }

        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("BuildingList/106Yuanshuzhita"));

    }

    /// <summary>
    /// 元素之塔祈祷
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideTowerBless(object info, bool bOpenWnd = false)
    {
        G_TaskSystem taskinfo = (G_TaskSystem)info;
        int permitFloor = taskinfo.iParameter[0];
        int blessID = taskinfo.iParameter[1];

        // permitFloor 0 only navigates to the current checkpoint. Otherwise the guide navigates to
        // permitFloor and taps the bless button on slot blessID % 2, so 7 gives slot 1.
        if (permitFloor == 0)
        {
            if (!GuideTowerFloor(TowerAreaData.iMyCurCPID,false)) return;
        }
        else
        {
            if (!GuideTowerFloor(permitFloor,false)) return;

            GuideArrow.Insert(GuideStatus.Success, "TowerMainPanel/Active/PassCPInfoPanel/SlotInfoList/" + (blessID % 2).ToString() + "/Info/BtBless", "OnClick");
        }
        
        ScenceMoveScript.MoveChildeToCenter(GameObject.Find("BuildingList/106Yuanshuzhita"));
    }

    /// <summary>
    /// 元素之塔打开宝箱
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideTowerChest(object info, bool bOpenWnd = false)
    {
        //标记无通用宝箱的情况
        //手动引导 : 1.顶层爆宝箱 =》 2.剩余层爆宝箱
        //打开宝箱
        int[] parameter = ((G_TaskSystem)info).iParameter;
        //表现为是不是通用宝箱
        int iCommon = parameter[(int)MissionParameter.MIN];
        
        // Only the common chest type can be guided; any other type gets a toast.
        if (iCommon != (int)CMD_G_CSRuleInfo.ENUM_OPENCHEST_CHESTTYPE.COMMON)
        {
            Toast.Show("特定类型的宝箱无法引导!");
            return;
        }

        XMap<int, object> chestMap = TowerAreaData.GetTreasure();

        //没有任何宝箱的引导
        if (chestMap.Count <= 0)
        {
            Toast.Show("通关元素之塔有概率获得宝箱！");
            return;
        }
        else
        {
            //找到最厚的那个宝箱（引导第1个宝箱）
            int iFloor = 0;
            // Takes whichever key the map enumerates first and passes it to GuideTowerFloor as the
            // checkpoint id.
            foreach (int iter in chestMap.Keys)
            {
                iFloor = iter;
                break;
            }

            //楼层寻路 + 打开宝箱
            if (!GuideTowerFloor(iFloor,false)) return;

            //select
            GuideArrow.Insert(GuideStatus.Success, "TowerMainPanel/TowerUseTreasurePanel/BtOpen", "OnClick");
            // Centring runs only after the open button has been appended to the readied queue.
            ScenceMoveScript.MoveChildeToCenter(GameObject.Find("BuildingList/106Yuanshuzhita"));
        }
    }
    #endregion

    #region 元素之力引导

    public static void GuideElmPowerGet(object info, bool bOpenWnd = false)
    {
        // No guide is built; only a message explains how to obtain the item.
        MessageBox.Show(MessageBox.MB.OK, "通关或占领元素之塔可获得该物品！");
    }

    /// <summary>
    /// 通过指定的职业，强化类型，星级来穿戴装备
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideElmPowerEquip(object info, bool bOpenWnd = false)
    {
        G_TaskSystem taskinfo = (G_TaskSystem)info;
        // The task cast happens before the feature check, so a wrong info type throws even while
        // the feature is off.
        if (!MainUI.GetFunc(MainUI.FUNC.ElmPower))
        {
            Toast.Show("该功能未开启！");
            return;
        }

        int nOccupation = taskinfo.iParameter[0];
        int nForgeType = taskinfo.iParameter[1];
        int nForgeLevel = taskinfo.iParameter[2];

        // One index from occupation, forge type and level is used for the LocateSlot Auto step and
        // for the ElmSlot child, which is double-clicked.
        int nIndex = ElmWndPower.GetElmIndex(nOccupation, nForgeType, nForgeLevel);

        GuideArrow.Clear();

        GuideArrow.Insert(GuideStatus.Success, "ButtonElmPower", "OnClick");
        GuideArrow.Insert(GuideStatus.Auto, "WndElmPower", "LocateSlot", nIndex);
        GuideArrow.Insert(GuideStatus.Success, "WndElmPower/GOElms/pnElms/ElmSlot" + nIndex, "OnDoubleclick");

        if (!bOpenWnd)
        {
            GuideArrow.Launch();
        }
        else
        {
            MasterWnd.Create("WndElmPower");
            GuideArrow.Ready();
        }
    }

    /// <summary>
    /// 穿戴指定的等级的相关职业
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideElmPowerFlagGrade(object info, bool bOpenWnd = false)
    {
        if (!MainUI.GetFunc(MainUI.FUNC.ElmPower))
        {
            Toast.Show("该功能未开启！");
            return;
        }
        G_TaskSystem taskinfo = (G_TaskSystem)info;
        int nOccupation = taskinfo.iParameter[0];
        // Occupation 0 falls back to the master's own occupation. The value names the avatar
        // child, so 2 gives "pnAvatar/2".
        if (nOccupation == 0)
        {
            nOccupation = TownMain.GetMasterInfo().iOccupation;
        }
        Debug.LogError(nOccupation);
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "ButtonElmPower", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "WndElmPower/GOAvatar/pnAvatar/" + nOccupation, "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "WndElmPower/GOFlag/btnUpgrade", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "WndElmPower/pnDialog/DlgBattleFlagUpgrade(Clone)/btnUpgrade", "OnClick");
        if (!bOpenWnd)
        {
            GuideArrow.Launch();
        }
        else
        {
            MasterWnd.Create("WndElmPower");
            GuideArrow.Ready();
        }
    }

    /// <summary>
    /// 镶嵌指定等级的象牙塔具
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideElmPowerEat(object info, bool bOpenWnd = false)
    {
        if (!MainUI.GetFunc(MainUI.FUNC.ElmPower))
        {
            Toast.Show("该功能未开启！");
            return;
        }
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "ButtonElmPower", "OnClick");
        // Only the eat-all button follows the element power button.
        GuideArrow.Insert(GuideStatus.Success, "WndElmPower/GOElms/btnEatAll", "OnClick");
        if (!bOpenWnd)
        {
            GuideArrow.Launch();
        }
        else
        {
            MasterWnd.Create("WndElmPower");
            GuideArrow.Ready();
        }
    }

    /// <summary>
    /// 战略
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideTeamDonate(object info, bool bOpenWnd = false)
    {
        if (ClanData.MyData == null || ClanData.MyData.ClanID == 0)
        {
            Toast.Show("你目前还没有加入任何战队！");
            return;
        }

        G_TaskSystem taskinfo = (G_TaskSystem)info;

        int type = taskinfo.iParameter[0];
        int parameter = taskinfo.iParameter[1];
        // nType picks the donate panel. It defaults to 1, type 0 with parameter 2 gives 3, and
        // type 3 gives 2, so type 0 with parameter 1 stays at 1.
        int nType = 1;

        if (type == 0)//贡献任务
        {
            if (parameter == 2)
            {
                nType = 3;
            }
        }
        else if (type == 3)//地图资源任务
        {
            nType = 2;
        }

        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "Button - Clan", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "WndClanInfo/InfoFrame/btnDonate", "OnClick");
        {
            GuideArrow.Insert(GuideStatus.Success, "WndClanInfo/pnDialog/ClanDlgDonate(Clone)/plane" + nType + "/btnDonateFood", "OnClick");
        }
        if (!bOpenWnd)
        {
            GuideArrow.Launch();
        }
        else
        {
            MasterWnd.Create("WndClanInfo");
            GuideArrow.Ready();
        }
    }

    public static void GuideBuildingProductNew(object info, bool bOpenWnd = false)
    {
        G_TaskSystem taskinfo = (G_TaskSystem)info;

        // The MIN, MID and MAX parameters are passed to FindBuildingProduct in the order MID, MIN,
        // MAX.
        int xTpye = taskinfo.iParameter[(int)MissionParameter.MIN];
        int xTypeId = taskinfo.iParameter[(int)MissionParameter.MID];
        int xProduce = taskinfo.iParameter[(int)MissionParameter.MAX];

        //找到对应目标所在的建筑和功能界面
        LocalTaskProduct target = BuildingManager.FindBuildingProduct(xTypeId, xTpye, xProduce);

        // A result whose iBID is 0 means no building produces the target; the method logs and
        // returns.
        if (target.iBID == 0)
        {
            Debug.LogError("error guide ! id = " + xTypeId + " type = " + xTpye + " pid = " + xProduce);
            return;
        }

        // The fourth parameter becomes iSpeed, which makes GuideBuildingProduct add the speed-up
        // steps when it is nonzero. That call uses the default bOpenWnd.
        target.iSpeed = taskinfo.iParameter[3];

        GuideConfig.GuideBuildingProduct(target);
    }

    public static void GuideBuildingUpgradeNew(object info, bool bOpenWnd = false)
    {
        G_TaskSystem taskinfo = (G_TaskSystem)info;

        int xTpye = taskinfo.iParameter[(int)MissionParameter.MIN];

        int xTypeId = taskinfo.iParameter[(int)MissionParameter.MID];

        // For an upgrade act the task's iTime is used, otherwise 1. FindBuilding receives one
        // less, so any other act passes 0.
        int xTime = taskinfo.iParameter[(int)MissionParameter.MAX] == (int)Task.BUILDING_ACT.UPGRADE ? taskinfo.iTime : 1;
        //找到对应目标所在的建筑和功能界面
        BuildingDataInfo target = BuildingManager.FindBuilding(xTypeId, xTpye, xTime - 1);

        if (target == null)
        {
            Debug.LogError("error guide !");
            return;
        }
        LocalTaskUpgrade resetLocalTask = new LocalTaskUpgrade();
        // The found building's id becomes the dictionary key that GuideBuildingUpgrade looks up,
        // and the EXT parameter becomes iGrade for the speed-up steps.
        resetLocalTask.iType = target.iBuildingID;
        resetLocalTask.iGrade = taskinfo.iParameter[(int)MissionParameter.EXT];
        GuideConfig.GuideBuildingUpgrade(resetLocalTask);
    }

    /// <summary>
    /// 元素之塔战报
    /// </summary>
    public static void GuideTowerFightingRecode(object info, bool bOpenWnd = false)
    {
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "", "OnClick");
        // Without bOpenWnd the guide taps the tower building, queues ClickRecode as an Auto step,
        // launches and centres. With it, the tower panel is created directly and only the Auto
        // step is readied.
        if (!bOpenWnd)
        {
            GuideArrow.Insert(GuideStatus.Success, "BuildingList/106Yuanshuzhita", "OnClick", null, 6, GuideMark.ArrowLayout.Vert);
            GuideArrow.Insert(GuideStatus.Auto, "TowerMainPanel", "ClickRecode");
            GuideArrow.Launch();
            ScenceMoveScript.MoveChildeToCenter(GameObject.Find("BuildingList/106Yuanshuzhita"));
        }
        else
        {
            TowerMainPanel.Create();
            GuideArrow.Insert(GuideStatus.Auto, "TowerMainPanel", "ClickRecode");
            GuideArrow.Ready();
        } 
    }

    /// <summary>
    /// 任务更新时的引导
    /// </summary>
    public static void GuideOnTaskUpdate(TaskItem task)
    {
        if (MasterData.Status == MasterData.MasterStatus.STAT_TOWN)
        {
        }
    }

    /// <summary>
    /// 图腾表精灵图标
    /// </summary>
    public static void GuideTotemImage()
    {
        // Clears any pending guide without queuing steps. It then centres building 1 and passes
        // StartTotemImageEffect as the callback for the end of the move; nothing happens when the
        // model is null.
        GuideArrow.Clear();

        //判定是否需要显示图腾图
        BuildingModel go = BuildingManager.GetBuildingData(1).buildingModel;
        if (go != null)
        {
            ScenceMoveScript.MoveChildeToCenter(go.gameObject, new FastMoveEnd(go.StartTotemImageEffect));
        }
    }

    /// <summary>
    /// 元素之塔 - 作战窗口
    /// </summary>   
    public static void GuideTowerFight(object info, bool bOpenWnd = false)
    {
        int iWhere = (int)info;

        // Each tower message is trimmed, parsed into chat text and posted as a system chat line.
        // Its time and type go into two arrays indexed alike, which are then sent back through
        // TowerMsgReadApply.
        List<CMD_G_TowerMSG> data = TowerAreaData.GetTowerMSG();
        if (data.Count > 0)
        {
            long[] tm = new long[data.Count];
            int[] type = new int[data.Count];
            for (int i = 0; i < data.Count; i++)
            {
                string str = Converter.RealTrim(data[i].cMSG);
                //转换成长文本
                string Frt = ChatBroadcast.ParseTxt(str);
                ChatMessage.SetStringToSystem(Frt, true);
                tm[i] = data[i].iTime;
                type[i] = data[i].iType;
            }

            //修改服务器的读取信息
            TowerAreaData.TowerMsgReadApply(tm, type);
        }

        // iWhere 2 opens the chat window and 1 opens the tower fight record. Other values only
        // process the messages.
        if (iWhere == 2)
        {
            //打开聊天框
            MasterWnd2.Create("WndChat", null, null, EventBlocker.EventBlockType.Cancel);
        }
        else if (iWhere == 1)
        {
            // Passes true so the record window is created directly instead of guiding through the
            // building.
            GuideTowerFightingRecode(null, true);
        }
    }


    /// <summary>
    /// 从未开启的页签中选择
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideWornEquipment(object info, bool bOpenWnd = false)
    {

        G_TaskSystem taskinfo = (G_TaskSystem)info;

        int iType = taskinfo.iParameter[0];
        int iValue = taskinfo.iParameter[1];
        int iLevelType = taskinfo.iParameter[2];
        int iLevelValue = taskinfo.iParameter[3];


        // FindEquipSlot turns the four task parameters into a bag slot, where 0 means none. Any
        // other slot is handed to GuideItemUse, which follows its main-screen path because
        // bOpenWnd is left at its default.
        int slot = TaskMethod.FindEquipSlot(iType, iValue, iLevelType, iLevelValue);

        if (slot != 0)
        {
            GuideConfig.GuideItemUse(slot);
        }
        else
        {
            Toast.Show("您没有符合要求的装备！");
        }
    }

    /// <summary>
    /// 战队建筑升级
    /// </summary>
    public static void GuideTeamUpgrade(object info, bool bOpenWnd = false)
    {
        if (ClanData.MyData == null || ClanData.MyData.ClanID == 0)
        {
            Toast.Show("你目前还没有加入任何战队！");
            return;
        }
        // Requires clan data. The route is clan button, upgrade button, then the upgrade button of
        // the cloned upgrade dialog.
        GuideArrow.Clear();
        GuideArrow.Insert(GuideStatus.Success, "Button - Clan", "OnClick");
        GuideArrow.Insert(GuideStatus.Success, "WndClanInfo/InfoFrame/GOClanInfo/btUpgrade", "OnClick");
            GuideArrow.Insert(GuideStatus.Success, "WndClanInfo/pnDialog/FightTeamUpgrade(Clone)/btUpgrade", "OnClick");
        
        if (!bOpenWnd)
        {
            GuideArrow.Launch();
        }
        else
        {
            MasterWnd.Create("WndClanInfo");
            GuideArrow.Ready();
        }
    }

    /// <summary>
    /// 伤害加成
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideBossBuff(object info, bool bOpenWnd = false)
    {
        // info and bOpenWnd are ignored; the method only creates the boss effect window.
        WndBossEffect.Create();
    }

    /// <summary>
    /// 显示世界Boss窗口
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideBossWnd(object info, bool bOpenWnd = false)
    {
        // The battle window opens only while world-boss data exists, its activity is open and the
        // boss is alive. Otherwise the info window opens.
        WorldBossData rst = (WorldBossData)PlayerData.GlobalData[PlayerData.WorldBoss];
        if (rst != null && rst.isActivityOpen && !rst.IsBossDead())
            WndWorldBossBattle.Create();
        else
            WndWorldBossInfo.Create(null);
    }

    /// <summary>
    /// 显示战队pk战斗结果
    /// </summary>
    /// <param name="info"></param>
    /// <param name="bOpenWnd"></param>
    public static void GuideSCPvPBattleResult(object info, bool bOpenWnd = false)
    {
        GameObject parent = GameObject.Find("PanelUI 2 MessageBox");
        CMD_G_CSFightRecord msg = new CMD_G_CSFightRecord();
        // The result window opens only when LookMyLastRecord fills msg and returns true.
        if (ServerClanPvPData.myData.LookMyLastRecord(ref msg))
        {
            WndSCBattleResult.Create(msg);
        }
    }



    #endregion
    #endregion
}
