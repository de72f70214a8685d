// Tests of the master's windows, through the Player and the game's own code against the stand-in servers (login.txt and master.txt): details and level, bag, equipment, smithing, skills, talents, battle array, element power, a refused talent.
using System.Threading;
using Xunit;
using static PlayerRun;

public class MasterTests
{
    const string A = PlayerRun.ANCHOR;
    const string W = PlayerRun.WINDOW;
    const string BOX = PlayerRun.MESSAGE_BOX;
    const string GAME = StandInServer.GAME;
    /// <summary>
    /// Tapping the master's portrait opens WndTalent, and its MasterFrame buttons lead to the other
    /// master windows.
    /// </summary>
    const string PORTRAIT = A + "/PanelUI/TOPLEFT/GOPortrait/FullInfo/GOIcon/Icon - Master";
    const string ELM = W + "/WndElmPower";

    // 两次点击 (在双击的间隔内)
    static string DoubleTap(string path, int frames)
    {
        // The first tap has no frame wait after it, so both taps land within the double-tap
        // interval; path must start with a quote, like the constants.
        return "tap " + path + "\"\n" + Tap(path, frames);
    }

    static string Drag(string from, string to)
    {
        // Both paths must start with a quote; the drag is given 20 frames to settle.
        return "drag " + from + "\" " + to + "\"\nframes 20\n";
    }

    // show 打印的第 n 棵 (从 0 起) 以 root 为根的树: root 这一行和其后缩进的各行
    static string Tree(string shown, string root, int n)
    {
        // Drops the carriage returns so lines compare exactly whatever newlines the Player
        // printed.
        string[] lines = shown.Replace("\r", "").Split('\n');
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        for (int i = 0; i < lines.Length; i++)
        {
            // n is only decremented when a line equals root, because && short-circuits; with n = 1
            // the first FlagSlot1 line is skipped and the second is taken.
            if (lines[i] == root && n-- == 0)
            {
                sb.Append(lines[i]);
                // Collects the lines after root that start with a space, which are its indented
                // children, and stops at the first line that is not indented.
                for (i++; i < lines.Length && lines[i].StartsWith(" "); i++)
                    sb.Append('\n').Append(lines[i]);
                return sb.ToString();
            }
        }
        // Assert.Fail throws, so the return below is only there for the compiler.
        Assert.Fail("no tree " + root + " in:\n" + shown);
        return null;
    }

    static T Sent<T>(PlayerRun run, uint main, uint sub) where T : struct
    {
        // A timeout of 0 is used because Play has already returned, so the game sent everything it
        // was going to send.
        StandInServer.Message m = run.Server.WaitFor(GAME, main, sub, 0);
        // Fails with the main and sub codes in the message, not with a null dereference in
        // Bytes2Struct.
        Assert.True(m != null, "nothing sent on " + main + " " + sub);
        return Converter.Bytes2Struct<T>(m.data);
    }

