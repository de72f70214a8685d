/*
 * Settings window with toggles for music, sound effects and the cost alert, plus a grid of account
 * and service buttons. Which buttons appear depends on the SDK app in use. Start syncs the
 * checkboxes from the current audio volumes and the static cost-alert flag, registers click
 * handlers, and then lays out the buttons. The cost-alert choice is held in a static field, so it
 * outlives the window for as long as the process runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Setting : MasterWnd
{
    public GameObject m_btBindAccount;
    public GameObject m_btChangeServer;
    public GameObject m_btForum;
    public GameObject m_btLogout;
    public GameObject m_btSwitchAccount;
    public GameObject m_btServive;
    public GameObject m_btWebSite;
    public GameObject m_btGameNotice;
    public GameObject m_btIdentify;
    public UICheckbox cbBgm;
    public UICheckbox cbSfx;
    public UICheckbox cbCostAlert;
    public UILabel m_lbQQ;


    void Start()
    {
        // A box is checked only when the volume is exactly 1, which matches the 1 or 0 written by
        // the toggle handlers.
        cbBgm.isChecked = AudioMain.MusicVolume == 1;
        cbSfx.isChecked = AudioMain.SoundVolume == 1;
        cbCostAlert.isChecked = CostAlert;

        GlobalMethod.RegistObjectMessage(m_btServive, gameObject, "ClickServive");
        GlobalMethod.RegistObjectMessage(m_btSwitchAccount, gameObject, "ClickSwitchAccount");
        GlobalMethod.RegistObjectMessage(m_btWebSite, gameObject, "ClickWebSite");
        GlobalMethod.RegistObjectMessage(m_btForum, gameObject, "ClickForum");
        GlobalMethod.RegistObjectMessage(m_btGameNotice, gameObject, "ClickGameNotice");
        GlobalMethod.RegistObjectMessage(m_btIdentify, gameObject, "ClickIdentify");

        m_lbQQ.text = string.Empty;

        InitLayout();
    }

    private void InitLayout()
    {
        // Fixed display order: visible buttons are placed in this order no matter how they are
        // ordered in showbutton.
        List<GameObject> allbutton = new List<GameObject>() { m_btServive, m_btSwitchAccount, m_btChangeServer, m_btGameNotice, m_btBindAccount, m_btIdentify, m_btForum, m_btWebSite };
        List<GameObject> showbutton;

        switch (VersionDefine.m_SDKApp)
        {
            case ENUM_SDKAPP.Unicom:
            case ENUM_SDKAPP.ZH_iapppay:
            case ENUM_SDKAPP.ZH:

                showbutton = new List<GameObject>() { m_btServive, m_btSwitchAccount, m_btChangeServer, m_btGameNotice, m_btBindAccount };
                break;
            case ENUM_SDKAPP.MI:

                showbutton = new List<GameObject>() { m_btServive, m_btChangeServer, m_btGameNotice };
                break;
            case ENUM_SDKAPP.DU:

                showbutton = new List<GameObject>() { m_btServive, m_btSwitchAccount, m_btChangeServer, m_btGameNotice, m_btIdentify };
                break;
            case ENUM_SDKAPP.Common:

                showbutton = new List<GameObject>() { m_btServive, m_btChangeServer, m_btGameNotice };
                // For the common SDK app, each optional button appears only when its resource
                // string is non-empty, and that string becomes the button's label.
                string tmp = ResData.getString("setting.extButton1", string.Empty);               
                if (!string.IsNullOrEmpty(tmp))
                {
                    showbutton.Add(m_btIdentify);
                    m_btIdentify.GetComponentInChildren<UILabel>().text = tmp;
                }
                tmp = ResData.getString("setting.switchAccount", string.Empty);
                if (!string.IsNullOrEmpty(tmp))
                {
                    showbutton.Add(m_btSwitchAccount);
                    m_btSwitchAccount.GetComponentInChildren<UILabel>().text = tmp;
                }
                tmp = ResData.getString("setting.bindAccount", string.Empty);
                if (!string.IsNullOrEmpty(tmp))
                {
                    showbutton.Add(m_btBindAccount);
                    m_btBindAccount.GetComponentInChildren<UILabel>().text = tmp;
                }                
                break;
            default:

                showbutton = new List<GameObject>() { m_btServive, m_btSwitchAccount, m_btChangeServer, m_btGameNotice };
                break;
        }

        Vector3 pos = new Vector3(-180.0f, 50, 0);
        int idx = 0;
        foreach (var item in allbutton)
        {
            if (showbutton.Contains(item))
            {
                item.SetActive(true);
                // Two columns 160 apart and rows 60 apart, starting at (-180, 50): index 0 goes to
                // (-180, 50), 1 to (-20, 50), 2 to (-180, -10) and 3 to (-20, -10).
                item.transform.localPosition = pos + new Vector3(((idx) % 2) * 160, -((idx) / 2) * 60); ;
                idx++;
            }
            else
            {
                item.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Defaults to true and is shared by all instances; OnActiveCostAlert is its only writer here.
    /// </summary>
    private static bool mCostAlert = true;
    public static bool CostAlert
    {
        get
        {
            return mCostAlert;
        }
    }
    /// <summary>
    /// Writes 1 or 0 and no partial volume, which keeps the checkbox test in Start consistent.
    /// </summary>
    private void OnActiveBgm(bool bActive)
    {
        AudioMain.MusicVolume = bActive ? 1 : 0;
    }

    private void OnActiveSfx(bool bActive)
    {
        AudioMain.SoundVolume = bActive ? 1 : 0;
    }

    private void OnActiveCostAlert(bool bActive)
    {
        mCostAlert = bActive;
    }

    private void ClickServive()
    {
        ServicePanel.Create();
    }

    private void ClickSwitchAccount()
    {
		// The flag is set before the logout calls, so anything they trigger already sees it.
		PlayerInfo.m_bChangeAccount = true;
		HandleGameNetMessage.HInstance.OnLogout();
		SdkControl.Logout();
    }

    private void ClickWebSite()
    {
        Toast.Show("敬请期待！", null, "DynamicPrefabs/UIToast/Toast");
    }

    private void ClickForum()
    {
        Toast.Show("敬请期待！", null, "DynamicPrefabs/UIToast/Toast");
    }

    private void ClickGameNotice()
    {
        GameAnnouncementPanel.Create(false);
    }

    private void ClickIdentify()
    {
        // Picks the identify action by the SDK controller's runtime type; a controller of any
        // other type does nothing.
        if (SdkControl.singleton is BaiduControl)
        {
            (SdkControl.singleton as BaiduControl).Identify();
        }
        else if (SdkControl.singleton is CommonControl)
        {
            // For the common controller, the SDK name decides which named call is forwarded.
            if (VersionDefine.sdkName == "duoku")
            {
                SdkControl.Call("AccountManager");
            }
            else
            {
                SdkControl.Call("StartExtern");
            }
        }
    }
}
