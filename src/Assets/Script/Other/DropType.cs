/*
 * Sorts the goods of a drop group by item category and turns on up to two category buttons; each
 * button opens a DropList holding that category's items. DropTypeInit fills mItemData, a map from
 * category to a map of item ID to item. It then walks mItemType in order and uses slots 2 and 3 of
 * mGoItemType as buttons. Each button is named after its category so DropItemList can parse the
 * category back. Item types not listed in mItemType are merged under typeOtherValue, and button
 * slots left unused are hidden.
 */
using UnityEngine;
using System.Collections.Generic;
public class DropType : MonoBehaviour {
    public GameObject[] mGoItemType;
    private XMap<int, XMap<int, G_ItemBase>> mItemData;  //第一个int是道具类型，第二个int是道具ID，后面是道具数据
    private List<System.ValueType> mItemType;  //0：材料，1：图纸，5：宝石
    /// <summary>
    /// Category key for every item whose type is not listed in mItemType; also the key of the
    /// fallback icon.
    /// </summary>
    const int typeOtherValue = 3333;
    private XMap<int, string> mItemTypeName;
    private static readonly XMap<int, System.Object> mItemTypeIcon = new XMap<int, System.Object>{   //第一个int是道具类型，字符串对应Icon的name
        {0, "gd_377"},{1, "gd_376"},{5, "gd_209"},{9, "gd_411"},{10, "gd_418"},{11, "gd_381"},{typeOtherValue, "gd_231"}
     };


    public DropType() {
        mItemData = new XMap<int, XMap<int, G_ItemBase>>();
        // Buttons are filled in this order. With only two button slots, a group holding three or
        // more categories shows just the first two found in this order.
        mItemType = new List<System.ValueType>() { ScriptInfo.ITEM_TYPE_DESIGN, ScriptInfo.ITEM_TYPE_GEM, 0, typeOtherValue };
        mItemTypeName = new XMap<int, string>(){
            {ScriptInfo.ITEM_TYPE_NONE, GWord.dictItemType[ScriptInfo.ITEM_TYPE_NONE]},{ScriptInfo.ITEM_TYPE_DESIGN, GWord.dictItemType[ScriptInfo.ITEM_TYPE_DESIGN]},
            {ScriptInfo.ITEM_TYPE_GEM, GWord.dictItemType[ScriptInfo.ITEM_TYPE_GEM]}, {ScriptInfo.ITEM_TYPE_ELMMARROW, ZhCN.Com_ElementProps3},
            { ScriptInfo.ITEM_TYPE_ELMRUBBLE, ZhCN.Com_ElementProps2},{ScriptInfo.ITEM_TYPE_ELMESSENCE, "元素精华"},
            {typeOtherValue, ZhCN.Com_Other}
        };
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Unknown types fall back to the icon stored under typeOtherValue.
    /// </summary>
    public static string GetTypeIcon(int iType) {
        System.Object sName = null;
        if (!mItemTypeIcon.TryGetValue(iType, out sName)) {
            sName = mItemTypeIcon[typeOtherValue];
        }
        return (string)sName;
    }
    public void DropTypeInit(int goodsGroupID, bool isNeedName = true) {
        int gridCountTemp = 0;
        mItemData.Clear();
        G_GoodsGroup dropGood = new G_GoodsGroup();
        if (ScriptInfo.GetGoodsGroup(goodsGroupID, ref dropGood) <= 0) {//读取掉落组
            // When the group or its weights table is missing, slots 2 and 3 are both hidden.
            HideItemTypes(2 + gridCountTemp);
            return;
        }

        G_GoodsWeights goodsWeights = new G_GoodsWeights();
        if (ScriptInfo.GetGoodsWeights(goodsGroupID, ref goodsWeights) <= 0) {
            HideItemTypes(2 + gridCountTemp);
            return;
        }
        // Repeated IDs are removed first so each item is added to its category map only once.
        DeleteSameValue(ref dropGood.iGoodsID, ref goodsWeights.Weights);
        for (int i = 0; i < 16; ++i) {
            int id = dropGood.iGoodsID[i];
            G_ItemBase props = new G_ItemBase();
            if (ScriptInfo.GetItemBase(id, ref props)) {
                int typeTemp = GetPropsType(props.iTID);
                if (mItemData.ContainsKey(typeTemp)) {
                    mItemData[typeTemp].Add(props.iID, props);
                } else {
                    XMap<int, G_ItemBase> itemTemp = new XMap<int, G_ItemBase>();
                    itemTemp.Add(props.iID, props);
                    mItemData.Add(typeTemp, itemTemp);
                }
            }
        }
        foreach (int type in mItemType) {
            if (mItemData.ContainsKey(type)) {
                // gridCountTemp counts the buttons used so far. Button slots start at index 2, so
                // the first category goes to slot 2 and the second to slot 3, after which the loop
                // stops.
                mGoItemType[2 + gridCountTemp].SetActive(true);
                mGoItemType[2 + gridCountTemp].name = type.ToString();
                UILabel lb = mGoItemType[2 + gridCountTemp].transform.GetComponentInChildren<UILabel>();
                if (lb != null) {
                    lb.text = mItemTypeName[type];
                }
                Transform icon = mGoItemType[2 + gridCountTemp].transform.FindChild("Item/Icon");
                if (icon != null) {
                    icon.GetComponent<UISprite>().spriteName = (string)mItemTypeIcon[type];
                }
                GlobalMethod.RegistObjectMessage(mGoItemType[2 + gridCountTemp], gameObject, "DropItemList", UIButtonMessage.Trigger.OnClick);
                ++gridCountTemp;
                if (gridCountTemp > 1) {
                    //需要更多的按钮
                    break;
                }
            }
        }
        // Hides whichever of slots 2 and 3 were left unused.
        HideItemTypes(2 + gridCountTemp);
    }

    private void HideItemTypes(int start) {
        // This class manages only indices 2 and 3; it does not touch slots 0 and 1.
        for (int i = start; i < 4; i++) {
            mGoItemType[i].SetActive(false);
        }
    }

    private void DropItemList(GameObject go) {
        int type = 0;
        // DropTypeInit named the button after its category. A name that fails to parse leaves type
        // as 0, and -1 or -2 open nothing.
        int.TryParse(go.name, out type);
        switch (type) {
            case -2:
            case -1:
                break;
            default:
                DropList.Show(mItemData[type]);
                break;
        }
    }

    private int GetPropsType(int tID)   //将原有的道具类型（图纸、材料、宝石、其他。。。）划分
    {  //如果在mitemtype中的类型就原样返回，否则返回typeOtherValue
        // Returns tID when it is one of mItemType's categories and typeOtherValue otherwise; 0 is
        // listed, so it maps to itself.
        if (mItemType.Contains(tID) && tID != typeOtherValue) {
            return tID;
        }
        return typeOtherValue;
    }

    /// <summary>
    /// Same de-duplication as in DropList: the first occurrence of each ID is kept with its weight,
    /// and the rest of the array is padded with zeros.
    /// </summary>
    private void DeleteSameValue(ref int[] array, ref int[] weights) {
        int[] _array = new int[array.Length];
        int[] _weights = new int[weights.Length];
        int sameCount = 0;
        for (int i = 0; i < array.Length; i++) {
            bool isSame = false;
            for (int j = 0; j < sameCount; j++) {
                if (array[i] == _array[j]) {
                    isSame = true;
                }
            }
            if (!isSame) {
                _array[sameCount] = array[i];
                _weights[sameCount] = weights[i];
                sameCount++;
            }
        }
        array = _array;
        weights = _weights;
    }
}
