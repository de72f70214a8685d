/*
 * Feedback window: it shows support contact labels and, on Submit, checks that the phone and
 * message fields are filled and that the phone passes ToolString.CheckTelNum. At the first failed
 * check it shows a toast and stops; otherwise it hands both texts to
 * CustomerServerNet.SendCustomerFeedback.
 */
using UnityEngine;
using System;

public class ServicePanel : MasterWnd2
{
    public UIInput m_inputTL;
    public UIInput m_inputCTT;
    public GameObject m_btSubmit;
    public UILabel m_lbQQ;
    public UILabel m_lbTEL;

    // Use this for initialization
    void Start()
    {
        UpdateData();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Any display update closes the panel; CustomerServerNet requests one for this panel type once
    /// the server confirms the feedback.
    /// </summary>
    public override void UpdateDisplay(System.Object obj)
    {
        OnClose();
    }

    public static void Create()
    {
        MasterWnd2.Create("CustomerServive/ServicePanel", null, null, EventBlocker.EventBlockType.Cancel);
    }

    void UpdateData()
    {
        GlobalMethod.RegistObjectMessage(m_btSubmit,//target
            this.gameObject,//ClickMessageObj
            "ClickSubmit",//ClickMessageFun
            UIButtonMessage.Trigger.OnClick,//uiButtonMessage trigger
            true);//applyToChild

        // The bracketed hex codes are NGUI color tags, and [-] ends the previous color.
        m_lbQQ.text = "[0F6F04]客服QQ: [-][633100]" + VersionDefine.m_strQQ;
        m_lbTEL.text = "[0F6F04]客服电话:[-][633100]" + VersionDefine.m_strTEL;
    }

    void ClickSubmit()
    {
        if(m_inputTL.text == string.Empty)
        {
            Toast.Show("电话号码不能为空！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        if(m_inputCTT.text == string.Empty)
        {
            Toast.Show("内容不能为空!", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        if (false == ToolString.CheckTelNum(m_inputTL.text))
        {
            Toast.Show("这电话号码太假了！", null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        CustomerServerNet.SendCustomerFeedback(m_inputTL.text, m_inputCTT.text);
    }
}
