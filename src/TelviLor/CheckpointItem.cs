/*
 * Shows one tower checkpoint as a card. Create sends the checkpoint data and index through
 * AssetBundleLoader.AddChild. Ready casts that object back to Param, names the card and calls
 * Init. UpdateDis then sets the background, clock, challenge flag, floor number, treasure and boss
 * line from whether the checkpoint is open, passed or a boss. The left and right buttons move
 * m_iPage, rebuild the two slots and arrows, and ask TowerMainPanel to refresh. A static
 * m_oldItem, shared by every card, tracks the highlighted card so that a click can clear the
 * previous highlight.
 */
using UnityEngine;

public class CheckpointItem : MonoBehaviour
{
    public UILabel m_lbNum;
    public GameObject m_objLight;
    public GameObject m_objSlotList;
    public UISprite m_spBg;
    public UISprite m_spBossFlag;
    public GameObject m_btLeft;
    public GameObject m_btRight;
    public GameObject m_objBossLine;
    public GameObject m_objChallengeFlag;
    public GameObject m_objTreasure;
    public GameObject m_objClock;
    public UISprite m_spFlag;
    public GameObject m_objNum;
    public UISprite m_spClock;

    /// <summary>
    /// Current slot page, starting at 0. Page p covers slot indices 2p and 2p+1, so page 1 shows
    /// slots 2 and 3.
    /// </summary>
    int m_iPage;
    /// <summary>
    /// Two reusable slot views. They are created on the first UpdateSlot and reinitialised on later
    /// pages, and the create callbacks fill the entries asynchronously.
    /// </summary>
    TowerSlotItem[] m_slotList;
    TowerCheckpointData m_cpData;

    /// <summary>
    /// Shared by all cards: the card that is currently highlighted. BeSelected(true) sets it, and
    /// OnClick reads it to unhighlight that card.
    /// </summary>
    static CheckpointItem m_oldItem;

    /// <summary>
    /// Bundles the data and index so both reach Ready as a single object after the prefab loads.
    /// </summary>
    private struct Param
    {
        public int iIndex;
        public TowerCheckpointData cpData;
    }

    void Start()
    {
        // Routes clicks on the arrow buttons to ClickLeft and ClickRight on this object.
        GlobalMethod.RegistObjectMessage(m_btLeft, gameObject, "ClickLeft", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btRight, gameObject, "ClickRight", UIButtonMessage.Trigger.OnClick, true);
    }

    public static void Create(TowerCheckpointData cpData, int iIndex, GameObject parent, AssetBundleLoader.DelegateAdded onFinish)
    {
        Param param = new Param();
        param.cpData = cpData;
        param.iIndex = iIndex;
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/ElemTower/CheckpointItem", param, onFinish);
    }

    void Ready(object param)
    {
        // Unboxing expects the Param built by Create; an object of another type throws
        // InvalidCastException.
        Param p = (Param)param;
        // Names the GameObject after its index, so index 3 gives "3".
        name = p.iIndex.ToString();
        Init(p.cpData);
    }

    public void Init(TowerCheckpointData cpData)
    {
        m_cpData = cpData;
        UpdateDis();
    }

