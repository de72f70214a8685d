/*
 * Shows a buff's icon and quality border, read from the item tables for the buff id carried in the
 * value passed to Init.
 */
using UnityEngine;


public class Buff : BaseObj
{
    public G_ItemBuff Base { get { var buff = new G_ItemBuff(); ScriptInfo.GetItemBuff(Data.iID, ref buff); return buff; } }
    /// <summary>
    /// A null Val yields a default struct, so id lookups use id 0.
    /// </summary>
    public CMD_G_BuffData Data { get { return this.Val != null ? (CMD_G_BuffData)this.Val : default(CMD_G_BuffData); } }

    public override void Init(System.ValueType data)
    {
        base.Init(data);

        var itemBase = new G_ItemBase();
        ScriptInfo.GetItemBase(Data.iID, ref itemBase);

        /// 图标
        var spr = this.cachedTransform.Find("Icon").GetComponent<UISprite>();
        spr.spriteName = Converter.RealTrim(ref itemBase.szIcon);
        spr.MakePixelPerfect();

        /// 边框
        var border = this.cachedTransform.Find("Border").GetComponent<UISprite>();
        // The item quality is used as an index into ItemQualityBorder.
        border.spriteName = Item.ItemQualityBorder[(int)itemBase.iQuality];
    }
}
