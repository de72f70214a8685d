/*
 * Turns server broadcast text into chat markup. ParseTextToKeyword scans the text for tags of the
 * form <type:field:...:word> and splits each tag into a KeywordStruct. ParseTxt then reads each
 * tag's leading number, runs the matching handler from mParseFuncs, and replaces the tag text with
 * the handler's result. Most handlers look a name up in game data and build a link or colored
 * label through ChatMessage.PackKeyword. After the tags are replaced, numbered placeholders such
 * as {12} are swapped for the fixed phrases in mTxtInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChatBroadcast : MonoBehaviour
{
    /// <summary>
    /// The numeric value of each member is what appears as the first field of a tag, which ParseTxt
    /// parses as an int to pick a handler; ValueOrString has no handler entry and so goes to the
    /// fallback.
    /// </summary>
    public enum KeywordType
    {
        NULL = 0,
        /// <summary>
        /// 用户信息
        /// </summary>
        User = 1,
        /// <summary>
        /// 物品
        /// </summary>
        Props = 2,
        /// <summary>
        /// 副本
        /// </summary>
        Duplicate = 3,
        /// <summary>
        /// 组队副本
        /// </summary>
        TeamDuplicate = 4,
        /// <summary>
        /// 转盘
        /// </summary>
        Turntable = 5,
        /// <summary>
        /// 值或者字符串
        /// </summary>
        ValueOrString = 6,
        /// <summary>
        /// 资源点（区域）
        /// </summary>
        ResSpotArea = 7,
        /// <summary>
        /// 资源点（点）
        /// </summary>
        ResSpotSpot = 8,
        /// <summary>
        /// 排行榜
        /// </summary>
        Rank = 9,
        /// <summary>
        /// 点击礼包
        /// </summary>
        ClickGiftsBag = 10,
        /// <summary>
        /// VIP
        /// </summary>
        Vip = 11, 
        /// <summary>
        /// 附魔
        /// </summary>
        Enchant = 12,
        /// <summary>
        /// 金矿
        /// </summary>
        GoldGuard = 13,
        /// <summary>
        /// 元素塔
        /// </summary>
        ElementTower = 14,
        /// <summary>
        /// 战队BOSS
        /// </summary>
        FightTeamBoss = 15,
        /// <summary>
        /// 世界BOSS
        /// </summary>
        WorldBoss = 16,
    }

    public struct KeywordStruct
    {
        /// <summary>
        /// All colon-separated fields of one tag in order, including the last one; element 0 is the
        /// type number, so "&lt;1:1234:Bob&gt;" yields "1", "1234", "Bob".
        /// </summary>
        public List<string> sKeyType;
        /// <summary>
        /// Copy of the tag's last field, which most handlers parse as an id.
        /// </summary>
        public string sWord;
        /// <summary>
        /// Index in the source text just after the '&lt;' that opened this tag.
        /// </summary>
        public int offset;
    }

    /// <summary>
    /// Replacements for {n} placeholders, applied in ParseTxt only after all tags; the values are
    /// cast to string there, so every value added here must be a string. Because each key ends with
    /// '}', a short key such as {1} can never match inside {10}, so replacement order does not
    /// change the result.
    /// </summary>
    public static readonly Dictionary<string, object> mTxtInfo = new Dictionary<string, object>
    {
        { "{1}", "获得新称号：" },
        { "{2}", "在击杀怪物时意外发现了" },
        { "{3}", "经过不懈的努力，终于击杀了精英难度的" },
        { "{4}", "通关" },
        { "{5}", "后，发现了妖魔的宝库，得到了" },
        { "{6}", "在冒险过程中意外发现了" },
        { "{7}", "进行祭祀时受到幸运女神眷顾，意外获得了" },
        { "{8}", "完成了首次充值，领取了价值" },
        { "{9}", "的首充礼包奖励" },
        { "{10}", "购买了价值" },
        { "{11}", "的限购礼包，实力快速提升" },
        { "{12}", "在转动" },
        { "{13}", "时，幸运的获得了" },
        { "{14}", "在竞技场大杀四方，达成了" },
        { "{15}", "连胜，谁能阻止TA！" },
        { "{16}", "，成功获得了" },
        { "{17}", "的" },
        { "{18}", "的占领权！" },
        { "{19}", "创建了" },
        { "{20}", "战队，欢迎大家加入！" },
        { "{21}", "战队发布了英雄招募榜，有兴趣的玩家快去瞧瞧吧" },
        { "{22}", "开启" },
        { "{23}", "时，幸运的获得了" },
        { "{24}", "合成了" },
        { "{25}", "实力大增" },
        { "{26}", "战斗力排名第" },
        { "{27}", "上线啦！" },
        { "{28}", "在竞技场蛮力爆发，达到了" },
        { "{29}", "连胜！" },
        { "{30}", "终结了" },
        { "{31}", "的惊人" },
        { "{32}", "经过浴血奋战，通过了组队副本" },
        { "{33}", "恭喜" },
        { "{34}", "成为了尊贵的" },
        { "{35}", "开启了" },
        { "{36}", "穿戴" },
        { "{37}", "隆重登场！" },
        { "{38}", "战队打败了" },
        { "{39}", "，成功抢夺了" },
        { "{40}", "位的魔化附魔，实力得到巨大的提升！" },
        { "{41}", "等级排名第" },
        { "{42}", "战队" },
        { "{43}", "在竞技场达到了20连胜，部落人民表示压力山大！" },
        { "{44}", "在竞技场大杀四方，达到了30连胜，我和我的小伙伴们都惊呆了！" },
        { "{45}", "在竞技场所向披靡，达到了40连胜，已经无人可挡了！" },
        { "{46}", "达到了50连胜，成功的主宰了竞技场，君临天下" },
        { "{47}", "达到了60连胜，超凡入圣，成为部落战神！" },
        { "{48}", "达到了" },
        { "{49}", "连胜，超越了神的杀戮，上天下地，唯我独尊！" },
        { "{50}", "攻击了你的元素塔占领点" },
        { "{51}", "抢占了你的元素塔占领点" },
        { "{52}", "快去报仇吧." },
        { "{53}", "打败了" },
        { "{54}", "成为了" },
        { "{55}", "经过激烈的战斗终于击败了" },
        { "{56}", "在击败" },
        { "{57}", "的战斗意外获得了" },
        { "{58}", "将他的" },
        { "{59}", "战队提升到了" },
        { "{60}", "级" },
        { "{61}", "成功击败了" },
        { "{62}", "的守卫怪物，威风八面！" },
        { "{63}", "恭喜玩家" },
        { "{64}", "第一个通过了" },
        { "{65}", "第二个通过了" },
        { "{66}", "第三个通过了" },
        { "{67}", "，真是无人可挡！" },
        { "{68}", "获得了一个" },
        { "{69}", "将他的战争旗帜提升到第" },
        { "{70}", "成功升级到" },
        { "{71}", "新的占领者，霸气外漏！" },
        { "{72}", "连胜，我和我的小伙伴都震惊了！" },
        { "{73}", "你的" },
        { "{74}", "连胜,被" },
        { "{75}", "终结了！复仇吧，少年！" },
        { "{76}", "经过不断的努力终于达成了附魔全部达到" },
        { "{77}", "级，并获得了神灵的奖励" },
        { "{78}", "在" },
        { "{79}", "的带领下在与" },
        { "{80}", "战斗中坚韧不屈。对" },
        { "{81}", "造成了大量伤害，现在" },
        { "{82}", "还剩余 10% 血量。" },
        { "{83}", "战队的" },
        { "{84}", "拼死一击勇敢的击败了" },
        { "{85}", "对" },
        { "{86}", "造成了最后一击。" },
        { "{87}", "战队全体成员将获得一份神秘奖励。" },
        { "{88}", "造成了最后一击，将获得一份神秘奖励。" },
        { "{89}", "将" },
        { "{90}", "实力大幅提升！" },
        { "{91}", "实力无人能挡！" },
        { "{92}", "实力已经近神！" },
        { "{93}", "达到满级，实力已经超神！" },
        { "{94}", "土豪" },
        { "{95}", "使用" },
        { "{96}", "祝全服玩家劳动节快乐！祝大家都能把努力和汗水变成明天成功的果实！这是" },
        { "{97}", "次送出祝福！劳动诚可贵，身体价更高!再次祝大家健康快乐！" },
        { "{98}", "的51限购礼包，实力快速提升" },
    };

    /// <summary>
    /// Handlers are keyed by KeywordType value. A type with no entry, such as ValueOrString or any
    /// number outside the enum, is routed to the NULL entry's ParseKeyword. A first field that does
    /// not parse as an int becomes 0 and lands on that entry directly.
    /// </summary>
    private delegate string ParseKeywordFunc(KeywordStruct keyword);
    // cycle || reference  function
    private static XMap<int, ParseKeywordFunc> mParseFuncs = new XMap<int, ParseKeywordFunc>
    {
        { (int)KeywordType.User, ParseKeywordName },
        { (int)KeywordType.Props, ParseKeywordProps },
        { (int)KeywordType.Duplicate, ParseKeywordDuplicate },
        { (int)KeywordType.TeamDuplicate, ParseKeywordTeamDuplicate },
        { (int)KeywordType.Turntable, ParseKeywordTurntable },
        { (int)KeywordType.ResSpotArea, ParseKeywordResSpotArea },
        { (int)KeywordType.ResSpotSpot, ParseKeywordResSpotName },
        { (int)KeywordType.Rank, ParseKeywordRank },
        { (int)KeywordType.ClickGiftsBag, ParsekeywordGiftsBag },
        { (int)KeywordType.Vip, ParseKeywordVip },
        { (int)KeywordType.Enchant, ParseKeywordEnchant },
        { (int)KeywordType.GoldGuard, ParseKeywordGoldGuard },
        { (int)KeywordType.ElementTower, ParseKeywordElementTower },
        { (int)KeywordType.FightTeamBoss, ParseKeywordFightTeamBoss },
        { (int)KeywordType.WorldBoss, ParseKeywordWorldBoss },
        { (int)KeywordType.NULL, ParseKeyword }
    };


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// For a User tag the second field is the player's numeric id and sWord the name; both are
    /// handed to ChatMessage.CollectUserInfo before formatting, and "&lt;1:1234:Bob&gt;" gives id
    /// 1234 and name Bob.
    /// </summary>
    public static string ParseKeywordName(KeywordStruct keyword)
    {
        int id = 0;
        // A non-numeric id leaves id at 0.
        int.TryParse(keyword.sKeyType[1], out id);
        ChatMessage.CollectUserInfo(keyword.sWord, (uint)id);

        string result = String.Empty;
        // Another player's name becomes a packed keyword; the local player's own name gets only
        // the color markup closed by [-], with no link.
        if (id != PlayerInfo.m_dwGameID)
        {
            result = ChatMessage.PackKeyword("用户", keyword.sKeyType[1], keyword.sWord, "FFF600");
        }
        else
        {
            result = "[FFF600]" + keyword.sWord + "[-]";
        }
        return result;
    }

    /// <summary>
    /// sWord is an item id; the item's name is packed and wrapped in 【】, preceded by the color
    /// prefix from Item.ColorValue and closed by [-]. A failed lookup returns an empty string, so
    /// the tag disappears from the text.
    /// </summary>
    public static string ParseKeywordProps(KeywordStruct keyword)
    {
        string result = String.Empty;
        G_ItemBase tempItemBase = new G_ItemBase();
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        if (ScriptInfo.GetItemBase(id, ref tempItemBase))
        {
            result = "【" + Item.ColorValue(ref tempItemBase) + ChatMessage.PackKeyword("物品", keyword.sWord, ChatInput.BytesToString(tempItemBase.szName), String.Empty) + "[-]】";
        }
        return result;
    }

    public static string ParseKeywordDuplicate(KeywordStruct keyword)
    {
        string result = String.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        // sWord packs three numbers: the digits above 100000 are the section, the next three
        // digits the part, the last three the difficulty. For 203002, sectionIdx is 1, partIdx is
        // 2 and diffIdx is 1. The lookup then receives (3, 2, 1): part and difficulty go back as
        // 1-based, while the section is passed 0-based.
        int partIdx = (id % 100000) / 1000 - 1;
        int diffIdx = id % 1000 - 1;
        int sectionIdx = (id / 100000) - 1;

        G_FightingScene tempFightingScene = new G_FightingScene();
        if (ScriptInfo.GetFightingScene(partIdx + 1, diffIdx + 1, sectionIdx, ref tempFightingScene) > 0)
        {
            result = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(tempFightingScene.cSceneName), "00FF00");
        }
        return result;
    }

    public static string ParseKeywordTeamDuplicate(KeywordStruct keyword)
    {
        string result = String.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        // The team dungeon id is part * 1000 + difficulty, both 1-based in the id and passed to
        // GetTeamDuplicate 0-based; 3002 gives partIdx 2 and diffIdx 1.
        int partIdx = (id / 1000) - 1;
        int diffIdx = id % 1000 - 1;

        G_TeamDuplicate tempTeamDup = new G_TeamDuplicate();
        if (ScriptInfo.GetTeamDuplicate(partIdx, diffIdx, ref tempTeamDup) > 0)
        {
            // Any difficulty above the first is labelled 精英: 3001 gives diffIdx 0 and 普通, while
            // 3002 gives 精英.
            result = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(tempTeamDup.cSceneName) + "(" + (diffIdx > 0 ? "精英" : "普通") + ")", "00FF00");
        }
        return result;
    }

    public static string ParseKeywordTurntable(KeywordStruct keyword)
    {
        string result = String.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        List<string> turnList = new List<string>
        {
            "优秀转盘",
            "卓越转盘",
            "史诗转盘",
        };
        // sWord is an index 0 to 2 into the wheel names; 3 or more returns an empty string. The
        // link carries the panel path rather than the id.
        if (id < turnList.Count)
        {
            result = ChatMessage.PackKeyword("转盘", "Activities/TurntablePanel", turnList[id], "00FF00");
        }
        return result;
    }

    /// <summary>
    /// sWord is a resource scene id, but the displayed name comes from the area record that the
    /// scene points to through iAreaID. Both lookups must return a value above 0, or the result
    /// stays empty.
    /// </summary>
    public static string ParseKeywordResSpotArea(KeywordStruct keyword)
    {
        string result = String.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);

        G_ResourceScene scene = new G_ResourceScene();
        if (ScriptInfo.G_GetResourceScene(id, ref scene) > 0)
        {
            G_ResourceArea area = new G_ResourceArea();
            if (ScriptInfo.G_GetResourceArea(scene.iAreaID, ref area) > 0)
            {
                result = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(area.cName), "00FF00");
            }
        }
        return result;
    }

    public static string ParseKeywordResSpotName(KeywordStruct keyword)
    {
        string result = String.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);

        G_ResourceSpot spot = new G_ResourceSpot();
        // The id splits into two lookup keys, id / 1000 and id % 1000, so 12005 looks up 12 and 5.
        if (ScriptInfo.G_GetResourceSpot(id / 1000, id % 1000, ref spot) > 0)
        {
            G_ResourceQuality quality = new G_ResourceQuality();
            if (ScriptInfo.G_GetResourceQuality(spot.iQuality, ref quality) > 0)
            {
                // The displayed text is the name of the spot's quality record, not a name of the
                // spot itself.
                result = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(quality.cName), "00FF00");
            }
        }
        return result;
    }

    public static string ParseKeywordRank(KeywordStruct keyword)
    {
        string result = String.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);

        G_RankStatus rankItem = new G_RankStatus();
        // sWord is a rank status id; a failed lookup leaves the result empty.
        if (ScriptInfo.GetRankStatus(id, ref rankItem))
        {
            result = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(rankItem.strName), "00FF00");
        }
        return result;
    }

    public static string ParsekeywordGiftsBag(KeywordStruct keyword)
    {
        string result = String.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        // Ids 1, 2 and 3 map to fixed link phrases, with a leading comma and a trailing '!' so the
        // link continues the sentence before it. Ids 2 and 3 open the same panel path under
        // different labels. Any other id returns an empty string.
        if (id == 1)
        {
            result = "," + ChatMessage.PackKeyword("首充礼包", "Activities/FirstChargePanel", "点击这里领取", "00FF00") + "!";
        }
        else if (id == 2)
        {
            result = "," + ChatMessage.PackKeyword("限购礼包", "Activities/BuyGiftBagPanel", "点击这里购买", "00FF00") + "!";
        }
        else if (id == 3)//新年礼包
        {
            result = "," + ChatMessage.PackKeyword("新年礼包", "Activities/BuyGiftBagPanel", "点击这里购买", "00FF00") + "!";
        }
        return result;
    }

    public static string ParseKeywordVip(KeywordStruct keyword)
    {
        string result = String.Empty;
        int id = 0;
        int.TryParse(keyword.sWord, out id);
        string name = String.Empty;
        // Ids 1 to 3 choose a name; any other id leaves name empty, and the keyword is still
        // packed with that empty display text.
        switch (id)
        {
            case 1: name = "白金VIP1"; break;
            case 2: name = "钻石VIP2"; break;
            case 3: name = "至尊VIP3"; break;
        }
        result = ChatMessage.PackKeyword("VIP", keyword.sWord, name, "00FF00");
        return result;
    }

    public static string ParseKeywordEnchant(KeywordStruct keyword)
    {
        string result = String.Empty;
        string Name = String.Empty;
        int enchantType = 0;
        int enchantIndex = 0;
        // The second field is the enchant type used as the key into GWord.dictEnchantType.
        int.TryParse(keyword.sKeyType[1], out enchantType);
        Name = GWord.dictEnchantType[enchantType];
        // Because sKeyType also holds the last field, "<12:3>" has two entries and names only type
        // 3. "<12:3:2>" has three entries, so it also reads the 1-based index 2 from liEnchantIdx,
        // which is element 1, and appends the 附魔 suffix.
        if (keyword.sKeyType.Count > 2)
        {
            int.TryParse(keyword.sKeyType[2], out enchantIndex);
            Name += GWord.liEnchantIdx[enchantIndex - 1] + "附魔";
        }
        // The link id is sKeyType[0], the type number, whereas most handlers pass sWord.
        result = ChatMessage.PackKeyword("其他", keyword.sKeyType[0], Name, "00FF00");
        return result;
    }

    public static string ParseKeywordGoldGuard(KeywordStruct keyword)
    {
        string result = String.Empty;
        // Only the type field is used; the label is fixed whatever the tag's other fields hold.
        result = ChatMessage.PackKeyword("其他", keyword.sKeyType[0], "金矿守卫", "00FF00");
        return result;
    }

    public static string ParseKeywordElementTower(KeywordStruct keyword)
    {
        string result = String.Empty;
        int cpId = 0;
        int.TryParse(keyword.sWord, out cpId);
        G_TowerCheckPoint cpData = new G_TowerCheckPoint();
        // sWord is a tower checkpoint id; on a failed lookup the error is logged and an empty
        // string is returned.
        if (ScriptInfo.G_GetTowerCheckPoint(cpId, ref cpData) > 0)
        {
            result = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(cpData.cName), "00FF00");
        }
        else
        {
            Debug.LogError("元素塔cpid查找失败,id=" + keyword.sWord);
        }
        return result;
    }

    public static string ParseKeywordFightTeamBoss(KeywordStruct keyword)
    {
        string result = String.Empty;
        int bossId = 0;
        int.TryParse(keyword.sWord, out bossId);
        G_MonsterBaseInfo monsterData = new G_MonsterBaseInfo(); ;
        // sWord is passed directly as the monster-group id whose boss name is shown.
        if (ScriptInfo.GetMonsterGroupBossInfo(bossId, ref monsterData) > 0)
        {
            result = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(monsterData.cName), "00FF00");
        }
        else
        {
            Debug.LogError("战队BOSS名称查找失败, id=" + bossId);
        }
        return result;
    }

    public static string ParseKeywordWorldBoss(KeywordStruct keyword)
    {
        string result = String.Empty;
        int bossId = 0;
        int.TryParse(keyword.sWord, out bossId);
        G_BossBase bossInfo = new G_BossBase();
        // This is a two-step lookup: the boss record supplies iMonsterGroupID, which is then used
        // to fetch the monster name. Only the boss lookup decides between packing the name and
        // logging an error.
        if (WorldBossStruct.GetBossBase(bossId, ref bossInfo) > 0)
        {
            G_MonsterBaseInfo monsterData = new G_MonsterBaseInfo();
            ScriptInfo.GetMonsterGroupBossInfo(bossInfo.iMonsterGroupID, ref monsterData);
            result = ChatMessage.PackKeyword("其他", keyword.sWord, ChatInput.BytesToString(monsterData.cName), "00FF00");
        }
        else
        {
            Debug.LogError("世界boss名城查找失败,id = " + bossId);
        }
        return result;
    }

    public static string ParseKeyword(KeywordStruct keyword)
    {
        string result = String.Empty;
        // The fallback for unknown types links with the type field as its id and shows sWord
        // unchanged.
        result = ChatMessage.PackKeyword("其他", keyword.sKeyType[0], keyword.sWord, "00FF00");
        return result;
    }

    public static string RestoreKeyword(KeywordStruct keyword)
    {
        // Rebuilds the tag text by joining every field with ':' inside angle brackets. Since the
        // parser stores every field including the last, "<1:1234:Bob>" comes back exactly, and
        // ParseTxt uses it as the search string.
        string result = "<";
        foreach (string key in keyword.sKeyType)
        {
            result += key + ":";
        }
        // Drops the trailing ':' left by the loop before closing the bracket.
        result = result.Remove(result.Length - 1) + ">";
        return result;
    }

    public static string ParseTxt(string txt, List<object> keywordList)
    {
        if (keywordList == null || keywordList.Count < 0)
        {
            return null;
        }

        string result = txt;
        for (int i = 0; i < keywordList.Count; i++)
        {
            int cycleREf = 0;
            // Entries must be boxed KeywordStruct values; the cast throws InvalidCastException for
            // anything else.
            int.TryParse(((KeywordStruct)keywordList[i]).sKeyType[0], out cycleREf);
            string Target = String.Empty;
            if (mParseFuncs.ContainsKey(cycleREf))
            {
                Target = mParseFuncs[cycleREf]((KeywordStruct)keywordList[i]);
            }
            else
            {
                // not found reference
                Target = mParseFuncs[(int)KeywordType.NULL]((KeywordStruct)keywordList[i]);
            }
            string Source = RestoreKeyword((KeywordStruct)keywordList[i]);
            // String.Replace replaces every occurrence, so repeated identical tags are all handled
            // on the first pass. A handler that returns an empty string erases its tag from the
            // text.
            result = result.Replace(Source, Target);
        }

        // Placeholders are replaced only after every tag has been replaced.
        foreach (var kvp in mTxtInfo)
        {
            result = result.Replace(kvp.Key, (string)kvp.Value);
        }

        return result;
    }

    public static List<object> ParseTextToKeyword(string txt)
    {
        List<object> result = new List<object>();
        // < ... >  一个对象
        // ...:...  对象里面含有的属性
        int txtLen = txt.Length;
        // Characters outside tags are skipped one at a time; only '<' starts a tag.
        int index = 0;
        while (index < txtLen)
        {
            if (txt[index] == '<')
            {
                index++;
                KeywordStruct sKey = new KeywordStruct();
                sKey.sKeyType = new List<string>();
                int offset = index;
                while (index < txtLen)
                {
                    // If no '>' remains, scanning stops entirely and the unfinished tag is
                    // dropped.
                    int indexR_ = txt.IndexOf('>', index);
                    if (indexR_ < 0)
                    {
                        index = txtLen;
                        break;
                    }
                    // The search for ':' is not bounded by the next '>', so it may find a colon in
                    // later text; the comparison with indexR_ below detects that case.
                    int indexM_ = txt.IndexOf(':', index);
                    if (indexM_ < 0)
                    {
                        // end '>' or null
                        if (sKey.sKeyType.Count == 0)
                        {
                            // null
                            index = indexR_ + 1;
                        }
                        else
                        {
                            // last key
                            sKey.sWord = txt.Substring(index, indexR_ - index);
                            sKey.sKeyType.Add(sKey.sWord);
                            index = indexR_ + 1;
                            sKey.offset = offset;
                            result.Add(sKey);
                        }
                        break;
                    }
                    else
                    {
                        // A colon beyond the next '>' means this tag has no more colons, so it is
                        // closed in the same way as when no colon remains.
                        if (indexM_ > indexR_)
                        {
                            // end '>'
                            if (sKey.sKeyType.Count > 0)
                            {
                                sKey.sWord = txt.Substring(index, indexR_ - index);
                                sKey.sKeyType.Add(sKey.sWord);
                                index = indexR_ + 1;
                                sKey.offset = offset;
                                result.Add(sKey);
                            }
                            else
                            {
                                index = indexR_ + 1;
                            }
                            break;
                        }
                        else
                        {
                            // find key
                            string sKey_ = txt.Substring(index, indexM_ - index);
                            // A field ending at a colon is stored and scanning resumes after that
                            // colon. For "<1:1234:Bob>" this adds "1" and then "1234"; on the next
                            // pass no colon comes before '>', so "Bob" becomes sWord.
                            sKey.sKeyType.Add(sKey_);
                            index = indexM_ + 1;
                        }
                    }
                }
            }
            else
            {
                // next char;
                index++;
            }
        }
        return result;
    }

    public static string ParseTxt(string txt)
    {
        // Parses the tags out of txt and substitutes them in a single call.
        return ParseTxt(txt, ParseTextToKeyword(txt));
    }
}
