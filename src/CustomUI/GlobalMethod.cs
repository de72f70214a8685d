/*
 * Static helpers shared by the NGUI screens: wiring click messages and colliders, tinting sprites
 * and labels, fitting icons, formatting numbers and times as display text, spawning a named
 * sprite-animation child under a parent, and turning cost-reward group ids into text, shortage
 * checks or icon rows. Most methods stand alone. On the cost-reward path, PickCostReward fills
 * resource and item lists, which CostRewardToIconValue then lays onto an array of IconValue
 * widgets. CreateEffectAnimation and DeleteEffectAnimation share the child name AniName, so a root
 * holds at most one default-named effect. The static flag bShowID is read by getIDStr.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public static class GlobalMethod
{
    /// <summary>
    /// Points a UIButtonMessage on goSender at the method szMethod of goRecver for the given
    /// trigger. With bReplace true, an existing UIButtonMessage is reused and overwritten. With
    /// bReplace false, a new one is always added, so one sender can fire several handlers. A null
    /// sender does nothing.
    /// </summary>
    public static void RegistObjectMessage(GameObject goSender, GameObject goRecver, string szMethod, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick, bool bReplace = true)
    {
        if (goSender != null)
        {
            UIButtonMessage msgDrager = goSender.GetComponent<UIButtonMessage>();
            if (null == msgDrager || bReplace == false)
            {
                msgDrager = goSender.AddComponent<UIButtonMessage>();
            }
            msgDrager.target = goRecver;
            msgDrager.functionName = szMethod;
            msgDrager.trigger = trigger;
        }
    }
    /// <summary>
    /// 是否激活按钮 通过 Collider 
    /// </summary>
    public static void SetColliderEnable(GameObject go, bool bEnable, bool toggleColor=true, uint color = 0xffffffff)
    {
        // go must carry a Collider, because switching it is what makes the button respond or not.
        // When toggleColor is set, an enabled button gets color (packed hex, white by default) and
        // a disabled one gets grey; SetGameObjectColor keeps each widget's own alpha.
        go.GetComponent<Collider>().enabled = bEnable;
        if (toggleColor)
        {
            SetGameObjectColor(go, bEnable ? NGUIMath.HexToColor(color) : Color.grey);
        }
    }

    /// <summary>
    /// UIImageButton 逻辑、图像、高亮图标 皆设置有效
    /// </summary>
    public static void SetImageButtonEnable(UIImageButton btn, bool bEnable)
    {
        // Only the collider and the tint change here, with the default white tint when the button
        // is enabled.
        SetColliderEnable(btn.gameObject, bEnable);
    }

    /// <summary>
    /// 设置 1级标签文字 颜色
    /// </summary>
    /// <param name="strRes">待设置文本</param>
    /// <param name="strColor">RGBA结果值</param>
    /// <returns>新文本</returns>
    public static string SetStringColor(string strRes, string strColor)
    {
        // Wraps the text in an NGUI color tag; for example ("Hi", "ff0000") gives "[ff0000]Hi[-]".
        // strColor is inserted as given and is not checked.
        return '[' + strColor + ']' + strRes + "[-]";
    }

    /// <summary>
    /// 设置 1级标签文字 颜色
    /// </summary>
    /// <param name="strRes">待设置文本</param>
    /// <param name="r">0-255</param>
    /// <param name="g">0-255</param>
    /// <param name="b">0-255</param>
    /// <param name="a">0-255</param>
    /// <returns>新文本</returns>
    public static string SetStringColor(string strRes, int r, int g, int b, int a = 0xff)
    {
        // The channels are packed as ARGB. The "x8" format gives eight hex digits, and
        // Substring(2) drops the alpha pair, so a never reaches the tag. For example, r=255,
        // g=128, b=0 gives "ffff8000" and then "ff8000". A channel above 255 spills into the
        // neighbouring byte.
        int color = (a << 24) | (r << 16) | (g << 8) | b;
        // to hex
        return '[' + color.ToString("x8").Substring(2) + ']' + strRes + "[-]";
    }

    /// <summary>
    /// 设置 GO下 所有组件 指定颜色
    /// </summary>
    public static void SetGameObjectColor(GameObject go, Color color)
    {
        // GetComponentsInChildren includes go itself and skips inactive children.
        var sprites = go.GetComponentsInChildren<UISprite>();
        foreach (var sp in sprites)
        {
            // Only the RGB part is applied: color.a is overwritten with the widget's current alpha
            // before assignment, so each widget keeps its transparency.
            color.a = sp.color.a;
            sp.color = color;
        }

        var labels = go.GetComponentsInChildren<UILabel>();
        foreach (var label in labels)
        {
            color.a = label.color.a;
            label.color = color;
        }
    }

    /// <summary>
    /// UIImageButton 设置按钮图片替换
    /// </summary>
    public static void SetImageButtonSkin(UIImageButton btn, string normal, string hover, string pressed)
    {
        btn.normalSprite = normal;
        btn.hoverSprite = hover;
        btn.pressedSprite = pressed;
        // target must be non-null; the normal sprite is shown immediately rather than waiting for
        // the next state change.
        btn.target.spriteName = normal;
    }
    /// <summary>
    /// 通用方法
    /// </summary>
    public static long CombineInt32(int high, int low)
    {
        long nKey;
        // high fills the upper 32 bits, and low is added sign-extended. A negative low therefore
        // borrows from the high part: CombineInt32(1, -1) gives 0xFFFFFFFF.
        nKey = ((long)high << 32) + low;
        return nKey;
    }

    public static void Debug(params object[] objs)
    {
        // Builds a "[Debug] " prefix followed by the values separated by commas; TrimEnd removes
        // the comma left after the last value.
        string str = "[Debug] ";
        foreach (var obj in objs)
        {
            if (obj != null)
            {
                str = str + obj.ToString() + ',';
            }
            else
            {
                str += "null";
            }
        }
        UnityEngine.Debug.Log(str.TrimEnd(','));
    }

    public static void DestroyChildren(Transform parent)
    {
        // copy for iterate
        List<Transform> list = new List<Transform>();

        //遍历得到子物体
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform trans = parent.GetChild(i);
            list.Add(trans);
        }
        foreach (Transform tran in list)
        {
            // Destroy属于延迟销毁！
            GameObject.Destroy(tran.gameObject);
        }
    }

    /// <summary>
    /// 技能 buff 道具 Sprite 重置
    /// </summary>
    public static void AdjustIconSize(UISprite icon, int iWidth, int iHeight, bool bBiger = false)
    {
        // MakePixelPerfect first sets localScale to the sprite's native pixel size, and that
        // aspect ratio is kept while sizing to iWidth x iHeight. With bBiger false the icon fits
        // inside the box; with bBiger true it covers the box and overflows on one side. For
        // example, a native 100x50 sprite in a 40x40 box becomes 40x20 when fitted and 80x40 when
        // covering.
        icon.MakePixelPerfect();
        Vector3 ls = icon.transform.localScale;
        if (bBiger)
        {
            if (ls.x / ls.y > (float)iWidth / iHeight)
            {
                float w = iHeight / ls.y * ls.x;
                icon.transform.localScale = new Vector3(w, iHeight, 1);
            }
            else
            {
                float h = (float)iWidth / ls.x * ls.y;
                icon.transform.localScale = new Vector3(iWidth, h, 1);
            }
        }
        else
        {
            if (ls.x / ls.y > (float)iWidth / iHeight)
            {
                float h = (float)iWidth / ls.x * ls.y;
                icon.transform.localScale = new Vector3(iWidth, h, 1);
            }
            else
            {
                float w = iHeight / ls.y * ls.x;
                icon.transform.localScale = new Vector3(w, iHeight, 1);
            }
        }
    }

    /// <summary>
    /// 控制 sprite 的宽高，定长时 另一边等比缩放， 全定长时 变形
    /// </summary>
    public static void ScaleSprite(UISprite sp, float width, float height = 0)
    {
        // A zero side is derived: MakePixelPerfect restores the native scale, and the missing side
        // follows the native aspect ratio. For example, a native 64x32 sprite with width 0 and
        // height 16 becomes 32x16. With both sides non-zero, the sprite is stretched without
        // keeping its aspect ratio.
        if (width == 0 || height == 0) 
        {
            sp.MakePixelPerfect();
        }

        if (width == 0 && height != 0)
        {
            
            float scale = height / sp.cachedTransform.localScale.y;
            width = sp.cachedTransform.localScale.x * scale;
        }

        if (width != 0 && height == 0)
        {
            float scale = width / sp.cachedTransform.localScale.x;
            height = sp.cachedTransform.localScale.y * scale;
        }

        sp.transform.localScale = new Vector3(width, height, 1);
    }

    public static string FormatValue(long Value)
    {
        // Every value goes through the Chinese 万 style.
        return Fmt2zhCN(Value);
    }

    public static string Fmt2enUS(Int64 val)
    {
        // The thresholds are strict: 1000 prints "1000", 1001 prints "1.0K", and 1000000 prints
        // "1000.0K". 1500000 prints "1.5M". Float division keeps one decimal place.
        if (val > 1000000)
        {
            return (val / (1000000.0f)).ToString("0.0") + "M";
        }
        else
        {
            if (val > 1000)
            {
                return (val / (1000.0f)).ToString("0.0") + "K";
            }
            else
            {
                return val.ToString();
            }
        }
    }

    public static string Fmt2zhCN(Int64 val)
    {
        // From 100000 upward, the value is shown in units of 万 (ten thousand), truncated by
        // integer division: 123456 gives "12万". Smaller values, including all negatives, print as
        // plain numbers.
        if (val >= 100000)
        {
            return (val / 10000).ToString() + "万";
        }

        return val.ToString();
    }

    public static void CreateEffectAnimation(GameObject root, string strAtlas, string strSprite, bool bOnce = true, float scale = 1.0f, string name = AniName)
    {
        CreateEffectAnimation(root, strAtlas, strSprite, Vector3.zero, 0, bOnce, scale, name);
    }

    public static void CreateEffectAnimation(GameObject root, string strAtlas, string strSprite, Vector3 offset, int fps = 0, bool bOnce = true, float scale = 1.0f, string name = AniName)
    {
        // Returns early when a child with this name exists. The child is created before the atlas
        // arrives, so a second call made while loading is also blocked and effects do not stack.
        Transform trsAni = root.transform.Find(name);
        if (trsAni)
        {
            return;
        }
        var go = NGUITools.AddChild(root);
        go.name = name;
        go.transform.localScale = new Vector3(scale, scale, 1);
        // The atlas loads asynchronously and the sprite is built in the callback, so go can exist
        // empty for a while. The first frame shown is the sprite named strSprite followed by "1".
        AssetBundleLoader.LoadAtlas(strAtlas, null, (async_atlas, sp) =>
        {
            var sprite = NGUITools.AddSprite(go, async_atlas, strSprite + "1");
            sprite.MakePixelPerfect();
            sprite.cachedTransform.localPosition = offset + new Vector3(0, 0, -5);

            UISpriteAnimationEx anim = sprite.gameObject.AddComponent<UISpriteAnimationEx>();
            // With bOnce set, the finish callback destroys the sprite's parent, which is the named
            // child go. The effect removes itself, and a later call can create it again.
            anim.SetCurSprite(strSprite, false, bOnce ?
                (g) =>
                {
                    // 自删除
                    GameObject.Destroy(g.transform.parent.gameObject);
                } : null);
            if (bOnce)
            {
                anim.AniOnce();
            }
            // An fps of 0 means derive it: twice the number of sprites in the whole atlas, so 8
            // sprites give 16 frames per second.
            anim.mFPS = fps == 0 ? sprite.atlas.spriteList.Count * 2 : fps;
        });
    }

    public static void DeleteEffectAnimation(GameObject root)
    {
        // Only the default AniName is looked up, so effects created under another name are not
        // removed here.
        Transform trsAni = root.transform.Find(AniName);
        if (trsAni)
        {
            GameObject.Destroy(trsAni.gameObject);
        }
    }

    public static long CalcTotalSeconds(DateTime now)
    {
        // Seconds are counted from 1970-01-01 08:00:01 in the DateTime's own clock.
        // TotalSecondsToDateString, TimeFromNow and GetLeftTime use the same base, so values pass
        // between them unchanged. The cast truncates fractional seconds.
        DateTime dt = new DateTime(1970, 1, 1, 8, 0, 1);
        TimeSpan tp = new TimeSpan(now.Ticks - dt.Ticks);

        return (Int64)tp.TotalSeconds;  // 返回总秒数
    }

    public static string TotalSecondsToDateString(Int64 secs)
    {
        DateTime dt = new DateTime(1970, 1, 1, 8, 0, 1);
        DateTime result = dt.AddSeconds(secs);
        DateTime today = DateTime.Today;
        string strResult = string.Empty;
        // A result on today's local date shows the hour, minute and second; any other day shows
        // year, month and day.
        if (result.Year == today.Year && result.Month == today.Month && result.Day == today.Day)
        {
            strResult = result.Hour + "点" + result.Minute + "分" + result.Second + "秒";
        }
        else
        {
            strResult = result.Year + "年" + result.Month + "月" + result.Day + "日";
        }
        return strResult;
    }

    public static string TimeFromNow(Int64 secs)
    {
        DateTime dt = new DateTime(1970, 1, 1, 8, 0, 1);
        DateTime result = dt.AddSeconds(secs);
        DateTime now = DateTime.Now;
        TimeSpan past = now - result;
        // Elapsed time is bucketed from the largest unit down: more than 7 whole days, then days,
        // hours and minutes, else under one minute. Exactly 7 days shows "7天". Future times give a
        // negative span and fall through to "<1分钟".
        if (past.Days > 7)
        {
            return ">7天";
        }
        if (past.Days > 0)
        {
            return past.Days + "天";
        }
        if (past.Hours > 0)
        {
            return past.Hours + "小时";
        }
        if (past.Minutes > 0)
        {
            return past.Minutes + "分钟";
        }
        return "<1分钟";
    }
    /// <summary>
    /// 返回剩余时间
    /// </summary>
    /// <param name="secs"></param>
    /// <returns></returns>
    public static string GetLeftTime(Int64 secs)
    {
        // The remaining seconds are the target minus now, on the CalcTotalSeconds scale. The unit
        // tests are strict, so 3600 shows "60分0秒" and 3661 shows "1小时1分1秒". A target already
        // passed shows only negative seconds.
        Int64 ss = secs - GlobalMethod.CalcTotalSeconds(DateTime.Now);
        StringBuilder str = new StringBuilder();
        if (ss > 3600)
        {
            str.AppendFormat("{0}小时", ss / 3600);
            ss = ss % 3600;
        }
        if (ss > 60)
        { 
            str.AppendFormat("{0}分", ss / 60);
            ss = ss % 60;
        }
        str.AppendFormat("{0}秒", ss);
        return str.ToString();
    }

    /// <summary>
    /// When set, getIDStr returns a red "[ID:n]" color tag; otherwise it returns an empty string.
    /// The flag is off by default.
    /// </summary>
    public static bool bShowID = false;
    public static bool bLockFunc = true;
    public static bool bStory = true;
    /// <summary>
    /// The default child name shared by CreateEffectAnimation and DeleteEffectAnimation.
    /// </summary>
    const string AniName = "_UniqueAnimation";

    public static string getIDStr(long iID)
    {
        if (bShowID)
        {
            return "[FF0000]" + "[ID:" + iID + "]" + "[-]";
        }
        else
        {
            return string.Empty;
        }
    }

    public static string GetFirstChar(string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            // Returns the first UTF-16 char; null or empty input gives an empty string.
            return text.Substring(0, 1);
        }
        else
        {
            return string.Empty;
        }
    }

    public static string CutHanString(string str, int nChar)
    {
        // A string longer than nChar keeps nChar-1 characters plus "...": ("abcdef", 4) gives
        // "abc...". A string of length nChar or less is returned unchanged.
        if (str.Length > nChar)
        {
            str = str.Substring(0, nChar - 1) + "...";
        }
        return str;
    }

    /// <summary>
    /// 为一个物体添加一个 碰撞体， 若物体上有碰撞体 则直接重置大小。
    /// </summary>
    public static BoxCollider AttachBoxCollider(GameObject go, Vector3 size)
    {
        BoxCollider boxCollider = go.GetComponent<BoxCollider>();
        if (!boxCollider)
        {
            boxCollider = go.AddComponent<BoxCollider>(); 

        }
        boxCollider.size = size;
        return boxCollider;
    }

    /// <summary>
    /// 拿到 消耗资源 string
    /// </summary>
    public static string CalcCostString(int iCostGroupID)
    {
        StringBuilder sb = new StringBuilder();

        // A returned iGroupID of 0 means no group was found, which yields an empty string. Slots
        // with id 0 are skipped. Each entry renders as its name, 'x' and its negated count, so a
        // stored -100 shows as 100. Entries are separated by ';', and the last one is trimmed.
        // Resource names come from GWord.dictResType; item names are converted from bytes.
        G_CostRewardGroup costRewardGroup = FightTeamStructs.GetCostRewardGroup(iCostGroupID);
        if (costRewardGroup.iGroupID != 0)
        {
            for (int i = 0; i < costRewardGroup.res.Length; i++)
            {
                if (costRewardGroup.res[i].iID != 0)
                {
                    sb.Append(GWord.dictResType[costRewardGroup.res[i].iID]).Append('x').Append(-costRewardGroup.res[i].iNum).Append(";");
                }
            }

            for (int i = 0; i < costRewardGroup.item.Length; i++)
            {
                if (costRewardGroup.item[i].iID != 0)
                {
                    G_ItemBase item = Item.GetBase(costRewardGroup.item[i].iID);
                    sb.Append(Converter.Bytes2String(item.szName)).Append('x').Append(-costRewardGroup.item[i].iNum).Append(";");
                }
            }

            return sb.ToString().TrimEnd(';');
        }
        return string.Empty;
    }

    /// <summary>
    /// 计算 资源不足 一行代码解决判断所有资源类型是否有补助， 弹窗提示。没有奖励 不显示
    /// </summary>
    public static bool CalcLackResource(int iID, bool showTip = true)
    {
        // Id 0 means no cost and passes. An id whose lookup returns 0 logs an error and fails.
        // Every resource and item slot, including those with id 0, is copied in place into one
        // LackRes array with negated counts, resources first. MasterData.CalcLackResource then
        // decides the result, and showTip is passed through to it.
        if (iID == 0) return true;
        G_CostRewardGroup grp;
        grp = new G_CostRewardGroup();
        int retCost = FightTeamStructs.G_GetCostRewardGroup(iID, ref grp);
        if (retCost == 0)
        {
            UnityEngine.Debug.LogError("error id = " + iID);
            return false;
        }

        LackRes[] resLack = new LackRes[grp.item.Length + grp.res.Length];
        int index = 0;
        for (int i = 0; i < grp.res.Length; i++)
        {
            resLack[index].iType = (byte)GuideLack.ELackType.ELT_RES;
            resLack[index].iID = grp.res[i].iID;
            resLack[index].iCount = -grp.res[i].iNum;
            index++;
        }
        for (int i = 0; i < grp.item.Length; i++)
        {
            resLack[index].iType = (byte)GuideLack.ELackType.ELT_ITEM;
            resLack[index].iID = grp.item[i].iID;
            resLack[index].iCount = -grp.item[i].iNum;
            index++;
        }

        if (!MasterData.CalcLackResource(ref resLack, showTip))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 将消耗奖励组中现有的资源表和道具表存储到resInfo和itemInfo中
    /// </summary>
    /// <param name="iGrpID">需求的消耗道具表</param>
    /// <param name="liRes">资源存储列表</param>
    /// <param name="liItem">道具存储列表</param>
    /// <returns>表格中是否存在对应组别</returns>
    public static bool PickCostReward(int iGrpID, List<G_Resource> liRes, List<G_Resource> liItem)
    {
        // Id 0 returns true with nothing added. Resources with id 0 are skipped and duplicates are
        // checked through G_Resource equality. The group's own items are added without a duplicate
        // check. Ids from goods groups iItemGroup1 and iItemGroup2 are added with count 1 and are
        // checked. The lists are appended to, not cleared. The method returns false when the
        // lookup yields group id 0.
        if (iGrpID == 0) return true;

        G_CostRewardGroup grp = FightTeamStructs.GetCostRewardGroup(iGrpID);
        if (grp.iGroupID != 0)
        {
            int j;
            for (j = 0; j < grp.res.Length; j++)
            {
                G_Resource temp = new G_Resource { iID = grp.res[j].iID, iCount = grp.res[j].iNum };
                if (grp.res[j].iID != 0 && liRes.Contains(temp) == false)
                {
                    liRes.Add(temp);
                }
            }

            for (j = 0; j < grp.item.Length; j++)
            {
                if (grp.item[j].iID != 0)
                {
                    liItem.Add(new G_Resource() { iID = grp.item[j].iID, iCount = grp.item[j].iNum });
                }
            }

            G_GoodsGroup goods = new G_GoodsGroup();
            // One goods struct with a 16-slot array is allocated once and reused for both
            // goods-group lookups.
            goods.iGoodsID = new int[16];
            ScriptInfo.GetGoodsGroup(grp.iItemGroup1, ref goods);
            int i;
            for (i = 0; i < goods.iGoodsID.Length; i++)
            {
                G_Resource temp = new G_Resource { iID = goods.iGoodsID[i], iCount = 1 };
                if (goods.iGoodsID[i] != 0 && liItem.Contains(temp) == false)
                {
                    liItem.Add(temp);
                }
            }

            ScriptInfo.GetGoodsGroup(grp.iItemGroup2, ref goods);
            for (i = 0; i < goods.iGoodsID.Length; i++)
            {
                G_Resource temp = new G_Resource { iID = goods.iGoodsID[i], iCount = 1 };
                if (goods.iGoodsID[i] != 0 && liItem.Contains(temp) == false)
                {
                    liItem.Add(temp);
                }
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// 计算奖励属性组 Str
    /// </summary>
    public static string CalcAttrReward(int rewardID)
    {
        G_AttributesReward attReward = new G_AttributesReward();
        StringBuilder sb = new StringBuilder(string.Empty);
        // A non-zero return means the reward exists. Each of the four type/amount pairs with a
        // non-zero type is formatted, and the results are concatenated without a separator added
        // here. An unknown id gives an empty string.
        if (ScriptInfo.G_GetAttributesReward(rewardID, ref attReward) != 0)
        {
            //资源类型id1
            if (attReward.iResType1 != 0)
            {
                sb.Append(EquipmentTip.AttrInfoFormat(attReward.iResType1, attReward.fResNum1));
            }
            //资源类型id2            
            if (attReward.iResType2 != 0)
            {
                sb.Append(EquipmentTip.AttrInfoFormat(attReward.iResType2, attReward.fResNum2));
            }
            //资源类型id3
            if (attReward.iResType3 != 0)
            {
                sb.Append(EquipmentTip.AttrInfoFormat(attReward.iResType3, attReward.fResNum3));
            }
            //资源类型id4
            if (attReward.iResType4 != 0)
            {
                sb.Append(EquipmentTip.AttrInfoFormat(attReward.iResType4, attReward.fResNum4));
            }
        }
        return sb.ToString();
    }

    public static int RoundToInt(float f)
    {
        // Adds 0.5 and then truncates toward zero: 2.5 gives 3 and 2.4 gives 2. For negatives the
        // truncation gives -2.6 to -2.
        return (int)(f + 0.5f);
    }
    /// <summary>
    /// 显示资源
    /// </summary>
    public static void CostRewardToIconValue(int iGrpID, IconValue[] iconValues, string labelValue = "")
    {
        // Fills iconValues from index 0 with resources first, then items, and stops when the array
        // is full; extra entries are dropped. Only the slots used are activated; the others are
        // not deactivated here. Counts show as absolute values, with labelValue as the resource
        // label and "x" for items. The result of PickCostReward is ignored, so an unknown group
        // fills nothing.
        if (iconValues == null) return;

        List<G_Resource> liRes = new List<G_Resource>();
        List<G_Resource> liItem = new List<G_Resource>();
        PickCostReward(iGrpID, liRes, liItem);
        int index = 0;
        int maxLen = iconValues.Length;
        foreach (var res in liRes)
        {
            if (index >= maxLen) break;

            iconValues[index].gameObject.SetActive(true);
            iconValues[index].Init(GuideLack.ELackType.ELT_RES, res.iID,
                Mathf.Abs(res.iCount), labelValue, null);
            index++;
        }
        foreach (var item in liItem)
        {
            if (index >= maxLen) break;

            iconValues[index].gameObject.SetActive(true);
            iconValues[index].Init(GuideLack.ELackType.ELT_ITEM, item.iID,
                Mathf.Abs(item.iCount), "x", null);
            index++;
        }
    }
}
