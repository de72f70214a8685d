/*
 * Paged list of present rewards. InitDisplay waits a frame and shows page 1, and the left and
 * right buttons step m_iPage and redraw. Each redraw looks up the page's slot in ActivitiesData's
 * page map and rebuilds a RewardSlot grid from the presents in that slot. It then updates the tip
 * text, the page indicator boxes, the visibility of the arrow buttons and the claim button skin.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RewardPushWnd : MasterWnd
{
    public GameObject slotRoot;
    public UIImageButton btnGet;
    public RewardSlot slotReward;

    public GameObject m_btLeft;
    public GameObject m_btRight;
    public UILabel m_lbTip;
    public CheckboxControl m_boxControl;
    public GameObject m_drag;

    private int m_iPage;
    /// <summary>
    /// Slots built by the last redraw; all of them are destroyed at the start of each redraw.
    /// </summary>
    private List<RewardSlot> listReward = new List<RewardSlot>();

    void Start()
    {
        CheckRewardFunc();

        GlobalMethod.RegistObjectMessage(btnGet.gameObject, gameObject, "OnButtonGet", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btLeft, gameObject, "OnButtonLeft", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btRight, gameObject, "OnButtonRight", UIButtonMessage.Trigger.OnClick, true);
    }

    void Update()
    {
    }

    private void OnButtonGet()
    {
    }

    /// <summary>
    /// There is no bounds check here. Paging stays in range only because UpdateDisplay hides the
    /// left button on page 1 and the right button on the last page.
    /// </summary>
    private void OnButtonLeft()
    {
        m_iPage--;
        this.UpdateDisplay(m_iPage); 
    }

    private void OnButtonRight()
    {
        m_iPage++;
        this.UpdateDisplay(m_iPage); 
    }

    protected override IEnumerator InitDisplay()
    {
        yield return 1;
        m_iPage = 1;
        this.UpdateDisplay(null);
    }

    /// <summary>
    /// obj is ignored; the page always comes from m_iPage.
    /// </summary>
    public override void UpdateDisplay(object obj)
    {
        int iPage = m_iPage;
        foreach (RewardSlot reward in listReward)
        {
            GameObject.Destroy(reward.gameObject);
        }
        listReward.Clear();
        GlobalMethod.SetImageButtonSkin(btnGet, "bt_lv", "bt_lv", "bt_cheng");
        XMap<int, object> dictPresent = ActivitiesData.GetPresentsPageSlot();
        int slot = 0;
        object obj_slot = null;
        // An unknown page logs an error and returns after the old slots have already been
        // destroyed. This leaves the grid empty and the tip and arrows unchanged.
        if (!dictPresent.TryGetValue(iPage, out obj_slot))
        {
            Debug.LogError("error page = " + iPage);
            return;
        }
        slot = (int)obj_slot;
        List<object> list_present = ActivitiesData.GetPresentsData(slot);

        if (list_present != null && list_present.Count > 0)
        {
            // The template is active while it is being cloned and hidden again afterwards.
            slotReward.gameObject.SetActive(true);
            for (int i = 0; i < list_present.Count; ++i)
            {
                CMD_G_Present present = (CMD_G_Present)list_present[i];
                RewardSlot ta = null;
                if (i < listReward.Count)
                {
                    ta = listReward[i];
                    ta.gameObject.SetActive(true);
                }
                else
                {
                    ta = NGUITools.AddChild(slotRoot, slotReward.gameObject).GetComponent<RewardSlot>();
                    listReward.Add(ta);
                }
                ta.AddObj(new CMD_G_ItemData{iIndex = present.iIndex, iID = present.iP_ID, iCount = present.iP_Count}, null);
                // Four slots per row, 100 apart, with rows 120 apart going downward: i = 5 lands
                // at x = 100, y = -120.
                ta.cachedTransform.localPosition = new Vector3((i % 4) * 100f, -(i / 4) * 120f);
                // The slot is enabled only when the present's dwUID is non-zero.
                ta.Enable(present.dwUID !=0);
            }
            for (int j = list_present.Count; j < listReward.Count; ++j)
            {
                listReward[j].gameObject.SetActive(false);
            }
            slotReward.gameObject.SetActive(false);
        }

        m_lbTip.text = "[633100]" + ActivitiesData.GetPresentDesc(slot);
        int _size = dictPresent.Count;
        // Left hides on page 1, and right hides when iPage equals the number of pages in the map.
        m_boxControl.CreateBox(_size);
        m_boxControl.SetCheckbox(iPage);

        if (_size == iPage) m_btRight.SetActive(false);
        else m_btRight.SetActive(true);

        if (iPage == 1) m_btLeft.SetActive(false);
        else m_btLeft.SetActive(true);

        // A collider is added to the drag area on every redraw, with its center moved to z = 0.
        BoxCollider box = NGUITools.AddWidgetCollider(m_drag);
        box.center -= new Vector3(0f, 0f, box.center.z);

        // The claim button turns grey when no present is available, overriding the green skin set
        // above.
        if (!ActivitiesData.hasPresent()) 
            GlobalMethod.SetImageButtonSkin(btnGet, "bt_hui", "bt_hui", "bt_hui");
    }

    private void NewObject()
    {
    }
}
