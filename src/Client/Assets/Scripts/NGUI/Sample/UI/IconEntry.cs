// 图标条目(DynamicPrefabs/UIUnit/IconEntry)：从对象池取出，显示一份资源(G_Resource)或道具(CMD_G_ItemData)的图标和数量
using System;
using UnityEngine;

public class IconEntry : BaseObj
{
    public UISprite spIcon;     // 图标
    public UILabel lbValue;     // 数量

    /// <summary>
    /// 从对象池在 parent 下取一个条目并显示 data (G_Resource 或 CMD_G_ItemData)
    /// </summary>
    public static IconEntry CreatePooled(GameObject parent, GameObject prefab, ValueType data)
    {
        // The pooled object gets its data before it is returned, so callers receive a filled
        // entry.
        IconEntry entry = ObjectPoolManager.AddChild(parent, prefab).GetComponent<IconEntry>();
        entry.Init(data);
        return entry;
    }

    public override void Init(ValueType data)
    {
        // base.Init runs first so the base object has the data before the icon and count are set.
        base.Init(data);

        // Only G_Resource and CMD_G_ItemData change the icon and label. For any other type, a
        // pooled entry keeps whatever it showed before.
        if (data is G_Resource)
        {
            G_Resource res = (G_Resource)data;
            GuideLack.InitIcon(spIcon, GuideLack.ELackType.ELT_RES, res.iID);
            lbValue.text = GlobalMethod.FormatValue(res.iCount);
        }
        else if (data is CMD_G_ItemData)
        {
            CMD_G_ItemData item = (CMD_G_ItemData)data;
            GuideLack.InitIcon(spIcon, GuideLack.ELackType.ELT_ITEM, item.iID);
            lbValue.text = GlobalMethod.FormatValue(item.iCount);
        }
    }
}
