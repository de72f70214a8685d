/*
 * Keeps the player's mail in one static map keyed by mail index, mirrored to a per-player local
 * file, and exchanges mail with the game server. Reading the file, adding, deleting and marking
 * mail read all go through the shared map and the running maximum index; each change except
 * SetEmailBeReaded then rewrites the whole file through UpdateEmailFile. Incoming server packets
 * are routed by HandleNetMsg to parsers that unpack fixed-width fields into an EmailDataInfo,
 * store it under the next index and notify the open EmailPanel, while SendUserEmail packs the
 * outgoing layout.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;

//邮件主类，维护最新数据和请求新数据
public class EmailMain : GameMsgHandler 
{
    /// <summary>
    /// Size of the file header, which holds the owner's game ID as a 4-byte int ahead of the mail
    /// records.
    /// </summary>
    private const int EMAIL_FILE_HEAD_LEN = 4;
    //本地邮件最大保存时间
    private const int EMAIL_MAX_DAYS = -1;
    //协议头的内容长度
    private const int EMAIL_HEADER_LEN = 104;

    //最大编目索引32位：4294967295。取值0-4294967295
    public const uint MAX_EMAIL_INDEX = 4294967295;

    //最大的id
    private static int m_iMaxIndex = 0;

    //保存所有邮件
    static XMap<int, object> m_AllEmailData = new XMap<int, object>();

	// Use this for initialization
	void Start () 
    {
	}

    /// <summary>
    /// Subscribes this handler to the four mail sub-messages that HandleNetMsg dispatches.
    /// </summary>
    void RegNetMsg()
    {
        RegisterNetEvent(CMD_GAME.MAIN_G_EMAIL_EVENT_CITY, CMD_GAME.SUB_G_USER_EMAIL);//收到用户发来邮件
        RegisterNetEvent(CMD_GAME.MAIN_G_EMAIL_EVENT_CITY, CMD_GAME.SUB_G_USER_EMAIL_FAIL);//发送用户邮件失败
        RegisterNetEvent(CMD_GAME.MAIN_G_EMAIL_EVENT_CITY, CMD_GAME.SUB_G_GM_EMAIL);//收到GM邮件
        RegisterNetEvent(CMD_GAME.MAIN_G_EMAIL_EVENT_CITY, CMD_GAME.SUB_G_USER_EMAIL_SUC);//发送成功
    }

	// Update is called once per frame
	void Update () 
    {
	}

    //读取本地邮件
    int ReadLocalEmail()
    {
        // Reloading starts from an empty map so mail from an earlier load or another player does
        // not linger.
        m_AllEmailData.Clear();
        int iRes = 0;

        // The file name carries the game ID, so each player on the device has a separate file.
        byte[] byResult =ToolFile.ReadByte("/","EmailData"+PlayerInfo.m_dwGameID); 

        if (byResult == null || byResult.Length == 0)
        {
            return iRes;
        }

        // A valid file is the 4-byte header plus whole records; e.g. with record size S, 4 + 3S
        // bytes passes, while any other length causes the file to be rewritten from the map, which
        // was just cleared, so nothing is loaded.
        if ((byResult.Length % Marshal.SizeOf(typeof(EmailDataInfo))) != EMAIL_FILE_HEAD_LEN)
        {
            UpdateEmailFile();
            return 0;
        }

        //判断是不是这个人的邮件
        byte[] byTemp = new byte[EMAIL_FILE_HEAD_LEN];
        System.Array.Copy(byResult, 0, byTemp, 0, EMAIL_FILE_HEAD_LEN);

        // A file whose header ID differs from the current player is replaced the same way.
        int iGameID = (int)(Converter.Bytes2Int(byTemp));
        if (iGameID != PlayerInfo.m_dwGameID)
        {
            UpdateEmailFile();
            return 0;
        }

        //去掉4位ID长度

        EmailDataInfo[] aryEmailDatas = Converter.Bytes2Structs<EmailDataInfo>(byResult,EMAIL_FILE_HEAD_LEN);
        
        foreach (EmailDataInfo tmp in aryEmailDatas)
        {            
            // iTime holds DateTime ticks, as set by the receive parsers; a 0 becomes the year-1
            // date.
            System.DateTime iTimeEmail = new System.DateTime(tmp.iTime);
            System.TimeSpan iTimeSpan = System.DateTime.Now-iTimeEmail;

            //删除时间超过EMAIL_MAX_DAYS的邮件
            if (EMAIL_MAX_DAYS >= 0 && iTimeSpan.Days > EMAIL_MAX_DAYS)
            {
                continue;
            }

            EmailData data = new EmailData();
            data.SetInfo(tmp);
            // Mail keeps the index it was saved with, so indices stay stable across sessions.
            m_AllEmailData.Add(tmp.iIndex, data);

            //记录最大ID，加邮件用
            if (tmp.iIndex > m_iMaxIndex)
            {
                m_iMaxIndex = tmp.iIndex;
            }
        }

        //索引数量不对说明过期邮件删除，就更新文件
        if (aryEmailDatas.Length != m_AllEmailData.Count)
        {
            // Rewrites the file only when some records were skipped, so a file that loaded fully
            // is not saved again.
            UpdateEmailFile();
        }
       
        return m_AllEmailData.Count;
    }

    //删除一封邮件
    public static void DeleteEmail(int iIndex)
    {
        // Recomputing the maximum is needed only when the removed mail held it; e.g. with 3, 5 and
        // 9 stored, deleting 9 scans the rest and leaves 5, and an empty map leaves 0.
        m_AllEmailData.Remove(iIndex);

        //如果删除的是最大的，重新算一个最大的，因为有可能
        if (iIndex == m_iMaxIndex)
        {
            m_iMaxIndex = 0;
            foreach (EmailData data in m_AllEmailData.Values)
            {
                if (data.iIndex > m_iMaxIndex)
                {
                    m_iMaxIndex = data.iIndex;
                }
            }
        }
        UpdateEmailFile();
    }

    //增加邮件，网络调用
    public static void AddEmail(EmailDataInfo data)
    {
        EmailData newEmail = new EmailData();
        
        // Index 0 asks for the next free index; a larger explicit index raises the maximum so
        // later auto-assigned mail does not reuse it.
        if (data.iIndex == 0)
        {
            data.iIndex = ++m_iMaxIndex;
        }
        else if (data.iIndex > m_iMaxIndex)
        {
            m_iMaxIndex = data.iIndex;
        }
        
        newEmail.SetInfo(data);

        m_AllEmailData.Add(data.iIndex, newEmail);

        UpdateEmailFile();
    }

    //增加GM邮件
    public static void AddEmail(int iType, int iUserID, byte[] bUserName, byte[] bTitle, byte[] bContent)
    {
        EmailDataInfo data;

        data = new EmailDataInfo();

        // Gets the next index and starts unread, unreceived, with time 0.
        data.iIndex = ++m_iMaxIndex;

        data.iBeReaded = 0;
        data.iBeReviced = 0;
        data.iTime = 0;
        data.iType = iType;
        data.iUserID = iUserID;

        int i = 0;

        // Buffers are 256 bytes for content and 32 each for name and title; longer input is cut to
        // the buffer size, shorter input leaves trailing zero bytes.
        data.szContent = new byte[sizeof(char) * 128];
        i = bContent.Length > data.szContent.Length ? data.szContent.Length : bContent.Length;
        System.Array.Copy(bContent, data.szContent, i);

        data.szName = new byte[sizeof(char)*16];
        i = bUserName.Length > data.szName.Length ? data.szName.Length : bUserName.Length;
        System.Array.Copy(bUserName, data.szName, i);

        data.szTitle = new byte[sizeof(char) * 16];
        i = bTitle.Length > data.szTitle.Length ? data.szTitle.Length : bTitle.Length;
        System.Array.Copy(bTitle, data.szTitle, i);

        EmailData newEmail = new EmailData();
        newEmail.SetInfo(data);
        m_AllEmailData.Add(data.iIndex, newEmail);

        UpdateEmailFile();
    }

    //增加修改后更新到文件
    static void UpdateEmailFile()
    {
        // Serializes the whole map on every call, so cost grows with the number of stored mails.
        EmailDataInfo[] dataInfo = new EmailDataInfo[m_AllEmailData.Count];
        int i = 0;

        if (m_AllEmailData.Count == 0)
        {
            // With no mail the file keeps only the 4-byte owner header.
            ToolFile.SaveByte("/","EmailData"+PlayerInfo.m_dwGameID, Converter.Int2Bytes((int)PlayerInfo.m_dwGameID));
            return;
        }

        //这个操作很耗费，所以也只能在删除增加上做了，阅读查看数目的时候只需要获取一次就行了
        foreach (EmailData tmp in m_AllEmailData.Values)
        {
            // Records are written in the map's value order, and ReadLocalEmail restores each under
            // its own iIndex.
            dataInfo[i++] = tmp.GetInfo();
        }

        //转换成byte数组然后保存文件       
        byte[] byEmailInfo = Converter.Structs2Bytes(dataInfo);

        byte[] byFileContent = new byte[byEmailInfo.Length + EMAIL_FILE_HEAD_LEN];

        byte[] byGameID = Converter.Int2Bytes((int)PlayerInfo.m_dwGameID);

        // Layout written: game ID in bytes 0-3, then the records from byte 4 on.
        System.Array.Copy(byGameID, byFileContent, EMAIL_FILE_HEAD_LEN);

        System.Array.Copy(byEmailInfo, 0, byFileContent, EMAIL_FILE_HEAD_LEN, byEmailInfo.Length);

        ToolFile.SaveByte("/","EmailData"+PlayerInfo.m_dwGameID, byFileContent); 
    }

    //设置邮件已读
    public static void SetEmailReaded(int iIndex)
    {
        // Index 0 is the panel's "nothing selected" value, so it is ignored instead of being
        // looked up.
        if (iIndex == 0)
        {
            return;
        }
        ((EmailData)m_AllEmailData[iIndex]).SetBeReaded();

        //设置已读需要更新文件
        UpdateEmailFile();
    }

    //根据index获取邮件信息
    public static EmailDataInfo GetEmailDataByIndex(int iIndex)
    {
        // Returns the mail's EmailDataInfo as given by EmailData.GetInfo.
        return ((EmailData)m_AllEmailData[iIndex]).GetInfo();
    }

    //根据ID获取邮件title
    string GetEmailTitleByIndex(int iIndex)
    {
        // Returns the title string held by the stored EmailData.
        return ((EmailData)m_AllEmailData[iIndex]).strEmailTitle;
    }

    //设置已读
    public void SetEmailBeReaded(int iIndex)
    {
        ((EmailData)m_AllEmailData[iIndex]).SetBeReaded();
    }

    /// <summary>
    /// Exposes the live map itself; callers read it directly rather than through a copy.
    /// </summary>
    public static XMap<int, object> allEmailData
    {
        get
        {
            return m_AllEmailData;
        }
    }

    public static int iMaxIndex
    {
        get
        {
            return m_iMaxIndex;
        }
    }

    /// <summary>
    /// Finds the mail with the highest index by a linear scan; returns null when the map is empty.
    /// </summary>
    public static EmailData latestEmail
    {
        get
        {
            EmailData newEmail = null;

            foreach (EmailData tmp in m_AllEmailData.Values)
            {
                if (newEmail == null)
                {
                    newEmail = tmp;
                }
                else if (newEmail.iIndex < tmp.iIndex)
                {
                    newEmail = tmp;
                }                
            }
            return newEmail;
        }
    }

    //网络消息处理区
    //-----------------------------------------
    public override void HandleNetMsg(CMD_Net_Mes netData)
    {
        // Dispatches only mail sub-messages under the mail main message; any other main ID or sub
        // ID is ignored.
        Debug.Log("Rev Email subID = " + (CMD_GAME)netData.dwSubID);

        switch ((CMD_GAME)netData.dwMainID)
        {
            case CMD_GAME.MAIN_G_EMAIL_EVENT_CITY:
                switch ((CMD_GAME)netData.dwSubID)
                {
                    case CMD_GAME.SUB_G_USER_EMAIL: RecUserEmail(netData.byteData); break;
                    case CMD_GAME.SUB_G_USER_EMAIL_FAIL: RecUserEmailFail(netData.byteData); break;
                    case CMD_GAME.SUB_G_GM_EMAIL: RecGMEmail(netData.byteData); break;
                    case CMD_GAME.SUB_G_USER_EMAIL_SUC: RecUserEmailSuc(netData.byteData); break;
                    default: break;
                }

                break;
        }
    }

    //收到玩家邮件
    void RecUserEmail(byte[] bData)
    {
        //保留位4 + 发件人ID 4 + 名字32 + 时间32 + 标题32
        if (bData == null || bData.Length < EMAIL_HEADER_LEN)
        {
            // Packets shorter than the 104-byte header are dropped.
            return;
        }

        EmailDataInfo data;
        data = new EmailDataInfo();

        data.iIndex = ++m_iMaxIndex;

        data.iBeReaded = 0;
        data.iBeReviced = 0;
        data.iTime = 0;
        data.iType = (int)E_EmailType.eNomal;

        Debug.Log("rec  = " + bData.Length);
        //指针
        int id = 0;

        // Offsets: bytes 0-3 skipped, sender ID at 4, name at 8, time text at 40, title at 72,
        // content from 104.
        id += 4;		//iUserID
        byte[] idTmp = new byte[4];
        System.Array.Copy(bData, id, idTmp, 0, idTmp.Length);
        data.iUserID = Converter.Bytes2Int(idTmp);

        id += idTmp.Length;
        data.szName = new byte[32];
        System.Array.Copy(bData, id, data.szName, 0, data.szName.Length);

        //时间
        id += data.szName.Length;
        byte[] timeTmp = new byte[32];
        System.Array.Copy(bData, id, timeTmp, 0, timeTmp.Length);
        System.DateTime dtUserEmail;
        // The time arrives as text padded with NULs; if it does not parse, iTime stays 0.
        if (System.DateTime.TryParse(System.Text.Encoding.UTF8.GetString(timeTmp).Trim('\0'), out dtUserEmail))
        {
            data.iTime = dtUserEmail.Ticks;
        }

        //邮件标题
        id += timeTmp.Length;
        data.szTitle = new byte[32];
        System.Array.Copy(bData, id, data.szTitle, 0, data.szTitle.Length);

        id += data.szTitle.Length;
        // Body length is whatever follows the header, capped at 256 bytes; e.g. a 150-byte packet
        // yields 46 content bytes.
        int iCLeftLen = bData.Length - id;
        data.szContent = new byte[256];
        //邮件内容
        System.Array.Copy(bData, id, data.szContent, 0, System.Math.Min(iCLeftLen, data.szContent.Length));

        EmailData newEmail = new EmailData();       
        newEmail.SetInfo(data);
        m_AllEmailData.Add(data.iIndex, newEmail);

        UpdateEmailFile();

        // The panel is told only after the mail is stored and saved, since AddNewEmail builds its
        // row for iMaxIndex.
        if (EmailPanel.m_emailPanel != null)
        {
            EmailPanel.m_emailPanel.AddNewEmail();
        }
    }

    //发送邮件失败
    void RecUserEmailFail(byte[] bData)
    {
        // Tells the user the recipient player does not exist.
        MessageBox.Show(MessageBox.MB.OK, "玩家不存在！");
    }

    //发送邮件成功
    void RecUserEmailSuc(byte[] bData)
    {
        // Tells the user the mail was sent.
        MessageBox.Show(MessageBox.MB.OK, "发送成功！");
    }

    //收到GM邮件
    void RecGMEmail(byte[] bData)
    {
        //时间32 + 标题32
        if (bData == null || bData.Length < 32 + 32)
        {
            // GM packets need at least 64 bytes: 32 of time text and 32 of title.
            return;
        }

        EmailDataInfo data;
        data = new EmailDataInfo();

        data.iIndex = ++m_iMaxIndex;

        data.iBeReaded = 0;
        data.iBeReviced = 0;
        data.iTime = 0;
        data.iType = (int)E_EmailType.eGM;

        Debug.Log("rec GM =" + bData.Length);

        //指针
        int id = 0;

        // Offsets: time text at 0, title at 32, content from 64, up to 256 bytes.
        byte[] timeTmp = new byte[32];
        System.Array.Copy(bData, id, timeTmp, 0, timeTmp.Length);
        System.DateTime dtGMEmail;
        if (System.DateTime.TryParse(System.Text.Encoding.UTF8.GetString(timeTmp).Trim('\0'), out dtGMEmail))
        {
            data.iTime = dtGMEmail.Ticks;
        }
        id += timeTmp.Length;

        // GM mail has no sender ID and a fixed sender name of "GM".
        data.iUserID = (int)0;
        data.szName = new byte[32];

        byte[] strGM = System.Text.Encoding.UTF8.GetBytes("GM");
        System.Array.Copy(strGM, data.szName, strGM.Length);

        data.szTitle = new byte[32];
        System.Array.Copy(bData, id, data.szTitle, 0, data.szTitle.Length);

        id += data.szTitle.Length;
        int iCLeftLen = bData.Length - id;
        data.szContent = new byte[256];
        //邮件内容
        System.Array.Copy(bData, id, data.szContent, 0, System.Math.Min(iCLeftLen, data.szContent.Length));

        EmailData newEmail = new EmailData();
        
        newEmail.SetInfo(data);
        m_AllEmailData.Add(data.iIndex, newEmail);

        UpdateEmailFile();

        if (EmailPanel.m_emailPanel != null)
        {
            EmailPanel.m_emailPanel.AddNewEmail();
        }
    }

    //发送邮件
    //收件人id，标题，正文
    public static void SendUserEmail(int iToID, string strToName, string strTitle, string strContent)
    {
        // Buffer is 104 header bytes plus max(2 × characters, UTF-8 byte count) of body, so the
        // encoded content always fits; e.g. "hi" gives 104 + 4 bytes.
        byte[] byData = new byte[EMAIL_HEADER_LEN + System.Math.Max(strContent.Length * 2, System.Text.Encoding.UTF8.GetByteCount(strContent))];
        int i = 0;

        byte[] tmpTo = Converter.Int2Bytes(iToID);//收件人ID
        System.Array.Copy(tmpTo, 0, byData, i, tmpTo.Length);
        i += tmpTo.Length;

        // Recipient name at offset 4, cut to 32 bytes.
        byte[] tmpToName = System.Text.Encoding.UTF8.GetBytes(strToName);
        System.Array.Copy(tmpToName, 0, byData, i, System.Math.Min(tmpToName.Length, 32));
        i += 32;

        // Sender game ID at offset 36.
        byte[] tmpFrom = Converter.Int2Bytes((int)PlayerInfo.m_dwGameID);//发件人
        System.Array.Copy(tmpFrom, 0, byData, i, tmpFrom.Length);
        i += tmpFrom.Length;

        CMD_G_MasterData info = TownMain.GetMasterInfo();
        // Leaves 32 zero bytes at offset 40, placing the title at 72 and the body at 104.
        i += 32;

        byte[] tmpTitle = System.Text.Encoding.UTF8.GetBytes(strTitle);//邮件标题
        System.Array.Copy(tmpTitle, 0, byData, i, System.Math.Min(tmpTitle.Length, 32));
        i += 32;

        byte[] tmpContent = System.Text.Encoding.UTF8.GetBytes(strContent);//邮件内容
        System.Array.Copy(tmpContent, 0, byData, i, tmpContent.Length);

        // Sent under the same sub-message ID that incoming user mail uses.
        HandleGameNetMessage.SendNetData(byData, CMD_GAME.MAIN_G_EMAIL_EVENT_CITY, CMD_GAME.SUB_G_USER_EMAIL);

        Debug.Log("Send email !");
    }
}
