/*
 * Groups the items of several goods groups by item type and shows one slot per type. The public
 * Create looks up each group and its goods in ScriptInfo, collects distinct item IDs into a list
 * per type, then loads one prefab per type. Ready passes the type and list to Init, which fills
 * the item map and sets the type icon. The callback gets the slot list once every type's prefab
 * has loaded. Clicking a slot opens a DropList of its items under the parent set by the static
 * Init, or under the slot itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemTypeSlot : Slot<TypeItem, ItemGroupID>
{
    private XMap<int, G_ItemBase> m_itemList = new XMap<int, G_ItemBase>();
    public UISprite m_spIcon;

    private void Start()
    {
    }

    public override string strObj
    {
        get { return string.Empty; }
    }

    public static void Create(int[] iItemGroupID, GameObject parent, CallBackFun fun)
    {
        // gg and itemBase are refilled through ref by each lookup.
        G_GoodsGroup gg = new G_GoodsGroup();
        XMap<int, object> typeList = new XMap<int, object>();
        G_ItemBase itemBase = new G_ItemBase();
        foreach (int gid in iItemGroupID)
        {
            // A group ID of 0 is skipped. A lookup that returns 0 is logged and skipped.
            if (gid == 0) continue;
            if (ScriptInfo.GetGoodsGroup(gid, ref gg) == 0)
            {
                Debug.LogError("error goods group id = " + gid);
                continue;
            }
            foreach (int gid2 in gg.iGoodsID)
            {
                // A goods ID of 0 ends that group's list, so later entries are ignored.
                if (gid2 == 0) break;
                if (!ScriptInfo.GetItemBase(gid2, ref itemBase))
                {
                    Debug.LogError("error item id = " + gid2);
                    continue;
                }
                object tempObj = null;
                // Items are grouped by iTID, and an item ID already in its type's list is not
                // added again. If two groups both hold item 7, item 7 appears once.
                if (typeList.TryGetValue(itemBase.iTID, out tempObj))
                {
                    List<object> itemList = tempObj as List<object>;
                    if (!ContentItem(itemList, itemBase.iID))
                    {
                        itemList.Add(itemBase);
                    }
                }
                else
                {
                    List<object> itemList = new List<object>();
                    itemList.Add(itemBase);
                    typeList.Add(itemBase.iTID, itemList);
                }
            }
        }
        List<ItemTypeSlot> slotList = new List<ItemTypeSlot>();
        foreach (KeyValuePair<int, object> type in typeList)
        {
            Create(type.Key, type.Value as List<object>, parent,
                    (GameObject go) =>
                    {
                        slotList.Add(go.GetComponent<ItemTypeSlot>());
			            // Loads can finish in any order, and fun runs once the count reaches the
			            // number of types. If no type was found, no prefab is created and fun is
			            // never called.
			            if(slotList.Count >= typeList.Count && fun != null)
			            {
				            fun(slotList);
			            }
                    }
                );   
        }
    }

    private struct Param
    {
        public int iItemType;
        public List<object> itemList;
    }

    void Ready(object param)
    {
        Param p = (Param)param;
        Init(p.iItemType, p.itemList);
    }

    static void Create(int iItemType, List<object> itemList, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        Param param = new Param();
        param.iItemType = iItemType;
        param.itemList = itemList;

        const string prefabs = "DynamicPrefabs/ElemTower/ItemTypeSlot";
        AssetBundleLoader.AddChild(parent, prefabs, param, onFinish);
    }

    /// <summary>
    /// Linear search that stops at the first match, so an index below Count means the ID was found.
    /// </summary>
    static bool ContentItem(List<object> list, int iID)
    {
        int index = 0;
        for (; index < list.Count; ++index)
        {
            if (((G_ItemBase)list[index]).iID == iID) break;
        }
        return index < list.Count;
    }

    /// <summary>
    /// DropList parent shared by all slots. While it is null, each slot uses its own GameObject.
    /// </summary>
    private static GameObject m_parent = null;
    public static void Init(GameObject parent)
    {
        m_parent = parent;
    }

    void Init(int iItemType, List<object> itemList)
    {        
        // Clearing first means a second Init replaces the items instead of merging with them.
        m_itemList.Clear();
        foreach (G_ItemBase itemBase in itemList)
        {            
            m_itemList.Add(itemBase.iID, itemBase);
        }

        m_spIcon.spriteName = DropType.GetTypeIcon(iItemType);
    }

    protected override void OnClick()
    {
        base.OnClick();

        DropList.Show(m_itemList, m_parent == null ? gameObject : m_parent);        
    }
}
