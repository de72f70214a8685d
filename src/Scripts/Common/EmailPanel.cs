/*
 * Drives the mail window, switching between a read panel and a write panel and listing mail rows
 * built from EmailMain's map. It registers itself in a static field that EmailMain uses to add
 * rows for arriving mail, and keeps the selected index in a static field where 0 means none.
 * Button clicks arrive as named UIButtonMessage calls, and deletes, reads and sends all go through
 * EmailMain's static methods.
 */
using UnityEngine;

public class EmailPanel : MonoBehaviour {

    //当前邮箱里选中的index
    public static int m_iSelectedIndex = 0;
//控件，读写panel会切换
    public GameObject m_readPanel;
    public GameObject m_writePanel;
    //收件列表
    public GameObject m_reciveList;

    //公共按钮
    public GameObject m_btDelete;
    public GameObject m_btReply;
    public GameObject m_btCreate;
    public GameObject m_btSend;
    public GameObject m_btBack;
    public GameObject m_btClose;
    //UI组件
    //邮件标题
    public UIInput m_inputTitle;
    //收件人
    public UIInput m_inputTo;
    //内容
    public UIInput m_inputContent;
    //标题
    public UILabel m_labelTitle;
    //发件人
    public UILabel m_labelFrom;
    //收件正文
    public UILabel m_labelContent;

    static public EmailPanel m_emailPanel;

    static public void Create()
    {
        // Loads the panel prefab under the PanelUI object, moves it to z = -100 and names it
        // EmailPanel.
        AssetBundleLoader.AddChild(GameObject.Find("PanelUI"), "DynamicPrefabs/Email/EmailPanel",null,(GameObject go)=>{
                go.transform.localPosition = new Vector3(0f, 0f, -100f);
                go.name = "EmailPanel";
                });
    }
    
    // Use this for initialization
    void Start()
    {
        // Registering here is what lets RecUserEmail and RecGMEmail add rows to this window.
        m_emailPanel = this;

        // Each button invokes this component's method of the given name when clicked.
        SetButtonInfo(ref m_btDelete, "ClickDelete");
        SetButtonInfo(ref m_btCreate, "ClickCreate");
        SetButtonInfo(ref m_btReply, "ClickReply");
        SetButtonInfo(ref m_btSend, "ClickSend");
        SetButtonInfo(ref m_btBack, "ClickBack");
        SetButtonInfo(ref m_btClose, "ClickClose");

        // Input limits in characters; the stored buffers are 256 bytes for content and 32 bytes
        // for title and name.
        m_inputContent.maxChars = 128;
        m_inputTitle.maxChars = 16;
        m_inputTo.maxChars = 16;

        //默认设置一封邮件
        m_iSelectedIndex = EmailMain.iMaxIndex;

        EmailMain.SetEmailReaded(m_iSelectedIndex);

        SetReciveList();

        SetReadPanel(m_iSelectedIndex);
    }

    /// <summary>
    /// Clears the static reference that EmailMain checks before calling AddNewEmail.
    /// </summary>
    void OnOnDestroy()
    {
        m_emailPanel = null;
    }

    // Update is called once per frame
    void Update()
    {
    }

    //设置按钮相应
    void SetButtonInfo(ref GameObject bt, string strFun)
    {
        // Reuses an existing UIButtonMessage or adds one, then points it at this object.
        UIButtonMessage btMsg = bt.GetComponent<UIButtonMessage>();
        if (btMsg == null)
        {
            btMsg = bt.AddComponent<UIButtonMessage>();
        }
        btMsg.target = gameObject;
        btMsg.functionName = strFun;
    }

    //更新界面
    void UpdateWindow()
    {
    }

    //写邮件，UI布局不同，同时置空输入框
    void ClickCreate()
    {
        // Index 0 makes SetWritePanel fill the inputs with prompt text.
        SetWritePanel(0);
    }

    //回复
    void ClickReply()
    {
        SetWritePanel(m_iSelectedIndex);
    }

    //删除
    void ClickDelete()
    {
        Debug.Log("delete");

        // Removes the mail from the store and file before its row is destroyed.
        EmailMain.DeleteEmail(m_iSelectedIndex);

        //删除表
        GameObject.Destroy(m_reciveList.transform.FindChild((0xFFFFFFFF - (uint)m_iSelectedIndex).ToString()).gameObject);
        
        //EmailMain.latestEmail的ID作为选中
        EmailData info = EmailMain.latestEmail;
        // After deletion the highest-indexed remaining mail is shown, or the empty write panel if
        // none is left.
        if (info == null)
        {
            m_iSelectedIndex = 0;
            SetWritePanel(0);
        }
        else
        {
            m_iSelectedIndex = info.iIndex;
            SetReadPanel(info.iIndex);
        }

        //因为删除邮件后表会有缝，需要重新排列，但是在当前函数立即处理会奔溃貌似是因为有BUG
        Invoke("RePosition", .1f);        
    }

    //重新排列表格
    void RePosition()
    {
        m_reciveList.GetComponent<UIGrid>().repositionNow = true;
    }

