// Tests of the daily sign-in and quests, tasks, chat, friends, feedback, pets, sacrifice and VIP jobs, through the Player and the game's own code against the stand-in servers (login.txt and daily.txt).
using System.Threading;
using Xunit;
using static PlayerRun;

public class DailyTests
{
    const string A = PlayerRun.ANCHOR;
    const string W = PlayerRun.WINDOW;
    const string BOX = PlayerRun.MESSAGE_BOX;
    // 进城后关掉公告打开的签到窗口
    const string IN_TOWN = PlayerRun.TO_TOWN + "tap " + W + "/WndDaily/btnExit\"\nframes 10\n";

    [Fact]
    public void ClosingTheAnnouncementOpensTheSignInAndSigningInShowsTheReward()
    {
        using (PlayerRun run = new PlayerRun("daily.txt"))
        {
            // Written out by hand, a script is lines of the form tap "path", frames n and show
            // "path". The opening quote comes with A or W. Tapping SignIn2 sends iSigned 2.
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + W + "/WndDaily/SignIn2/btnSignIn\"\nframes 20\nshow " + A + "/PanelUI\"\nshow " + W + "\"");
            CMD_G_SignReward sent = Converter.Bytes2Struct<CMD_G_SignReward>(run.Server.WaitFor(StandInServer.GAME, 31100, 21300, 0).data);
            Assert.Equal(2, sent.iSigned);
            Assert.Contains("goMark \"已领取\"", shown);
            Assert.Contains("m_lbGold \"5500\"", shown);
            Assert.Contains("m_lbFood \"3200\"", shown);
        }
    }

    [Fact]
    public void TheDailyQuestsListTheQuestsAndClaimAnActivityReward()
    {
        using (PlayerRun run = new PlayerRun("daily.txt"))
        {
            // After the activity reward request 21310, quest 2 is pushed as done, 2 of 2, which
            // the arena line below shows.
            Thread push = run.PushAfter(31100, 21310, "send game 31100 100000 CMD_G_DailyQuest {dwUserID: 5001, iQuestID: 2, iCurrent: 2, iFinish: 2}");
            string shown = run.Play(PlayerRun.TO_TOWN + "tap " + W + "/WndDaily/GOCheck/Button1\"\nframes 20\ntap " + W + "/WndActive/Level2/btnGet\"\nframes 40\nshow " + A + "/PanelUI/m_lbGold\"\nshow " + W + "\"");
            push.Join();
            Assert.Equal(2, Converter.Bytes2Struct<CMD_G_ActiveReward>(run.Server.WaitFor(StandInServer.GAME, 31100, 21310, 0).data).iLevel);
            Assert.Contains("lbQuest \"挑战副本\n完成3次副本\n3/3(活跃度+10)\"", shown);
            Assert.Contains("lbQuest \"竞技场\n挑战2次竞技场\n2/2(活跃度+10)\"", shown);
            Assert.Contains("lbActive \"45/100\"", shown);
            Assert.Contains("m_lbGold \"7500\"", shown);
            // The slice runs from the last Level2 to the last Level3, so it covers only level 2 of
            // the final dump. After the claim that level holds a mark and no button.
            string level2 = shown.Substring(shown.LastIndexOf("Level2"), shown.LastIndexOf("Level3") - shown.LastIndexOf("Level2"));
            Assert.Contains("goMark", level2);
            Assert.DoesNotContain("btnGet", level2);
        }
    }

    [Fact]
    public void ATaskFromTheTownsListIsRewardedAndAnotherFinishedFast()
    {
        using (PlayerRun run = new PlayerRun("daily.txt"))
        {
            string tasks = A + "/PanelUI/goTask/m_taskListObj";
            // Tasks are children of the town's task list, named 0103 and X104. ButtonGet sends
            // 81005 for task 103, and ButtonFast sends 81006 for task 104.
            string shown = run.Play(IN_TOWN + "tap " + tasks + "/0103\"\nframes 20\nshow " + W + "\"\ntap " + W + "/TaskPanel/ButtonGet\"\nframes 20\n"
                + "tap " + tasks + "/X104\"\nframes 20\ntap " + W + "/TaskPanel/ButtonFast\"\nframes 20\nshow " + A + "/PanelUI\"\nshow " + W + "\"");
            Assert.Equal(103, Converter.Bytes2Struct<CMD_G_TaskRequest>(run.Server.WaitFor(StandInServer.GAME, 31000, 81005, 0).data).iTaskID);
            Assert.Equal(104, Converter.Bytes2Struct<CMD_G_TaskRequest>(run.Server.WaitFor(StandInServer.GAME, 31000, 81006, 0).data).iTaskID);
            Assert.Contains("lbName \"初试身手\"", shown);
            Assert.Contains("m_describe \"挑战竞技场(1/1)\"", shown);
            Assert.Contains("m_describe \"收集物品(5/5)\"", shown);
            Assert.Contains("m_lbGold \"5500\"", shown);
            Assert.Contains("m_lbDiamond \"70\"", shown);
            // After the reward, task 0103 is gone from the last dump of the task list.
            Assert.DoesNotContain("0103", shown.Substring(shown.LastIndexOf("goTask")));
        }
    }

    [Fact]
    public void ChatSendsWorldTeamAndPrivateLinesAndShowsAPushedLine()
    {
        using (PlayerRun run = new PlayerRun("daily.txt"))
        {
            // The push uses 51001, the same sub as the client's world line, and it is sent after
            // that line.
            Thread push = run.PushAfter(30700, 51001, "send game 30700 51001 CMD_G_WorldChat {dwUserID: 6002, cUserNickName: \"火之领主\", cChat: \"有人组队吗\"}");
            string chat = W + "/WndChat/PopupList";
            string shown = run.Play(IN_TOWN + "tap " + A + "/PanelUI/btnChat\"\nframes 20\ntype " + chat + "/wholeInput\" 大家好\nframes 40\nshow " + W + "/WndChat/m_textList\"\nshow " + A + "/PanelUI/TownChat\"\n"
                + "tap " + chat + "\"\nframes 10\ntap " + chat + "/go/Button1\"\nframes 10\ntype " + chat + "/wholeInput\" 战队集合\nframes 10\n"
                + "tap " + W + "/WndChat/btnExit\"\nframes 10\ntap " + A + "/PanelUI/btnFriend\"\nframes 30\ntap " + W + "/WndSocial/mUserList/6001/mButtons/0\"\nframes 20\n"
                + "type " + chat + "/privateInput\" 你好\nframes 10\nshow " + W + "/WndChat/m_textList\"");
            push.Join();
            // 9 bytes from offset 36 hold 大家好, three characters of three UTF-8 bytes each. 战队集合
            // takes 4 × 3 = 12 bytes.
            Assert.Equal("大家好", Text(run.Server.WaitFor(StandInServer.GAME, 30700, 51001, 0).data, 36, 9));
            Assert.Equal("战队集合", Text(run.Server.WaitFor(StandInServer.GAME, 30700, 51006, 0).data, 36, 12));
            byte[] line = run.Server.WaitFor(StandInServer.GAME, 30700, 51000, 0).data;
            // The private line carries the target's name in 32 bytes from offset 40, and the text
            // from 72 to the end.
            Assert.Equal("雷之领主", Text(line, 40, 32));
            Assert.Equal("你好", Text(line, 72, line.Length - 72));
            Assert.Contains("textLabel \"[FFFFFF][世界][FFF600]风之领主[-]：大家好[-]\n[FFFFFF][世界][FFF600]火之领主[-]：有人组队吗[-]\"", shown);
            // The pushed line carries the sender as 用户,6002-火之领主, built from its dwUserID and
            // nickname.
            Assert.Contains("用户,6002-火之领主", shown);
            Assert.Contains("Label \"[FFFFFF][世界][FFF600]火之领主[-]：有人组队吗[-]\"", shown);
            Assert.Contains("[B404AE][私聊]您对[FFF600]雷之领主[-]说：你好[-]", shown);
        }
    }

    [Fact]
    public void FriendsAreListedAddedAcceptedAndRemoved()
    {
        using (PlayerRun run = new PlayerRun("daily.txt"))
        {
            // After the add request 109001, a new friend, 6003, is pushed. The script then accepts
            // it on tab 2 and removes 6001 from tab 0 through the popup and the message box.
            Thread push = run.PushAfter(32000, 109001, "send game 32000 109001 CMD_G_FriendData {dwUserID: 5001, dwF_UID: 6003, cF_NickName: \"水之领主\", iF_Occupation: 2, iF_Grade: 9, iF_Status: 1}");
            string social = W + "/WndSocial";
            string shown = run.Play(IN_TOWN + "tap " + A + "/PanelUI/btnFriend\"\nframes 30\nshow " + social + "/mUserList\"\n"
                + "tap " + social + "/mButtonsDown1\"\nframes 10\ntype " + social + "/Panel/WndFindFriend/mInput\" 火之领主\ntap " + social + "/Panel/WndFindFriend/mButtonLeft\"\nframes 30\nshow " + A + "/PanelUI 3 Toast\"\n"
                + "tap " + social + "/2\"\nframes 10\ntap " + social + "/mUserList/6003/mButtons/0\"\nframes 20\ntap " + social + "/0\"\nframes 10\n"
                + "tap " + social + "/mUserList/6001\"\nframes 10\ntap " + social + "/mUserList/6001/PopupButtons(Clone)/1\"\nframes 10\ntap " + BOX + "/MessageBox/ButtonOK\"\nframes 20\nshow " + social + "/mUserList\"");
            push.Join();
            Assert.Equal("火之领主", Converter.Bytes2Struct<CMD_G_Friend_ARG>(run.Server.WaitFor(StandInServer.GAME, 32000, 109001, 0).data).cF_NickName);
            Assert.Equal(6003u, Converter.Bytes2Struct<CMD_G_Friend_ARG>(run.Server.WaitFor(StandInServer.GAME, 32000, 109003, 0).data).dwF_UID);
            Assert.Equal(6001u, Converter.Bytes2Struct<CMD_G_Friend_ARG>(run.Server.WaitFor(StandInServer.GAME, 32000, 109006, 0).data).dwF_UID);
            Assert.Contains("mLabelName \"[692A00]雷之领主[-]\"", shown);
            Assert.Contains("mLabelOccupation \"[692A00]战士[-]\"", shown);
            Assert.Contains("Label \"火之领主:好友请求成功\"", shown);
            // Only the last dump of the list is searched: it must hold the new friend and no
            // longer the removed 雷之领主.
            string after = shown.Substring(shown.LastIndexOf("mUserList"));
            Assert.Contains("mLabelName \"[692A00]水之领主[-]\"", after);
            Assert.DoesNotContain("雷之领主", after);
        }
    }

    /// <summary>
    /// SERVICE opens the service panel from the settings and fills in the phone field, so each
    /// feedback test only adds its text and the submit.
    /// </summary>
    const string SERVICE = IN_TOWN + "tap " + A + "/PanelUI/btnSetting\"\nframes 20\ntap " + W + "/WndSetting/m_btServive\"\nframes 20\ntype " + W + "/ServicePanel/m_inputTL\" 13800138000\n";

    [Fact]
    public void FeedbackFromTheSettingsIsSentAndThanked()
    {
        using (PlayerRun run = new PlayerRun("daily.txt"))
        {
            string shown = run.Play(SERVICE + "type " + W + "/ServicePanel/m_inputCTT\" 签到奖励没收到\ntap " + W + "/ServicePanel/m_btSubmit\"\nframes 20\nshow " + BOX + "\"");
            byte[] sent = run.Server.WaitFor(StandInServer.GAME, 31900, 107001, 0).data;
            // The number starts at byte 4 in a 16-byte field. The assertion expects Text to return
            // only the 11 digits; the feedback text follows from byte 20 to the end.
            Assert.Equal("13800138000", Text(sent, 4, 16));
            Assert.Equal("签到奖励没收到", Text(sent, 20, sent.Length - 20));
            Assert.Contains("lbTitle \"感谢您对我们的支持！\"", shown);
        }
    }

    [Fact]
    public void FeedbackWithAnEmptyTextIsRefused()
    {
        using (PlayerRun run = new PlayerRun("daily.txt"))
        {
            // No content is typed, so the submit must be refused locally with a toast.
            string shown = run.Play(SERVICE + "tap " + W + "/ServicePanel/m_btSubmit\"\nframes 10\nshow " + A + "/PanelUI 3 Toast\"");
            Assert.Contains("Label \"内容不能为空!\"", shown);
            // The null shows that no feedback request left the client.
            Assert.Null(run.Server.WaitFor(StandInServer.GAME, 31900, 107001, 0));
        }
    }

    [Fact]
    public void APetIsHatchedAndFedInTheField()
    {
        using (PlayerRun run = new PlayerRun("town.txt", "daily.txt"))
        {
            // After the hatch request 103001, slot 2 is pushed as hatched. Feeding then taps
            // PetItemButton2 and sends iIndex 2.
            Thread push = run.PushAfter(31400, 103001, "send game 31400 103009 CMD_G_PetBornOver {dwUserID: 5001, iIndex: 2}");
            // field reopens 11Xunlongchang and its function before each of the three actions,
            // hatch, feed and train.
            string field = IN_TOWN + "tap " + A + "/PanelGame/City/BuildingList/11Xunlongchang\"\nframes 20\ntap " + W + "/BuildingFunctionPanel/BtList/11\"\nframes 20\n";
            string shown = run.Play(field + "tap " + W + "/BuildingUpgradePanel/m_btHatch\"\nframes 20\nshow " + W + "\"\ntap " + W + "/PetHatchPanel/m_btHatch\"\nframes 40\n"
                + field + "tap " + W + "/BuildingUpgradePanel/m_btFeed\"\nframes 20\ntap " + W + "/PetTrainPanelMain/m_PetList/PetItemButton2\"\nframes 10\n"
                + "tap " + W + "/PetTrainPanelMain/m_petTrainInfoPanel/m_btFeed\"\nframes 20\nshow " + A + "/PanelUI\"\nshow " + W + "\"\n"
                + field + "tap " + W + "/BuildingUpgradePanel/m_btTrain\"\nframes 20\ntap " + W + "/ProductPanel/601/m_btProduct\"\nframes 20\n"
                + "show " + A + "/PanelGame/City/PanelUI Building/11Xunlongchang\"\nshow " + A + "/PanelGame/City/PanelUI Building/10Dongxue\"");
            push.Join();
            Assert.Equal(14001, Converter.Bytes2Struct<CMD_G_PetBornRequest>(run.Server.WaitFor(StandInServer.GAME, 31400, 103001, 0).data).iEggID);
            Assert.Equal(2, Converter.Bytes2Struct<CMD_G_PetHungerRequest>(run.Server.WaitFor(StandInServer.GAME, 31400, 103026, 0).data).iIndex);
            // 训练: 宠物场的生产项
            CMD_G_Product train = Converter.Bytes2Struct<CMD_G_Product>(run.Server.WaitFor(StandInServer.GAME, 30300, 13023, 0).data);
            // iBID 11 comes from the building name 11Xunlongchang, and iType 601 from the product
            // entry ProductPanel/601.
            Assert.Equal(11, train.iBID);
            Assert.Equal(601, train.iType);
            // 训练只得到宠物场的回复: 宠物场在训练, 洞穴空闲
            Assert.Contains("11Xunlongchang\n  Centor\n  Head\n  Time\n    TimeSlider(Clone)", shown.Replace("\r", ""));
            Assert.Contains("10Dongxue\n  Centor\n  Head\n    BuildingHeadState(Clone)\n      m_spIcon [bt_kongxian]", shown.Replace("\r", ""));
            Assert.Contains("m_lbName \"火龙蛋\"", shown);
            Assert.Contains("m_labelName \"火龙<1>在休息0\"", shown);
            // 登录时的宠物 (30001 113, 城镇载入后由 PetMain 收到)
            Assert.Contains("m_labelName \"小火\"", shown);
            Assert.Contains("m_lbGold \"4000\"", shown);
            Assert.Contains("m_lbFood \"2800\"", shown);
        }
    }

    [Fact]
    public void TheCaveIsSearchedAndItsFindShown()
    {
        using (PlayerRun run = new PlayerRun("town.txt", "daily.txt"))
        {
            // Once the product request 13023 is sent, the finished search is pushed with iGold
            // 4800, which the gold label shows at the end.
            Thread push = run.PushAfter(30300, 13023, "send game 30300 13035 CMD_GCaveProductFinish {dwUserID: 5001, iBuildID: 10, iWorker: 4, iGold: 4800, iFood: 3000, iGoods: 14001, iCount: 1}");
            string shown = run.Play(IN_TOWN + "tap " + A + "/PanelGame/City/BuildingList/10Dongxue\"\nframes 20\ntap " + W + "/BuildingFunctionPanel/BtList/20\"\nframes 20\nshow " + W + "\"\n"
                + "tap " + W + "/PetCavePanel/m_objProductList/01/m_btProduct\"\nframes 40\nshow " + A + "/PanelUI\"");
            push.Join();
            CMD_G_Product sent = Converter.Bytes2Struct<CMD_G_Product>(run.Server.WaitFor(StandInServer.GAME, 30300, 13023, 0).data);
            // iBID 10 comes from 10Dongxue, and iType 1 from the product list entry 01.
            Assert.Equal(10, sent.iBID);
            Assert.Equal(1, sent.iType);
            Assert.Contains("m_lbBtName \"[fff6bb]普通探索[-]\"", shown);
            Assert.Contains("m_lbGold \"4800\"", shown);
        }
    }

    [Fact]
    public void AGoddessIsOfferedIncenseAndWorshipped()
    {
        using (PlayerRun run = new PlayerRun("town.txt", "daily.txt"))
        {
            string sub = W + "/WndSacrificeMain/WndSacrificeSub";
            // Choosing item 102 and tapping the button opens WndChangeNum. Its confirm sends
            // 106003 with item 15001 and count 4, and a second tap on the button sends 106002.
            string shown = run.Play(IN_TOWN + "tap " + A + "/PanelGame/City/BuildingList/1Tuteng\"\nframes 20\ntap " + W + "/BuildingFunctionPanel/BtList/19\"\nframes 20\nshow " + W + "\"\n"
                + "tap " + W + "/WndSacrificeMain/Goddess1/buttonNormal\"\nframes 10\ntap " + sub + "/pnClip/102\"\nframes 10\ntap " + sub + "/button\"\nframes 10\n"
                + "tap " + BOX + "/WndChangeNum(Clone)/buttonConfirm\"\nframes 20\ntap " + sub + "/button\"\nframes 20\nshow " + A + "/PanelUI\"");
            CMD_G_WorshipCost cost = Converter.Bytes2Struct<CMD_G_WorshipCost>(run.Server.WaitFor(StandInServer.GAME, 31800, 106003, 0).data);
            Assert.Equal(15001, cost.iItemID);
            Assert.Equal(4, cost.iNum);
            Assert.NotNull(run.Server.WaitFor(StandInServer.GAME, 31800, 106002, 0));
            Assert.Contains("labelProgress \"60/100\"", shown);
            Assert.Contains("Block \"需要领主等级：20\"", shown);
            Assert.Contains("m_lbGold \"4900\"", shown);
            Assert.Contains("m_lbFood \"3500\"", shown);
        }
    }

    [Fact]
    public void VipIsBoughtItsGiftTakenAndItsInfoShownOnTheBar()
    {
        using (PlayerRun run = new PlayerRun("daily.txt"))
        {
            // After the gift request 104005, VIP info with grade 2 is pushed. The bar reads VIP1
            // after the purchase and VIP2 after the push.
            Thread push = run.PushAfter(31600, 104005, "send game 31600 104011 CMD_G_VipInfo {dwUserID: 5001, iGrade: 2, iTime: 86400, iGift: 1}");
            string shown = run.Play(IN_TOWN + "tap " + A + "/PanelUI/m_lbVipGrade\"\nframes 20\ntap " + W + "/VIPBuyPanel/m_btOpen\"\nframes 20\nshow " + W + "\"\n"
                + "tap " + W + "/VIPPayPanel/m_btPay\"\nframes 30\nshow " + A + "/PanelUI\"\ntap " + A + "/PanelUI/btnVIP\"\nframes 20\n"
                + "tap " + W + "/WndRewardVIP/btnGet\"\nframes 40\nshow " + W + "\"\nshow " + A + "/PanelUI/m_lbVipGrade\"");
            push.Join();
            // Paying in VIPPayPanel sends a renewal of type 1.
            Assert.Equal(1, Converter.Bytes2Struct<CMD_G_VipRenewal>(run.Server.WaitFor(StandInServer.GAME, 31600, 104004, 0).data).iType);
            Assert.Contains("m_labelNum \"50\"", shown);
            Assert.Contains("m_lbVipGrade \"VIP1\"", shown);
            Assert.Contains("m_lbDiamond \"30\"", shown);
            // Once the gift is taken, btnGet shows the bt_hui sprite.
            Assert.Contains("btnGet [bt_hui]", shown);
            Assert.Contains("m_lbVipGrade \"VIP2\"", shown);
        }
    }
}
