// 界面中文文字：掉落类型(DropType)里 GWord.dictItemType 没有的道具类型名称
public static class ZhCN
{
    public const string Com_ElementProps3 = "纹章";        // 道具类型 9 (ScriptInfo.ITEM_TYPE_ELMMARROW)：ElmTip、DlgElmEatPreview 称其为纹章
    public const string Com_ElementProps2 = "元素微粒";    // 道具类型 10 (ScriptInfo.ITEM_TYPE_ELMRUBBLE)：不能吞噬的元素道具（GSTR 24 "元素微粒不能进行吞噬"）
    public const string Com_Other = "其他";                // 其余类型 (DropType.typeOtherValue)
}