    void UpdateDis()
    {
        // Null data hides the card and returns before any other update. UpdateSlot and UpdataArrow
        // are therefore only reached here with data.
        if (m_cpData == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        // An open checkpoint gets the area-tinted background, a challenge flag only while it is
        // not yet passed, and its floor number. A locked checkpoint gets a white background and a
        // clock instead.
        if (m_cpData.IsOpen())
        {
            m_spBg.spriteName = m_cpData.bBoss ? "bg_boss1" : "bg_anzhita";
            m_spBg.color = TowerDefineEx.GetAreaBgColor(m_cpData.iAreaID);
            SetClock(false, false);
            SetChallengeFlag(!m_cpData.IsPass(), m_cpData.bBoss);
            SetNum(true, m_cpData.bBoss, m_cpData.iFloor);
        }
        else
        {
            m_spBg.spriteName = "bg_weikaiqi1";
            m_spBg.color = Color.white;
            SetClock(true, m_cpData.bBoss);
            SetChallengeFlag(false, false);
            SetNum(false, false, 0);
        }

        m_objBossLine.SetActive(m_cpData.bBoss);
        // A treasure ID of 0 means no treasure icon.
        SetTreasure(m_cpData.iTreasureID != 0);
        UpdateSlot();
        UpdataArrow();
    }

    void SetClock(bool bActive, bool bBoss = false)
    {
        // SetActive is called only when the state differs from activeSelf; the other Set helpers
        // follow the same pattern.
        if (m_objClock.activeSelf != bActive)
        {
            m_objClock.SetActive(bActive);
        }

        if (bActive)
        {
            m_spClock.spriteName = bBoss ? "win_liantiao3" : "win_liantiao2";
            m_spClock.MakePixelPerfect();
        }
    }

    void SetChallengeFlag(bool bActive, bool bBoss = false)
    {
        if (m_objChallengeFlag.activeSelf != bActive)
        {
            m_objChallengeFlag.SetActive(bActive);
        }

        if (bActive)
        {
            m_spFlag.spriteName = bBoss ? "win_qizi2" : "win_qizi1";
        }
    }

    void SetTreasure(bool bActive)
    {
        if (bActive != m_objTreasure.activeSelf)
        {
            m_objTreasure.SetActive(bActive);
        }
    }

    void SetNum(bool bActive, bool boss = false, int iNum = 0)
    {
        if (bActive != m_objNum.activeSelf)
        {
            m_objNum.SetActive(bActive);
        }

        if (bActive)
        {
            m_lbNum.text = iNum.ToString();
            m_spBossFlag.spriteName = boss ? "win_censhudi2" : "win_censhudi";
            m_spBossFlag.MakePixelPerfect();
        }
    }

    void UpdateSlot()
    {
        // iEnd is exclusive, so on page 2 iStart is 4, iEnd is 6, and slots 4 and 5 are shown.
        int iStart = m_iPage * 2;
        int iEnd = iStart + 2;

        // The first call creates both slot prefabs. Later calls reuse them with the new slot
        // indices.
        if (m_slotList == null)
        {
            m_slotList = new TowerSlotItem[2];
            for (int i = iStart, j = 0; i < iEnd; ++i, ++j)
            {
                // Copies j because the for-loop variable is shared by all lambdas; without the
                // copy, each callback would see j's final value.
                int jSlot = j;
                TowerSlotItem.Create(m_objSlotList, m_cpData, i,
                    (GameObject go) =>
                    {
                        TowerSlotItem slot = go.GetComponent<TowerSlotItem>();
                        m_slotList[jSlot] = slot;
                    }
                );
            }
        }
        else
        {
            for (int i = iStart, j = 0; i < iEnd; ++i, ++j)
            {
                // Needs both creation callbacks to have already filled m_slotList.
                m_slotList[j].Init(m_cpData, i);
            }
        }
    }

    void UpdataArrow()
    {
        // The left arrow is hidden on the first page, which keeps m_iPage from going below 0
        // through ClickLeft.
        m_btLeft.SetActive(m_iPage != 0);

        // The right arrow shows only if the next page's first slot exists, where -1 in iSlot means
        // no slot. On page 0, iNextSlot is 2, so the arrow depends on iSlot[2].
        int iNextSlot = (m_iPage + 1) * 2;
        G_TowerCheckPoint tcp = m_cpData.GetCheckPoint();
        m_btRight.SetActive(tcp.iSlot[iNextSlot] != -1);
    }

    void OnClick()
    {
        // Clicking the card that is already selected does nothing, so SelectCP is not repeated.
        if (m_oldItem == this) return;

        if (m_oldItem != null)
        {
            m_oldItem.BeSelected(false);
        }

        BeSelected(true);
        TowerMainPanel.SelectCP(m_cpData);
    }

    public void BeSelected(bool bSelected)
    {
        // Deselecting only hides the light. m_oldItem keeps its value until the next
        // BeSelected(true).
        m_objLight.SetActive(bSelected);
        if (bSelected)
        {
            m_oldItem = this;
        }
    }

    void ClickLeft()
    {
        m_iPage--;
        UpdateSlot();
        UpdataArrow();
        TowerMainPanel.UpdateDis(m_cpData);
    }

    void ClickRight()
    {
        m_iPage++;
        UpdateSlot();
        UpdataArrow();
        TowerMainPanel.UpdateDis(m_cpData);
    }

    public int iPage
    {
        get { return m_iPage; }
    }

    /// <summary>
    /// Setting this changes which card OnClick treats as already selected. With null, the next
    /// click on any card selects it.
    /// </summary>
    public static CheckpointItem oldItem
    {
        get { return m_oldItem; }
        set { m_oldItem = value; }
    }
}