    //添加一封新邮件
    public void AddNewEmail()
    {        
        // Uses iMaxIndex because the receive parsers store each new mail under ++m_iMaxIndex.
        EmailItem.Create(EmailMain.iMaxIndex, m_reciveList, (GameObject go)=>{
                     EmailItem item = go.GetComponent<EmailItem>();
                     UIButtonMessage btMsg = item.gameObject.GetComponent<UIButtonMessage>();
                     btMsg.functionName = "SelectedEmail";
                     btMsg.target = gameObject;

                     m_reciveList.GetComponent<UIGrid>().repositionNow = true;
                 });        
    }

    //发送
    void ClickSend()
    {
        int iIndex = 0;
        //如果之前发送过，且还是原来写的人，那么填入ID，不会再服务器上查询人
        if (m_iSelectedIndex != 0)
        {
            EmailData data = (EmailData)EmailMain.allEmailData[m_iSelectedIndex];

            if (data.strName == m_inputTo.text)
            {
                iIndex = data.iUserID;
            }
            Debug.Log(data.strName + ":" + m_inputTo.text + data.iUserID);
        }
        EmailMain.SendUserEmail(iIndex, m_inputTo.text, m_inputTitle.text, m_inputContent.text);
    }

    //往回转
    void ClickBack()
    {
        // Returns to reading only when iMaxIndex is nonzero.
        if (EmailMain.iMaxIndex != 0)
        {
            SetReadPanel(m_iSelectedIndex);
        }
    }

    //关闭
    void ClickClose()
    {
        GameObject.Destroy(this.gameObject);
    }

    //设置阅读邮件的panel
    void SetReadPanel(int iIndex)
    {
        if (!m_readPanel.activeInHierarchy)
        {
            m_readPanel.SetActive(true);
        }
        if (m_writePanel.activeInHierarchy)
        {
            m_writePanel.SetActive(false);
        }

        // With an empty store there is nothing to read, so the write panel is shown instead.
        if (EmailMain.allEmailData.Count == 0)
        {
            SetWritePanel(m_iSelectedIndex);
        }
        else
        {
            EmailData data = (EmailData)EmailMain.allEmailData[iIndex];
            EmailDataInfo info = (EmailDataInfo)data.emailData;

            // The fixed-size buffers are decoded as UTF-8 and their trailing zero padding is
            // trimmed.
            m_labelTitle.text = System.Text.Encoding.UTF8.GetString(info.szTitle).TrimEnd('\0');
            m_labelFrom.text = System.Text.Encoding.UTF8.GetString(info.szName).TrimEnd('\0');
            m_labelContent.text = System.Text.Encoding.UTF8.GetString(info.szContent).TrimEnd('\0');
        }
    }

    //设置编辑邮件panel
    void SetWritePanel(int iIndex)
    {
        if (m_readPanel.activeInHierarchy)
        {
            m_readPanel.SetActive(false);
        }
        if (!m_writePanel.activeInHierarchy)
        {
            m_writePanel.SetActive(true);
        }

        // Index 0 is a new mail; any other index is a reply prefilled from that mail's sender,
        // title and content.
        if (iIndex == 0)
        {
            m_inputTitle.text = "输入标题";
            m_inputTo.text = "输入收件人";
            m_inputContent.text = "输入内容";
        }
        else
        {
            //如果是回复，就是自动填充了人和标题
            EmailData data = (EmailData)EmailMain.allEmailData[iIndex];
            EmailDataInfo info = (EmailDataInfo)data.emailData;

            m_inputTitle.text = System.Text.Encoding.UTF8.GetString(info.szTitle).TrimEnd('\0');
            m_inputTo.text = System.Text.Encoding.UTF8.GetString(info.szName).TrimEnd('\0');
            Debug.Log(m_inputTo.text + ":" + m_inputTo.text.Length);
            m_inputContent.text = System.Text.Encoding.UTF8.GetString(info.szContent).TrimEnd('\0');
        }
    }

    //设置收件列表
    void SetReciveList()
    {
        XMap<int, object> all = EmailMain.allEmailData;

        int i = 0;

        // Every lambda shares the one counter i, so each compares its value at callback time with
        // the mail count before repositioning the grid and selecting the newest mail.
        foreach (EmailData tmp in all.Values)
        {
            i++;

            EmailItem.Create(tmp.iIndex, m_reciveList, (GameObject go)=>{
                             EmailItem item = go.GetComponent<EmailItem>();
                             UIButtonMessage btMsg = item.gameObject.GetComponent<UIButtonMessage>();
                             btMsg.functionName = "SelectedEmail";
                             btMsg.target = gameObject;

                             if (i >= all.Count)
                             {
                                 m_reciveList.GetComponent<UIGrid>().repositionNow = true;
                                 SetSelectEmail(EmailMain.iMaxIndex);
                             }
                         });
        }
    }

    //选中了一个邮件
    void SelectedEmail()
    {
        // m_iSelectedIndex is read as it stands when the row's message arrives.
        SetReadPanel(m_iSelectedIndex);
        // Marks read only unread mail, avoiding a file rewrite when reopening one already read.
        if (((EmailData)EmailMain.allEmailData[m_iSelectedIndex]).iBeReaded == 0)
        {
            EmailMain.SetEmailReaded(m_iSelectedIndex);
        }        
    }

    //设置选中的是哪一个
    void SetSelectEmail(int iIndex)
    {
        m_iSelectedIndex = iIndex;
    }
}
