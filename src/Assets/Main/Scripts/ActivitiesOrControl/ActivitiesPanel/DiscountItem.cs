/*
 * One discounted-item row showing an item icon, its name, and its old and new prices. Create packs
 * the three ints into a Param struct, which AssetBundleLoader.AddChild passes on as an object.
 * Ready unboxes it, names the GameObject after the prop ID and fills the row.
 */
using System.Text;
using UnityEngine;

public class DiscountItem : MonoBehaviour
{
    public ItemSlot m_slot;
    public UILabel m_lbName;
    public UILabel m_lbOldPrice;
    public UILabel m_lbNewPrice;
	void Start () {
		
	}
	
	void Update () {
		
	}

    struct Param
    {
        public int iPropID;
        public int iOldPrice;
        public int iNewPrice;
    }
    public static void Create(GameObject parent, int iPropID, int iOldPrice, int iNewPrice)
    {
        Param param;
        param.iPropID = iPropID;
        param.iOldPrice = iOldPrice;
        param.iNewPrice = iNewPrice;
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Activities/DiscountItem", param);
    }

    void Ready(System.Object param)
    {
        Param p = (Param)param;
        // For example, prop ID 1005 makes the child's name "1005".
        gameObject.name = p.iPropID.ToString();
        Init(p.iPropID, p.iOldPrice, p.iNewPrice);
    }

    void Init(int iPropID, int iOldPrice, int iNewPrice)
    {
        G_ItemBase info;
        info = new G_ItemBase();
        ScriptInfo.GetItemBase(iPropID, ref info);
        // An iID of 0 after the lookup means no item base was found. The row is left unfilled and
        // the bad ID is toasted.
        if (info.iID == 0) 
        {
            Toast.Show("错误的商品ID = " + iPropID);
            return;
        }
        CMD_G_ItemData data;
        data = new CMD_G_ItemData();
        data.iID = iPropID;
        data.iCount = 1; ;
        m_slot.AddObj(data);
        // szName is a byte array decoded as UTF-8 and trimmed before display.
        m_lbName.text = Converter.RealTrim(System.Text.Encoding.UTF8.GetString(info.szName));
        m_lbOldPrice.text = GlobalMethod.FormatValue(iOldPrice);
        m_lbNewPrice.text = GlobalMethod.FormatValue(iNewPrice);
    }
}
