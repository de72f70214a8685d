/*
 * Shows a resource as an icon and a formatted count. The sprite comes from dictIconName by
 * resource id. Ids missing from the map leave both icon and label unchanged. The instance ToolTip
 * opens a ResourceTip for this resource positioned next to it, and the static overload does the
 * same for a type and value next to a given object.
 */
using UnityEngine;

public class CRes : Obj<G_Resource>
{
    public UISprite spIcon;
    private UILabel label;

    public int Count { get { return mData.iCount; } }

    public static readonly XMap<int, string> dictIconName = new XMap<int, string>()
    {
        {0, "icon_xiaolian"},
        {1, "icon_jinbi"},
        {2, "icon_zuanshi"},
        {3, "icon_gongren1"},
        {4, "icon_shiwu"},
        {6, "icon_qianneng"},
        {10, "txt_exp"},
        {11, "icon_shengwang"},
        {5, "icon_tili"},
        {43, "icon_zhanduigerengongxian"},
        {44, "icon_shiwu"},
        {45, "icon_zhanhun"},
        {46, "icon_vipjia"},
    };

    /// <summary>
    /// Looks up the first child UILabel on first use and caches it.
    /// </summary>
    public UILabel lbCnt
    {
        get
        {
            if (!label)
                label = GetComponentInChildren<UILabel>();

            return label;
        }
    }

    public override void Init(G_Resource data)
    {
        base.Init(data);

        string name = null;

        if (dictIconName.TryGetValue(mData.iID, out name))
        {
            spIcon.spriteName = name;
            GlobalMethod.AdjustIconSize(spIcon, 59,59);

            lbCnt.text = GlobalMethod.FormatValue(mData.iCount);
        }
    }

    public void ToolTip(GameObject parent = null)
    {
        // With no parent given, the tip is created under Unit.goTemp.
        if (parent == null)
            parent = Unit.goTemp;

        ResourceTip.Show(parent, this, (go) =>
        {
            BaseTip.AdjustPosition(go.transform, transform);
        });
    }

    public static void ToolTip(GameObject parent, GameObject go, int type, int val)
    {
        ResourceTip.Show(parent, type, val, (g) =>
        {
            BaseTip.AdjustPosition(g.transform, go.transform);
        });
    }
}