    [Fact]
    public void TheDetailsShowTheMasterAndALevelUpShowsItsWindowAndTheNewGrade()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            // 进入城镇一秒后, 服务器推送升级
            Thread push = run.PushInTheTown("send game 30400 14152 CMD_G_LevelUpgradeSuc {dwUser: 5001, iLevel: 13, iXp: 0}");
            // Opens the detail window from the talent window, then waits 200 frames so the pushed
            // level-up has arrived before the message layer and the HUD grade are printed.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(PORTRAIT, 30) + Tap(W + "/WndTalent/MasterFrame/Button1", 30) + Show(W + "/WndDetail")
                + "frames 200\n" + Show(BOX) + Show(A + "/PanelUI/m_numGrade"));
            // Joining makes sure the push has been sent before the asserts read the server.
            push.Join();
            Assert.Contains("lbAttack \"攻击：[A75301]150[-]\"", shown);
            Assert.Contains("sldHP \"1200\"", shown);
            // Level 13 is drawn as the digits 1 and 3, both in the upgrade window and on the HUD
            // grade below.
            Assert.Contains("MasterUpgradeWnd\n    numGrade\n      atlas\n      1 [1]\n      3 [3]", shown.Replace("\r", ""));
            Assert.Contains("m_numGrade\n  atlas\n  1 [1]\n  3 [3]", shown.Replace("\r", ""));
        }
    }

    [Fact]
    public void TheRankIsRaisedWithItsPointsAndPaysItsSalary()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            string rank = W + "/WndRank";
            // Opens the rank window, raises the rank, prints the window again, takes the salary
            // and prints the gold.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(PORTRAIT, 30) + Tap(W + "/WndTalent/MasterFrame/Button2", 30) + Show(rank)
                + Tap(rank + "/GONext/btnUpgrade", 20) + Show(rank) + Tap(rank + "/btnSalary", 20) + Show(A + "/PanelUI/m_lbGold"));
            Assert.Contains("lbNameNext \"LV.2\n队长\"", shown.Replace("\r", ""));
            // The rank points are full at 100/100, so the upgrade is allowed.
            Assert.Contains("sliderRankXp \"100/100\"", shown);
            // 30400/15170 is the rank raise and 30400/15174 below is the salary.
            Assert.NotNull(run.Server.WaitFor(GAME, 30400, 15170, 0));
            Assert.Contains("获得新的称号：[[00FF00]队长[-]]", shown);
            Assert.Contains("lbRankAttr \"[692A00]领主和士兵力量：[0E7300]+10[-]\"", shown);
            Assert.NotNull(run.Server.WaitFor(GAME, 30400, 15174, 0));
            // The master starts with 5000 gold, so 5300 means a salary of 300.
            Assert.Contains("m_lbGold \"5300\"", shown);
        }
    }

    [Fact]
    public void TheBagSellsUsesSortsAndExpands()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            string bag = W + "/WndItem/Panel - Slots";
            // Selects slot 103 and sells it, uses slot 102, sorts, then taps slot 0, which brings
            // up the expand-bag box, and confirms it.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/Button - Item", 30) + Show(bag)
                + Tap(bag + "/103", 10) + Show(W + "/WndItem/pnUnit") + Tap(W + "/WndItem/pnUnit/ItemTip/btnSell", 20) + Show(A + "/PanelUI/m_lbGold")
                + Tap(bag + "/102", 10) + Tap(W + "/WndItem/pnUnit/ItemTip/btnUse", 20) + Tap(W + "/WndItem/btnSort", 20)
                + Tap(bag + "/0", 10) + Show(BOX) + Tap(BOX + "/MessageBox/ButtonOK", 20) + Show(A + "/PanelUI/m_lbDiamond") + Show(bag));
            // 进入游戏的物品 (草药在 103), 其提示与售价
            Assert.Contains("lbName \"[FFF2C5]草药[-]\"", shown);
            Assert.Contains("lbPrice \"[FFEEAC]售价：    [-]50\"", shown);
            // The herb is sold from slot 103 for its price of 50, so the gold goes from 5000 to
            // 5050.
            Assert.Equal(103, Sent<CMD_G_SellItem>(run, 30400, 21320).iSlot);
            Assert.Contains("m_lbGold \"5050\"", shown);
            Assert.Equal(102, Sent<CMD_G_UseItem>(run, 30400, 20210).iIndex);
            // 30400/20200 follows the sort tap; the element sort below sends 20200 as well.
            Assert.NotNull(run.Server.WaitFor(GAME, 30400, 20200, 0));
            Assert.Contains("lbTitle \"扩展背包\"", shown);
            // The expansion asks for 5 more slots, and a slot named 125 is listed in the bag
            // afterwards.
            Assert.Equal(5, Sent<CMD_G_IncBagSlot>(run, 30400, 21230).iCount);
            Assert.Contains("m_lbDiamond \"70\"", shown);
            Assert.Contains("  125\n", shown.Replace("\r", ""));
        }
    }

    [Fact]
    public void AnItemIsEquippedAndUnequippedByDragging()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            string item = W + "/WndItem";
            // Drags bag slot 101 onto equipment slot 15 and back, printing both slots after the
            // moves.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/Button - Item", 30) + Drag(item + "/Panel - Slots/101", item + "/Panel - Back/15")
                + Show(item + "/Panel - Back/15") + Drag(item + "/Panel - Back/15", item + "/Panel - Slots/101") + Show(item + "/Panel - Back/15") + Show(item + "/Panel - Slots/101"));
            // The first drag logs the move from 101 to 15, and the item then sits under slot 15.
            Assert.Contains("Send Req: Move Item: 101 <-> 15", shown);
            Assert.Contains("15\n  Item(Clone)", shown.Replace("\r", ""));
            // The drag back is checked as a move from 15 to 101.
            CMD_G_MoveItem back = Sent<CMD_G_MoveItem>(run, 30400, 21220);
            Assert.Equal(15, back.iSlotFrom);
            Assert.Equal(101, back.iSlotTo);
            // The item is back under bag slot 101, after its background and switchable panel.
            Assert.Contains("101\n  Bg [win_beibaoge]\n  switchablePanel\n  Item(Clone)", shown.Replace("\r", ""));
        }
    }

    [Fact]
    public void SmithingStrengthensAndForgesTheWeapon()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            // Opens the smithy building and its function 21, strengthens weapon 101, switches to
            // the forge tab with Button3, forges the same weapon and replaces its attribute.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelGame/City/BuildingList/12Tiejiangpu", 20) + Tap(W + "/BuildingFunctionPanel/BtList/21", 30)
                + Tap(W + "/WndSmithing/Panel - Entries/101", 10) + Tap(W + "/WndSmithing/btnSmithing", 30) + Show(W + "/WndSmithing/lbName")
                + Tap(W + "/WndSmithing/SmithyFrame/Button3", 30) + Tap(W + "/WndForge/Panel - Entries/101", 10) + Tap(W + "/WndForge/btnForge", 30)
                + Show(W + "/WndForge/lbForgeNew") + Tap(W + "/WndForge/btnReplace", 30) + Show(W + "/WndForge/lbForgeOld"));
            Assert.Equal(101, Sent<CMD_G_SmithingEquip>(run, 30400, 21240).index);
            // After strengthening, the name shows +3.
            Assert.Contains("lbName \"[FFF2C5]铁剑[-][00FF00]+3[-]\"", shown);
            Assert.Equal(101, Sent<CMD_G_ForgeEquip>(run, 30400, 21250).index);
            Assert.Contains("lbForgeNew \"攻击 +[DD5402]12[-]\"", shown);
            // The replace button sends EFEC_REPLACE, and afterwards the old line shows the forged
            // +12.
            Assert.Equal(ENUM_ForgeEquipConfirm.EFEC_REPLACE, Sent<CMD_G_ForgeEquipConfirm>(run, 30400, 21253).confirmFlag);
            Assert.Contains("lbForgeOld \"攻击 +[DD5402]12[-]\"", shown);
        }
    }

    [Fact]
    public void AHoleIsPunchedAtTheTablesCostAndAGemEmbedded()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            string embed = W + "/WndEmbed";
            // Selects 101 in the embed window and taps the locked Slot 1, which asks for 300 gold;
            // after the confirm it drags gem 104 into the open Slot 0.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelGame/City/BuildingList/12Tiejiangpu", 20) + Tap(W + "/BuildingFunctionPanel/BtList/21", 30)
                + Tap(W + "/WndSmithing/SmithyFrame/Button1", 30) + Tap(embed + "/Panel - Entries/101", 10) + Tap(embed + "/GOGemSlots/Slot 1", 10) + Show(BOX)
                + Tap(BOX + "/MessageBox/ButtonOK", 20) + Drag(embed + "/Panel - Entries/104", embed + "/GOGemSlots/Slot 0") + "frames 10\n" + Show(embed + "/GOGemSlots"));
            Assert.Contains("lbContent \"需要消耗300金币，确认打孔吗？\"", shown);
            // The punch request names equipment 101.
            Assert.Equal(101, Sent<CMD_G_PunchEquip>(run, 30400, 21270).index);
            CMD_G_EmbedEquip gem = Sent<CMD_G_EmbedEquip>(run, 30400, 21260);
            // Gem 5001 goes into slot 0, and that slot then shows its attack +10.
            Assert.Equal(5001, gem.iGemID);
            Assert.Equal(0, gem.iSlot);
            Assert.Contains("lbAttr \"[FFEEAC]攻击 +10[-]\"", shown);
            // 打孔后第二个孔开了 (不再有锁)
            Assert.Contains("Slot 1\n    Bg [win_beibaoge]\n    lbAttr \"\"\n  Slot 2\n    Bg [win_beibaoge]\n    spLock", shown.Replace("\r", ""));
        }
    }

    [Fact]
    public void TheWeaponsLevelIsInheritedAndTheTempleEnchantsAtTheTablesCostAndGivesItsFirstChest()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            string inherit = W + "/WndInherit";
            // Passes the level of 101 on to 105 in the inherit window, then goes to the temple
            // building, enchants, and claims the first chest of the enchant reward list.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelGame/City/BuildingList/12Tiejiangpu", 20) + Tap(W + "/BuildingFunctionPanel/BtList/23", 30)
                + Drag(inherit + "/Panel - Entries/101", inherit + "/SlotParent") + Drag(inherit + "/Panel - Entries/105", inherit + "/SlotChild")
                + Tap(inherit + "/Button - Inherit", 30) + Show(inherit + "/SlotChild/Label") + Tap(inherit + "/btnExit", 20)
                + Tap(A + "/PanelGame/City/BuildingList/108Fumoshendian", 20) + Tap(W + "/BuildingFunctionPanel/BtList/32", 40) + Show(W + "/WndEnchant/goCost")
                + Tap(W + "/WndEnchant/btnEnchant", 30) + Show(A + "/PanelUI 3 Toast") + Show(A + "/PanelUI/m_lbGold")
                + Tap(W + "/WndEnchant/btItemReward", 30) + Tap(W + "/MasterEnchantReward/m_objRewardList/00001/m_btGet", 30) + Show(W + "/MasterEnchantReward"));
            CMD_G_InheritEquip sent = Sent<CMD_G_InheritEquip>(run, 30400, 21280);
            Assert.Equal(101, sent.idxSrc);
            Assert.Equal(105, sent.idxDst);
            // The child item, the leather cap, now shows LV.2.
            Assert.Contains("Label \"[FFF2C5]皮帽[-]\n[0E7300]LV.2[-]\"", shown.Replace("\r", ""));
            // The enchant costs 500 gold, and the gold goes from 5000 to 4500 below.
            Assert.Contains("spIcon [icon_jinbi]\n    lbValue \"500\"", shown.Replace("\r", ""));
            CMD_G_Enchant enchant = Sent<CMD_G_Enchant>(run, 30400, 17210);
            // The enchant request carries building 1 and index 1.
            Assert.Equal(1, enchant.iBID);
            Assert.Equal(1, enchant.iIDX);
            Assert.Contains("新的附魔位激活！[00FF00]【宙斯】[-]", shown);
            Assert.Contains("m_lbGold \"4500\"", shown);
            // 附魔的宝箱: 第一个 (攻击已激活) 领取, 第二个还没达成
            Assert.Equal(1u, Sent<CMD_G_EnchantReward>(run, 30400, 17221).iIndex);
            Assert.Contains("m_lbDesc \"激活宙斯的攻击\"", shown);
            Assert.Contains("m_btGet \"已领取\"", shown);
            Assert.Contains("m_btGet \"未达成\"", shown);
        }
    }

    [Fact]
    public void ASkillLayoutIsSentOnLeavingTheSkills()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            // Taps the first skill in row 1 and leaves, and leaving is what sends the layout.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/Button - Skill", 30) + Tap(W + "/WndSkill/goSkillRow1/0", 10)
                + Tap(W + "/WndSkill/btnExit", 20) + Show(A + "/PanelUI 3 Toast"));
            // The layout sent is 201 and 202 with an empty third row, and a toast confirms it.
            Assert.Equal(new int[] { 201, 202, 0 }, Sent<CMD_G_EquipSkill>(run, 30400, 17190).iSkillID);
            Assert.Contains("Label \"技能配置成功\"", shown);
        }
    }

    [Fact]
    public void ASkillLayoutWithItsMiddleRowEmptyIsSent()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            // 第一与第三行各选一个技能 (选中的比最高行少)
            run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/Button - Skill", 30) + Tap(W + "/WndSkill/goSkillRow2/1", 10) + Tap(W + "/WndSkill/btnExit", 20));
            Assert.Equal(new int[] { 201, 0, 204 }, Sent<CMD_G_EquipSkill>(run, 30400, 17190).iSkillID);
        }
    }

    [Fact]
    public void ATalentIsLearnedAndItsNewSkillShown()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            // Prints the selected talent's cost, learns it, then waits 80 frames for the state to
            // change and for the new-skill dialog.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(PORTRAIT, 30) + Show(W + "/WndTalent/lbTalent") + Tap(W + "/WndTalent/btnLearn", 80)
                + Show(W + "/WndTalent/pnTalent") + Show(BOX));
            Assert.Contains("lbTalent \"[00FF00]【雷霆之怒】[-]\n需要[00FF00]5[-]潜能点\"", shown.Replace("\r", ""));
            // The learned talent is 103, which costs 5 potential points, and its orb then reads
            // activated.
            Assert.Equal(103, Sent<CMD_G_LearnTalent>(run, 30400, 15160).iTalentID);
            Assert.Contains("103 [bt_qiannengqiu1_1]\n    lbState \"已激活\"", shown.Replace("\r", ""));
            // 天赋给的新技能 (16182): 名字与说明来自表
            Assert.Contains("DlgNewSkill(Clone)", shown);
            // The dialog shows the new skill's name.
            Assert.Contains("lbName \"雷霆一击\"", shown);
        }
    }

    [Fact]
    public void ATalentNeedingMorePotentialThanTheMasterHasIsRefusedAndNothingSent()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            // Selects talent 104 instead of the default one before tapping learn.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(PORTRAIT, 30) + Tap(W + "/WndTalent/pnTalent/104", 10) + Tap(W + "/WndTalent/btnLearn", 20) + Show(BOX));
            // 神之庇护要 50 点潜能, 领主只有 20: 缺少的条件 (MasterData.CalcLackResource)
            Assert.Contains("lbTitle \"[FF0000]缺少以下条件[-]\"", shown);
            // The lack shown is 50 needed minus 20 held, which is 30.
            Assert.Contains("LackObj(Clone) \"x 30\"", shown);
            // Nothing is sent on 30400/15160, so the refusal happens in the client alone.
            Assert.Null(run.Server.WaitFor(GAME, 30400, 15160, 0));
        }
    }

    [Fact]
    public void TheBattleArrayAsksForTheLayoutAndSendsTheChangedOneOnLeaving()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            string array = W + "/WndArray";
            // Opening the window asks for the layout, and the drag puts unit 22 at position 4
            // before leaving.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/Button - Array", 30) + Show(array + "/lbInfo")
                + Drag(array + "/Panel - Entries/22", array + "/GOArray/4") + Tap(array + "/btnExit", 20));
            // 30400/91001 is the layout request sent when the window opens.
            Assert.NotNull(run.Server.WaitFor(GAME, 30400, 91001, 0));
            // Two of three places are taken, shown before the drag.
            Assert.Contains("lbInfo \"出战人数：[0E7300]2/3[-]\"", shown);
            Assert.Contains("弓箭手上阵(后军)", shown);
            // Index 4 now holds 22, next to the earlier 1 and 21; the others stay 0.
            Assert.Equal(new int[] { 0, 1, 21, 0, 22 }, Sent<CMD_G_BattleArrayInfo>(run, 30400, 91002).iPosition);
        }
    }

    [Fact]
    public void TheBattleFlagIsUpgradedAndTheElementsEaten()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            // Upgrades the battle flag through its dialog, then eats all the elements through the
            // preview and prints the result and slot 1002.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/btnElmPower", 40) + Tap(ELM + "/btnUpgrade", 20)
                + Tap(ELM + "/pnDialog/DlgBattleFlagUpgrade(Clone)/btnUpgrade", 30) + Show(ELM + "/lbLevel")
                + Tap(ELM + "/btnEatAll", 20) + Tap(ELM + "/pnUnit/DlgElmEatPreview(Clone)/btnConfirm", 30) + Show(ELM + "/pnUnit") + Show(ELM + "/pnElms/ElmSlot1002"));
            // Both the flag and the elements are sent on main 32600, not 30400; the flag upgrade
            // has type 1 and brings LV.2.
            Assert.Equal(1, Sent<CMD_G_BattleFlagUpgrade>(run, 32600, 14160).iType);
            Assert.Contains("lbLevel \"LV.2\"", shown);
            // 32600/21361 is the eating request.
            Assert.NotNull(run.Server.WaitFor(GAME, 32600, 21361, 0));
            // 吞噬的结果: 火焰纹章升到 2 级
            Assert.Contains("DlgElmEatResult(Clone)", shown);
            Assert.Contains("lbLevel \"[FFEEAC]lv1[-]                    [00FF00]lv2[-]\"", shown);
            Assert.Contains("ElmSlot1002\n  Bg [win_beibaoge]\n", shown.Replace("\r", ""));
        }
    }

    [Fact]
    public void AnElementIsEquippedAndTakenOffAndTheSlotsExpandedAndSorted()
    {
        using (PlayerRun run = new PlayerRun("master.txt"))
        {
            // 装上之后, 服务器对卸下的回复
            Thread takeOff = run.AfterTheGameSends(32600, 21370, delegate
            {
                run.Server.Forget(GAME, 32600, 21370);
                // The reply puts item 9001 back at index 1001 and sends an entry for 65537 with
                // only its index set.
                run.Server.On(GAME, 32600, 21370, 32600, 21372, "CMD_G_ItemData {key: 11, iIndex: 1001, iID: 9001, iCount: 1} + CMD_G_ItemData {iIndex: 65537}");
            });
            // A double tap equips element 1001 into FlagSlot1 and another takes it off, with
            // FlagSlot1 printed after each; then slot 0 asks to expand, the expansion is
            // confirmed, and the elements are sorted.
            string shown = run.Play(PlayerRun.TO_TOWN + Tap(A + "/PanelUI/btnElmPower", 40) + DoubleTap(ELM + "/pnElms/ElmSlot1001", 20) + Show(ELM + "/goSlots/FlagSlot1")
                + DoubleTap(ELM + "/goSlots/FlagSlot1", 20) + Show(ELM + "/goSlots/FlagSlot1") + Tap(ELM + "/pnElms/ElmSlot0", 10) + Show(BOX)
                + Tap(BOX + "/MessageBox/ButtonOK", 20) + Show(A + "/PanelUI/m_lbDiamond") + Tap(ELM + "/btnSort", 20));
            // The reply rule must have been swapped before the asserts, so the thread is joined
            // first.
            takeOff.Join();
            // The equip moves 1001 into slot [1], which is 65537.
            Assert.Contains("Send Req: Equip Elm [1] = 1001 -> 65537", shown);
            // The first print of FlagSlot1 holds the item, and the second one, after the take-off,
            // no longer does.
            Assert.Contains("Item(Clone)", Tree(shown, "FlagSlot1", 0));
            CMD_G_EquipElm off = Sent<CMD_G_EquipElm>(run, 32600, 21370);
            // The take-off reverses the move: from 65537 back to 1001.
            Assert.Equal(65537, off.iSlotFrom);
            Assert.Equal(1001, off.iSlotTo);
            Assert.DoesNotContain("Item(Clone)", Tree(shown, "FlagSlot1", 1));
            Assert.Contains("本次扩充可增加4个背包格子", shown);
            // The element expansion adds 4 slots and leaves 70 diamonds.
            Assert.Equal(4, Sent<CMD_G_IncBagSlot>(run, 32600, 21390).iCount);
            Assert.Contains("m_lbDiamond \"70\"", shown);
            // The element sort also sends 20200, but on main 32600.
            Assert.NotNull(run.Server.WaitFor(GAME, 32600, 20200, 0));
        }
    }
}
