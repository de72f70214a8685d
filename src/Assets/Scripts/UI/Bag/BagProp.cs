/*
 * Fills a bag slot with an item icon and a count; the item-ID overload looks up the item's icon
 * name and hands it to the name overload.
 */
using UnityEngine;

public class BagProp : MonoBehaviour
{
    public UILabel m_lbNum;
    public UISprite m_spIcon;
	
    public void SetPropInfo(int iPropItem, int iCount)
    {
        G_ItemBase itemInfo = new G_ItemBase();
        ScriptInfo.GetItemBase(iPropItem, ref itemInfo);
        // The icon name is a fixed-size UTF-8 byte buffer, so trailing NUL padding is trimmed.
        SetPropInfo(System.Text.Encoding.UTF8.GetString(itemInfo.szIcon).TrimEnd('\0'), iCount);
    }

    public void SetPropInfo(string strName,int iCount)
    {
        if (m_spIcon != null)
        {
            // The sprite name is set only once the atlas has loaded, while the count label is set
            // at once.
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOItem", m_spIcon, delegate(UIAtlas atlas, UISprite sp)
            {
                sp.spriteName = strName;
            });
        }
        if (m_lbNum != null)
        {
            m_lbNum.text = iCount.ToString();
        }
    }
}
