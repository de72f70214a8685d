/*
 * A phone verification panel. It pre-fills the device's phone number, and the number is set both
 * in the creation callback's UpdateDisplay and in Start. The user can then request a code for a
 * valid number and send the code back for confirmation. The number is checked with
 * ToolString.CheckTelNum before any request. The code only has to be non-null and non-empty before
 * it is sent, and failures on either side show a toast without sending anything.
 */
using UnityEngine;

public class PhoneVerficationPanel : MasterWnd
{
    public GameObject m_btGetVerfication;
    public GameObject m_btOK;
    public UIInput m_inputPhone;
    public UIInput m_inputVerfication;
    public PropItem[] m_propList;
    public ItemSlot[] m_slotList;
    public static void Create()
    {
        MasterWnd.Create("Activities/PhoneVerficationPanel", null, delegate(GameObject go)
        {
            PhoneVerficationPanel pvp = go.GetComponent<PhoneVerficationPanel>();
            pvp.InitPanel();
        });
    }
    
    void InitPanel()
    {
        UpdateDisplay(null);
    }

    public override void UpdateDisplay(object obj)
    {
        m_inputPhone.text = GetPhoneInfo.PublicGetPhoneNumber();
    }

    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btGetVerfication, gameObject, "ClickGetVerfication", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btOK, gameObject, "ClickOK", UIButtonMessage.Trigger.OnClick);
        //取出真实的手机号
        m_inputPhone.text = GetPhoneInfo.PublicGetPhoneNumber();
    }

    void ClickGetVerfication()
    {
        if (!ToolString.CheckTelNum(m_inputPhone.text))
        {
            Toast.Show("亲，您的号码好像有问题哦！");
            return;
        }
        // The number is sent exactly as it appears in the input field, including any edits the
        // user made to the pre-filled value.
        ActivitiesNetMsg.SendVerficationApply(m_inputPhone.text);
    }

    void ClickOK()
    {
        if (!CheckVerfication(m_inputVerfication.text))
        {
            Toast.Show("亲，请输入正确验证码！");
            return;
        }
        ActivitiesNetMsg.SendVerficationConfirm(m_inputVerfication.text);
    }

    /// <summary>
    /// Returns true for any non-empty text. Length and content are not checked here and are left to
    /// the server's confirmation.
    /// </summary>
    bool CheckVerfication(string strVerficaton)
    {
        if (strVerficaton != null && strVerficaton != string.Empty)
        {
            return true;
        }
        return false;
    }
}
