/*
 * A popup that shows the first announcement from global data set 103 and, when closed, may open
 * the daily sign-in window. Create passes the bOpenDaily flag as the Init parameter, and InitPanel
 * stores it for OnDestroy to read.
 */
using UnityEngine;


public class GameAnnouncementPanel : PopupWnd
{
    public UIButton btnClose;
    public UITextListEx m_lbAnnouncement = null;
    private bool m_bOpenDaily = false;

    public bool OpenDaily
    {
        get { return m_bOpenDaily; }
    }
    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnClose.gameObject, this.gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);
        MasterWnd.InitCollider(this.gameObject, "OnClose");
        Unit.CreateSubPanel(this.gameObject);
    }
    void Update()
    {
    }

    protected override void Init(object param)
    {
        // param must be a bool, since Create passes one; any other type fails the cast.
        InitPanel((bool)param);
        base.Init(param);
    }

    protected override void OnDestroy()
    {
        if (MainUI.GetFunc(MainUI.FUNC.SignIn))
        {
            if (PlayerData.MyData != null)
            {
                CMD_G_DailyLogin daily = PlayerData.MyData.GetData<CMD_G_DailyLogin>(10);
                // Opens WndDaily only when sign-in is enabled, player data exists, no reward has
                // been claimed and the flag is set. That path returns before base.OnDestroy.
                if (daily.bReward == 0 && m_bOpenDaily)
                {
                    MasterWnd.Create("WndDaily", null);
                    return;
                }
            }
        }

        base.OnDestroy();
    }

    public static void Create( bool bOpenDaily )
    {
        Create("DynamicPrefabs/Login/GameAnnouncementPanel", bOpenDaily, false);
    }

    void InitPanel(bool bOpenDaily)
    {
        UpdateDisplay();

        m_bOpenDaily = bOpenDaily;

        // 背面挡板令其成为ui, 特效才正常显示
        BoxCollider BoardcastMask = NGUITools.AddWidgetCollider(m_lbAnnouncement.transform.parent.gameObject);
        // Adding minus its own z sets center.z to 0: a center z of 3 becomes 0, with x and y
        // unchanged.
        BoardcastMask.center += new Vector3(0.0f, 0.0f, 0.0f - BoardcastMask.center.z);
    }

    public void UpdateDisplay()
    {
        XMap<long, System.ValueType> dictAnnouncement = PlayerData.GlobalData.GetDict(103);
        // The break stops after the first value, so only one announcement is added; an empty
        // dictionary adds none.
        foreach (var item in dictAnnouncement.Values)
        {
            CMD_G_Announcement it = (CMD_G_Announcement)item;
            m_lbAnnouncement.Add(it.cContent);
            break;
        }
    }

    public static void Destroy()
    {
        if (Instance != null)
        {
            Destroy(Instance.gameObject);
        }
    }
}
