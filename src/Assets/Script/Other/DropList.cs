/*
 * Builds a grid of DropSlot items showing what a goods group, or an already sorted item set, can
 * drop. The grid sits inside a clipped UIPanel that becomes draggable only when it holds more than
 * four entries. Show is the static entry point: it keeps at most one list alive through mGo, loads
 * the prefab under a parent and fills it with the map overload of DropItemInit. Both DropItemInit
 * overloads first clear earlier children and data. They then reset the panel to the position and
 * clip range saved in Awake, so a refilled list does not keep its old scrolling.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class DropList : BaseWnd {
    public UIPanel panelDropList;
    public GameObject mGoItem;
    public int mGoodsGrounpID;
    static Item mItem = null;

    float mGridWidth = 86f;
    float mGridHeight = 114f;
    private Vector3 mPanelPos;   //限制框原始位置
    private Vector4 mClipRange;   //限制框
    /// <summary>
    /// Maps item ID to its CMD_G_ItemData; its Count decides whether the panel can be dragged.
    /// </summary>
    XMap<int, System.Object> m_DropItemData = new XMap<int, System.Object>();
    /// <summary>
    /// The list created by the latest Show; the next Show destroys it before loading another.
    /// </summary>
    public static GameObject mGo = null;

    List<int> itemID = new List<int>();

    // Use this for initialization
    void Awake() {
        // Saved here so each DropItemInit can undo scrolling, which moves the panel and shifts its
        // clip range.
        mPanelPos = transform.localPosition;
        mClipRange = panelDropList.clipRange;
    }
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public static void Show(XMap<int, G_ItemBase> itemDatas, GameObject parent = null) {
        if (mGo != null) {
            GameObject.Destroy(mGo);
            mGo = null;
        }
        // With no parent given and no MasterWnd.Wnd, nothing is shown.
        if (parent == null) {
            if (MasterWnd.Wnd != null) {
                parent = MasterWnd.Wnd.gameObject;
            } else {
                return;
            }
        }
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Duplicate/DropList", null, delegate(GameObject go) {
            go.transform.localPosition = new Vector3(0f, 0f, -10f);
            DropList it = go.GetComponent<DropList>();
            it.DropItemInit(itemDatas);
            mGo = go;
        });
    }

    /// <summary>
    /// 掉落物品
    /// </summary>
    /// <param name="goodsGroupID"></param>
    public void DropItemInit(int goodsGroupID, float gridWidth = 89f, float gridHeight = 110f, bool isNeedName = true) {
        // Reads the group's 16 goods IDs and their weights, and drops repeated IDs. A slot is
        // created only for an ID found in the item table whose weight is at least 100. A missing
        // group or weights table leaves the list empty.
        mGridWidth = gridWidth;
        mGridHeight = gridHeight;
        itemID.Clear();
        m_DropItemData.Clear();
        GlobalMethod.DestroyChildren(transform);
        panelDropList.transform.localPosition = mPanelPos;
        panelDropList.clipRange = mClipRange;
        G_GoodsGroup dropGood = new G_GoodsGroup();
        if (ScriptInfo.GetGoodsGroup(goodsGroupID, ref dropGood) <= 0) {//读取掉落组
            return;
        }

        G_GoodsWeights goodsWeights = new G_GoodsWeights();
        if (ScriptInfo.GetGoodsWeights(goodsGroupID, ref goodsWeights) <= 0) {
            return;
        }
        DeleteSameValue(ref dropGood.iGoodsID, ref goodsWeights.Weights);
        int count = 0;
        GameObject go = gameObject;
        for (int i = 0; i < 16; ++i) {
            int id = dropGood.iGoodsID[i];
            G_ItemBase props = new G_ItemBase();
            if (ScriptInfo.GetItemBase(id, ref props)) {
                if (goodsWeights.Weights[i] < 100) {
                    continue;
                }

                CMD_G_ItemData stMsg = new CMD_G_ItemData();
                stMsg.iID = props.iID;
                stMsg.iIndex = props.iTID;

                m_DropItemData.Add(stMsg.iID, stMsg);
                Slot<Item, CMD_G_ItemData>.Create<DropSlot>(go, stMsg, "DynamicPrefabs/Duplicate/DropSlot", (itSlot) => {
                    itSlot.name = props.iID.ToString();
                    if (!isNeedName) {
                        itSlot.transform.Find("Label").GetComponent<UILabel>().text = string.Empty;
                    }
                    // Slots fill 2x2 blocks placed side by side. Counts 0 and 1 sit on the top row
                    // at columns 0 and 1, and counts 2 and 3 sit below them. Count 4 starts the
                    // next block at column 2, so count 6 lands at x = 2 * width, y = -height.
                    itSlot.transform.localPosition = new Vector3(mGridWidth * (count / 4 * 2 + (count) % 2), -mGridHeight * ((count) % 4 > 1 ? 1 : 0), 0f);
                });
                count++;
            }
            UIDraggablePanel panel = GetComponent<UIDraggablePanel>();
            if (m_DropItemData.Count <= 4) {
                panel.enabled = false;
            } else {
                panel.enabled = true;
            }
        }
    }
    /// <summary>
    /// 掉落物品：按道具类型分好的一组道具（DropType、ItemTypeSlot 点开某一类型时）
    /// </summary>
    /// <param name="itemDatas">道具ID -> 道具数据</param>
    public void DropItemInit(XMap<int, G_ItemBase> itemDatas) {
        // Fixed grid size for this overload, matching the default arguments of the group-ID
        // overload.
        mGridWidth = 89f;
        mGridHeight = 110f;
        itemID.Clear();
        m_DropItemData.Clear();
        GlobalMethod.DestroyChildren(transform);
        panelDropList.transform.localPosition = mPanelPos;
        panelDropList.clipRange = mClipRange;
        int count = 0;
        GameObject go = gameObject;
        foreach (KeyValuePair<int, G_ItemBase> pair in itemDatas) {
            G_ItemBase props = pair.Value;
            CMD_G_ItemData stMsg = new CMD_G_ItemData();
            stMsg.iID = props.iID;
            stMsg.iIndex = props.iTID;

            m_DropItemData.Add(stMsg.iID, stMsg);
            // Copied each iteration so every slot callback places itself at its own index, rather
            // than reading count, which the lambda would capture as one shared variable.
            int index = count;
            Slot<Item, CMD_G_ItemData>.Create<DropSlot>(go, stMsg, "DynamicPrefabs/Duplicate/DropSlot", (itSlot) => {
                itSlot.name = props.iID.ToString();
                itSlot.transform.localPosition = new Vector3(mGridWidth * (index / 4 * 2 + (index) % 2), -mGridHeight * ((index) % 4 > 1 ? 1 : 0), 0f);
            });
            count++;
        }
        UIDraggablePanel panel = GetComponent<UIDraggablePanel>();
        // Up to four slots fit without scrolling.
        panel.enabled = m_DropItemData.Count > 4;
    }

    public static void ShowItemTip(System.Object obj) {
    }

    private void ItemClick(GameObject go) {
    }

    /// <summary>
    /// 去除重复的数据
    /// </summary>
    /// <param name="array"></param>
    /// <param name="weights"></param>
    private void DeleteSameValue(ref int[] array, ref int[] weights) {
        // Keeps the first occurrence of each ID together with its weight, in order, and returns
        // new arrays of the same length padded with zeros. For example, IDs [5, 5, 7] with weights
        // [100, 50, 30] become [5, 7, 0] and [100, 30, 0].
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

    private void DeleteChild(Transform parent) {
        if (parent == null) {
            return;
        }
        foreach (Transform child in parent) {
            Destroy(child.gameObject);
        }
    }
}
