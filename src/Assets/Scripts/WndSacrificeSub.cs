/*
 * The worship sub-window for one worship type. It lays out the items from SacrificeData.m_ItemData
 * as a paged grid of slots, sorted by the XP each item gives for the selected type. Slot
 * GameObjects are named by the item's iIndex, and empty slots are named "0". ItemClick,
 * SearchItemSlot and SearchEmptySlot find slots through those names. ProgressUpdate switches the
 * bottom button between opening WndChangeNum and claiming the reward, and copies the progress bar
 * from sacrificeInfo. UpdateDisplay(null) rebuilds the whole grid, while an item argument updates
 * a single slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WndSacrificeSub : WndBase
{
    public const int maxItemIndex = 0;

    public SacrificeInfo sacrificeInfo;

    private const int slotCols = 5;
    private const int slotRows = 3;
    public GameObject button;
    public UIPanel pnClip;
    public GameObject buttonDiamond;
    public UILabel mLabelDiamond;
    public UISprite mSpriteProgress;
    public UILabel mLabelProgress;

    private int slotNum;

    private UISwitchablePanel switchablPanel;

    //背包栏
    private XMap<int, object> slotList = new XMap<int, object>();

    private readonly string[] progressSprite = new string[]{"win_huangjindutiao", "win_zijindutiao", "win_qingjindutuao"};

    /// <summary>
    /// The bottom button starts disabled until a slot holding an item is picked. A sub panel is
    /// created only if Unit.goTemp does not exist yet.
    /// </summary>
    void Awake()
    {
        ButtonActive(false);
        switchablPanel = pnClip.GetComponent<UISwitchablePanel>();
        switchablPanel.onSwitchFinished = null;
        
        if (Unit.goTemp == null)
        {
            Unit.CreateSubPanel(gameObject);
        }
    }
    public override void OnButtonExit(GameObject go)
    {
        base.OnButtonExit(go);
    }

    // Use this for initialization
    void Start()
    {
        Init();
        ProgressUpdate(sacrificeInfo.m_data);
        GlobalMethod.RegistObjectMessage(button, gameObject, "SacrificeChangeNum", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(buttonDiamond, gameObject, "SacrificeDiamondAsk", UIButtonMessage.Trigger.OnClick, true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void AsignSlot(BagSlot slot, int idx)
    {
        float left = 10;
        float interval_x = 10;
        float bw = 88;
        float bh = 98;

        // Slots come in pages of 15 (5 columns by 3 rows), and each page is 10 + 5 * 88 + 10 = 460
        // units wide.
        int spage = idx / 15;

        float pw = left + bw * 5 + interval_x;

        float baseX = spage * pw;

        // For example, idx 17 is on page 1 in column 2 and row 0, so x = 10 + 460 + 176 = 646 and
        // y = 0. Idx 13 is on page 0 in column 3 and row 2, so x = 274 and y = -196. The slot
        // keeps its z.
        slot.transform.localPosition = new Vector3(left + baseX + (idx % 5 * bw), -((idx % 15) / 5) * bh, slot.transform.localPosition.z);
    }

    BagSlotEx AddSlotObject(int order)
    {
        GameObject obj = null;
        obj = AssetBundleLoader.AddChild("DynamicPrefabs/UIUnit/ItemSlot", pnClip.gameObject);
        BagSlotEx bag = obj.AddComponent<BagSlotEx>();
        bag.bActivate = true;
        AsignSlot(bag, order);

        return bag;
    }

    private void PrepareInit()
    {
        const string sResourceName = "DynamicPrefabs/UIUnit/ItemSlot";

        // The ItemSlot prefab is loaded before initDisplay runs, because AddSlotObject
        // instantiates it for each slot.
        AssetBundleLoader.LoadPrefab(sResourceName,
            (go) =>
            {
                initDisplay();
            });
    }

    private void initDisplay()
    {
        slotList.Clear();

        // 销毁
        foreach (Transform child in pnClip.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        int avaCount = 0;
        CMD_G_ItemData[] itemDataArr = SortItem();
        if (itemDataArr != null)
        {
            avaCount = itemDataArr.Length;
        }

        // Rounds the count up to whole pages of 15, with at least one page. 0 items give (1 + (-1)
        // / 15) * 15 = 15, 15 items give 15, and 16 items give 30.
        slotNum = (1 + (avaCount - 1) / 15) * 15;

        for(int i = 0; i < slotNum; i++)
        {
            int index = i;
            BagSlotEx bag = AddSlotObject(i);
            if (i < avaCount)
            {
                G_ItemBase gb = new G_ItemBase();
                ScriptInfo.GetItemBase(itemDataArr[i].iID, ref gb);

                bag.AddObj(itemDataArr[i],null);

                bag.itemIndex = index;
                // The slot's name is the item's iIndex. ItemClick parses it back into
                // m_SeleteSlotID, and SearchItemSlot looks slots up by it.
                bag.gameObject.name = itemDataArr[i].iIndex.ToString();

                if (!slotList.ContainsKey(index))
                    slotList.Add(index, bag);
            }
            else
            {
                //空格子
                Item item = bag.GetComponentInChildren<Item>();
                if (item != null)
                {
                    GameObject.Destroy(item.gameObject);
                }

                // The name "0" marks a slot as free, which is how SearchEmptySlot finds it.
                bag.gameObject.name = 0.ToString();
            }

            // 格子交互
            GlobalMethod.RegistObjectMessage(bag.gameObject, gameObject, "ItemClick", UIButtonMessage.Trigger.OnClick, true);
            UISwitchPanelContants switchablePanelContants = bag.gameObject.GetComponent<UISwitchPanelContants>();
            if (switchablePanelContants != null)
            {
                // Links each slot to the swipe panel so that drags on a slot can move between
                // pages.
                switchablePanelContants.switchablePanel = switchablPanel;
            }
        }

        // Resets the panel's position after the rebuild.
        switchablPanel.ResetPosition();
    }

    protected override IEnumerator InitDisplay()
    {
        PrepareInit();

        yield return 1;
    }

    /// <summary>
    /// Besides switching the collider, this tints the Background sprite white when enabled and gray
    /// when disabled.
    /// </summary>
    private void ButtonActive(bool flag)
    {
        if (flag)
        {
            button.GetComponent<BoxCollider>().enabled = true;
            button.transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
        }
        else
        {
            button.GetComponent<BoxCollider>().enabled = false;
            button.transform.FindChild("Background").GetComponent<UISprite>().color = Color.gray;
        }
    }

    /// <summary>
    /// A static field, so at most one worship tip is tracked across all instances of this window.
    /// </summary>
    static private GameObject mTipsParent = null;
    void ItemClick(GameObject go)
    {
        SacrificeData.m_SeleteSlotID = System.Convert.ToInt32(go.name);
        // The selection is recorded even when iStatus is 1 (the reward state), but the button and
        // tip are left alone.
        if (sacrificeInfo.m_data.iStatus == 1) return;
        if(SacrificeData.m_ItemData.ContainsKey(SacrificeData.m_SeleteSlotID))
        {
            ButtonActive(true);
            int xp =  ScriptInfo.CheckItemForWorship(((CMD_G_ItemData)SacrificeData.m_ItemData[SacrificeData.m_SeleteSlotID]).iID, SacrificeData.m_SeleteSacrificeType);
            SacrificeTipsCreate(SacrificeData.m_SeleteSlotID);
        }
        else
        {
            ButtonActive(false);
            SacrificeTipsHide();
        }
    }

    public void ProgressUpdate(CMD_G_WorshipStatusUpdate data)
    {
        sacrificeInfo.SacrificeInit(data);
        if(data.iStatus == 0)
        {
            //底部按钮显示
            GlobalMethod.RegistObjectMessage(button, gameObject, "SacrificeChangeNum", UIButtonMessage.Trigger.OnClick, true);
            // The button is enabled only when the remembered selection is still in m_ItemData.
            // Otherwise the tip is removed.
            if (SacrificeData.m_ItemData.ContainsKey(SacrificeData.m_SeleteSlotID))
            {
                ButtonActive(true);
            }
            else
            {
                ButtonActive(false);
                SacrificeTipsHide();
            }
            button.GetComponentInChildren<UILabel>().text = SacrificeInfo.buttonName[0];
        }
        else
        {
            ButtonActive(true);
            GlobalMethod.RegistObjectMessage(button, gameObject, "ButtonSacificeReward", UIButtonMessage.Trigger.OnClick, true);
            button.GetComponentInChildren<UILabel>().text = SacrificeInfo.buttonName[1];
            SacrificeTipsHide();
        }

        //进度条
        mSpriteProgress.spriteName = progressSprite[sacrificeInfo.m_data.iType - 1];
        // The bar is 460 units long at full. A fill of 0.5 gives a scale of 230, and anything
        // under 1 unit is hidden.
        float length = sacrificeInfo.progress.fillAmount * 460;
        if (length < 1)
        {
            mSpriteProgress.gameObject.SetActive(false);
        }
        else
        {
            mSpriteProgress.gameObject.SetActive(true);
            mSpriteProgress.transform.localScale = new Vector3(length, 16, 0);
        }
        mLabelProgress.text = sacrificeInfo.labelProgress.text;
    }

    /*
     * 打开祭祀数量窗口
     */
    public void SacrificeChangeNum(GameObject go)
    {
        CMD_G_ItemData iData = (CMD_G_ItemData)SacrificeData.m_ItemData[SacrificeData.m_SeleteSlotID];
        // The copy sent to WndChangeNum has iCount set to the useful maximum and iIndex set to the
        // overflow points, and WndChangeNum reads both.
        iData.iCount = GetItemSacrificeMaxNum(ref iData);
        WndChangeNum.Show(iData);

        GameObject itemTip = UnityEngine.GameObject.Find("ItemTip");
        if (itemTip != null)
        {
            UnityEngine.GameObject.Destroy(itemTip);
        }
    }

    public int  GetItemSacrificeMaxNum(ref CMD_G_ItemData itemData)
    {
        int xp = ScriptInfo.CheckItemForWorship(itemData.iID, SacrificeData.m_SeleteSacrificeType);
        // Rounds up the number of items needed to reach iXpUp, and needs xp above zero. With iXpUp
        // 100, iXp 35 and xp 20 it gives (64 / 20) + 1 = 4, then cuts that to the stack size.
        int num = (sacrificeInfo.sacrifice.iXpUp - sacrificeInfo.m_data.iXp - 1) / xp + 1;
        num = num > itemData.iCount ? itemData.iCount : num;
        // Overflow is the XP past iXpUp, never below zero. With the numbers above it is 4 * 20 +
        // 35 - 100 = 15.
        itemData.iIndex = num * xp + sacrificeInfo.m_data.iXp - sacrificeInfo.sacrifice.iXpUp;
        itemData.iIndex = itemData.iIndex > 0 ? itemData.iIndex : 0;
        return num;
    }

    void ButtonSacificeReward()
    {
        SacrificeMessage.SendSacrificeReward(sacrificeInfo.m_data.iType);
    }

    public override void UpdateDisplay(System.Object obj)
    {
        if (obj == null)
        {
            // A null argument rebuilds the whole grid through InitDisplay, PrepareInit and
            // initDisplay.
            StartCoroutine(InitDisplay());
            return;
        }
        else if (obj is CMD_G_ItemData)
        {
            CMD_G_ItemData iData = (CMD_G_ItemData)obj;
            //获得物品
            Debug.Log("物品Id = " + iData.iID + ", index = " + iData.iIndex + ", num=" + iData.iCount);
            // Items worth no XP for this window's worship type are ignored.
            if ( ScriptInfo.CheckItemForWorship(iData.iID, sacrificeInfo.m_data.iType) <= 0) return; 
            BagSlot s = SearchItemSlot(iData.iIndex);
            if (s != null)
            {
                s.AddObj(iData, null);
                // A slot whose count reaches zero is renamed "0", so it can be reused for a later
                // item.
                if(iData.iCount == 0)
                {
                    s.gameObject.name = 0.ToString();
                }
            }
            else if (iData.iCount != 0)
            {
                // A new item takes the first free slot. If none is free, the update is dropped.
                s = SearchEmptySlot();
                int index = 0;

                if (s != null)
                {
                    index = s.itemIndex;
                }
                else
                {
                    //背包已满，无法接受数据。
                    return;
                }
                s.AddObj(iData, null);

                G_ItemBase gb = new G_ItemBase();
                ScriptInfo.GetItemBase(iData.iID, ref gb);

                s.AddObj(iData, null);

                s.itemIndex = index;
                s.gameObject.name = iData.iIndex.ToString();

                if (!slotList.ContainsKey(index))
                    slotList.Add(index, s);

                slotNum++;
            }
        }
    }

    BagSlot SearchEmptySlot()
    {
        // Returns the first child named "0", which is a slot without an item.
        Transform trans = pnClip.transform.FindChild("0");
        if (trans != null)
        {
            return trans.GetComponent<BagSlot>();
        }
        return null;
    }

    static public BagSlot SearchItemSlot(int index)
    {
        WndSacrificeSub wssc = WndBase.wnd.GetComponent<WndSacrificeSub>();
        if (wssc != null)
        {
            // Only indices from 101 to 999, or 0, are searched. Any other index returns null, and
            // so does a missing window.
            if ((index > 100 && index < 1000) || index == 0)
            {
                Transform trans = wssc.pnClip.transform.FindChild(index.ToString());
                if (trans != null)
                {
                    return trans.GetComponent<BagSlot>();
                }
            }
        }

        return null;
    }

    public void SacrificeTipsCreate(int selectID)
    {
        // The old tip is destroyed first, so the load callback normally builds a new tip under the
        // selected slot. The else branch moves an existing tip under that slot instead.
        SacrificeTipsHide();
        GameObject parent = pnClip.transform.FindChild(selectID.ToString()).gameObject;
        AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIToolTip/SacrificeTips",
            (go) =>
            {
                if (mTipsParent == null)
                {
                    mTipsParent = NGUITools.AddChild(parent, go);
                }
                else
                {
                    mTipsParent.transform.parent = parent.transform;
                    mTipsParent.transform.localPosition = Vector3.zero;
                }

                // The tip shows the selected item's XP for the selected type, such as "+20".
                int xp = ScriptInfo.CheckItemForWorship(((CMD_G_ItemData)SacrificeData.m_ItemData[SacrificeData.m_SeleteSlotID]).iID, SacrificeData.m_SeleteSacrificeType);
                mTipsParent.GetComponentInChildren<UILabel>().text = "+" + xp;
                mTipsParent.SetActive(true);
            });
    }

    public void SacrificeTipsHide()
    {
        if (mTipsParent != null)
        {
            GameObject.Destroy(mTipsParent);
            mTipsParent = null;
        }
    }

    CMD_G_ItemData[] SortItem()
    {
        // With no items this returns null, which initDisplay treats as zero items.
        if (SacrificeData.m_ItemData.Count <= 0) return null;
        CMD_G_ItemData[] itemArr = new CMD_G_ItemData[SacrificeData.m_ItemData.Count];
        int index = 0;
        foreach (KeyValuePair<System.Int32, System.Object> kv in SacrificeData.m_ItemData)
        {
            itemArr[index] = (CMD_G_ItemData)kv.Value;
            index++;
        }
        // Sorts by pairwise swaps so that items worth more XP come first. For example, XP values
        // 5, 20 and 10 end up as 20, 10 and 5.
        for (int i = 0; i < index; i++)
        {
            for (int j = i + 1; j < index; j++)
            {
                int c1 = ScriptInfo.CheckItemForWorship(itemArr[i].iID, SacrificeData.m_SeleteSacrificeType);
                int c2 = ScriptInfo.CheckItemForWorship(itemArr[j].iID, SacrificeData.m_SeleteSacrificeType);
                if (c1 < c2)
                {
                    CMD_G_ItemData temp = itemArr[i];
                    itemArr[i] = itemArr[j];
                    itemArr[j] = temp;
                }
            }
        }
        return itemArr;
    }
}
