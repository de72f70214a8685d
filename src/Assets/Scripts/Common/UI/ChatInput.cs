/*
 * Handles the chat input box. Typed text is cleaned, shortened and masked, then sent on the
 * channel held in MasterChat.shortCutType, and a formatted copy is kept locally. Each local
 * message, sent or system, goes through ChatWholeInfo. It formats the text with NGUI color markup
 * and clickable name keywords, then appends it to the static wholeChat history.
 * AddChatTxtToChannel then shows that newest entry on the main chat panel if the panel's channel
 * matches, and SetChatTxtToTextList rebuilds a list from the whole history. The Get*Txt formatters
 * share two static StringBuilders. Destroy clears the static history and related chat state.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using System;
public class ChatInput : MonoBehaviour
{
    // 最大超过255字节不做发送
    const int chatNumMax = 255;
    /// <summary>
    /// NGUI color tags in "[RRGGBB]" form; each formatter closes a colored span with "[-]".
    /// GetChatSystemTxt writes COLOR_SYSTEM's value as a literal, so editing this constant does not
    /// change system lines.
    /// </summary>
    public const string COLOR_SYSTEM = "[692A00]";
    public const string COLOR_GM_SYSTEM = "[FF0000]";
    public const string COLOR_PRIVATE = "[B404AE]";
    public const string COLOR_WORLD = "[FFFFFF]";
    public const string COLOR_NAME = "[FFF600]";
    public const string COLOR_TEAM = "[187B00]";
    public const string COLOR_GM_NAME = "[2471C8]";
    public const string COLOR_GM_TXT = "[2471C8]";
    /// <summary>
    /// 作为小镇聊天内容时的系统名和字色
    /// 橘色[FF9601]橘色
    /// </summary>
    public const string COLOR_SYSTEM_TOWN = "[FF9601]";
    public const string COLOR_PRIVATE_TOWN = "[F52AD1]";
    public const string COLOR_TEAM_TOWN = "[38FF7A]";
    public const string COLOR_GM_NAME_TOWN = "[59A3FF]";
    public const string COLOR_GM_TXT_TOWN = "[59A3FF]";
    private static string privateName;
    /// <summary>
    /// 所有聊天的记录
    /// </summary>
    public static List<object> wholeChat = new List<object>();
    public UITextListEx textList;

    public bool fillWithDummyData;
    //用于缓存玩家输入聊天记录的聊天框
    private UIInput mInput;
    public bool supportKeyword = true;
    //用来组织文字用的临时字符串
    private static StringBuilder m_Name = new StringBuilder("a");
    private static StringBuilder m_ChatTxt = new StringBuilder("a");
    void Start()
    {
        // SubmitMessage reads mInput, so Start must have run on a GameObject that also has a
        // UIInput.
        mInput = GetComponent<UIInput>();
    }
    void Update()
    {
    }
    void OnSubmit()
    {
    }
    public void SubmitMessage()
    {
        // For empty text, or text that is only newlines, nothing is sent and the input box is not
        // cleared.
        string message = NGUITools.StripSymbols(mInput.text);
        // replace all enter chars to avoid msg err.
        message = message.Replace("\n", string.Empty);
        if (!string.IsNullOrEmpty(message))
        {
            // 根据用户的发言限制类型com_mask, 决定是否可以发言
            // 即, 非法用户在小镇场景中不能发言
            if (TownMain.GetMasterInfo().bTalk > 0)
            {
                message = "您已经被禁言！";
                ChatWholeInfo(ChatChannelType.SYSTEM, message, null, 0, null, 0, false);
                // This relies on ChatWholeInfo having just appended the entry; the last element of
                // wholeChat is that new entry.
                AddChatTxtToChannel((WholeChat)(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]));
                TownChat.UpdateTownChat(ChatInput.GetChatSystemTxt(message));//小镇
            }
            else
            {
                //屏蔽字处理
                message = bSubstring(message, chatNumMax);
                Debug.Log("限制字符串，len = " + message.Length + "byte.len = " + Encoding.UTF8.GetBytes(message).Length);
                message = ReplaceIllegalString(message);
                if (!supportKeyword)
                {
                    // Only the "<keyword>" tag is removed; the "<用户,id>" and "<->" parts of a
                    // keyword, if present, remain.
                    message = message.Replace("<keyword>", string.Empty);
                }
                SendChatMessage(message);
                
            }

            // The box is cleared and deselected both after a send and after the muted notice.
            mInput.text = string.Empty;
            mInput.selected = false;
        }
    }
    private void SendChatMessage(string chatTxt)
    {
        // Each branch sends to the server, then records the formatted text locally and shows it on
        // the panel. The town chat gets text built with isNeedKey false, so it has no clickable
        // name. Any other shortcut type sends nothing.
        switch (MasterChat.shortCutType)
        {
            case ChatShortCutType.PRIVATE:
                ChatMessage.ChatSendMessage(CMD_GAME.SUB_G_PRIVATE_CHAT, chatTxt);
                ChatWholeInfo(ChatChannelType.PRIVATE, chatTxt, null, 0, MasterChat.privateName, 0, false);
                AddChatTxtToChannel((WholeChat)(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]));
                TownChat.UpdateTownChat(ChatInput.GetChatPrivateTxt(chatTxt, MasterChat.privateName, 0, false, false, COLOR_NAME));//小镇
                break;
            case ChatShortCutType.WORLD:
                {
                    ChatMessage.ChatSendMessage(CMD_GAME.SUB_G_WORLD_CHAT, chatTxt);
                    CMD_G_MasterData info = TownMain.GetMasterInfo();
                    ChatWholeInfo(ChatChannelType.WORLD, chatTxt, info.cNickName, info.dwUserID, null, 0, false);
                    AddChatTxtToChannel((WholeChat)(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]));
                    TownChat.UpdateTownChat(ChatInput.GetChatWorldTxt(chatTxt, info.cNickName, info.dwUserID, false, COLOR_NAME));//小镇
                    break;
                }
            case ChatShortCutType.TEAM:
                {
                    ChatMessage.ChatSendMessage(CMD_GAME.SUB_G_FIGHTTEAM_CHAT, chatTxt);
                    CMD_G_MasterData info = TownMain.GetMasterInfo();
                    ChatWholeInfo(ChatChannelType.TEAM, chatTxt, info.cNickName, info.dwUserID, null, 0, false);
                    AddChatTxtToChannel((WholeChat)(ChatInput.wholeChat[ChatInput.wholeChat.Count - 1]));
                    TownChat.UpdateTownChat(ChatInput.GetChatTeamTxt(chatTxt, info.cNickName, info.dwUserID, false, false));//小镇
                    break;
                }
        }
    }
    /// <summary>
    /// 添加新聊天内容到对应主界面聊天频道上
    /// </summary>
    /// <param name="whole"></param>
    public static void AddChatTxtToChannel(WholeChat whole)
    {
        // Nothing is added unless MasterChat.IsExit is true. Otherwise the entry stays only in
        // wholeChat.
        if (!MasterChat.IsExit)
        {
            return;
        }
        // An entry is shown when the panel's current channel equals the entry's type or is TOTAL.
        // Other types, such as TOTAL entries, are not shown here.
        switch (whole.type)
        {
            case ChatChannelType.PRIVATE:
                if (MasterChat.channelType == ChatChannelType.PRIVATE || MasterChat.channelType == ChatChannelType.TOTAL)
                {
                    MasterChat.textList.Add(whole.chatTxt);
                }
                break;
            case ChatChannelType.WORLD:
                if (MasterChat.channelType == ChatChannelType.WORLD || MasterChat.channelType == ChatChannelType.TOTAL)
                {
                    MasterChat.textList.Add(whole.chatTxt);
                }
                break;
            case ChatChannelType.SYSTEM:
                if (MasterChat.channelType == ChatChannelType.SYSTEM || MasterChat.channelType == ChatChannelType.TOTAL)
                {
                    MasterChat.textList.Add(whole.chatTxt);
                }
                break;
            case ChatChannelType.TEAM:
                {
                    if (MasterChat.channelType == ChatChannelType.TEAM || MasterChat.channelType == ChatChannelType.TOTAL)
                    {
                        MasterChat.textList.Add(whole.chatTxt);
                    }
                    break;
                }
        }
    }
    /// <summary>
    /// 设置频道对应内容显示
    /// </summary>
    /// <param name="textList"></param>
    /// <param name="type"></param>
    public static void SetChatTxtToTextList(UITextListEx textList, ChatChannelType type)
    {
        Debug.Log("切换频道： " + type);
        // The list is rebuilt from the full history. Each Add gets false, and UpdateVisibleText
        // runs once at the end.
        textList.Clear();
        foreach (WholeChat whole in wholeChat)
        {
            if (type == ChatChannelType.TOTAL)
            {
                textList.Add(whole.chatTxt, false);
            }
            else if (whole.type == type)
            {
                textList.Add(whole.chatTxt, false);
            }
        }
        textList.UpdateVisibleText();
    }
    /// <summary>
    /// 得到私聊时聊天内容
    /// </summary>
    /// <param name="txt"></param>
    /// <param name="aimName"></param>
    /// <param name="flag"></param>
    /// <returns></returns>
    public static string GetChatPrivateTxt(string txt, string aimName, uint ID, bool flag, bool isNeedKey, string color = ChatInput.COLOR_NAME)
    {
        //FFF600
        m_Name.Remove(0, m_Name.Length);
        m_ChatTxt.Remove(0, m_ChatTxt.Length);
        // With isNeedKey the name becomes clickable markup. For "Tom" with ID 42 the name part is
        // color + "<keyword><用户,42>Tom<->" + "[-]".
        if (isNeedKey)
        {
            m_Name.Append(color + GetKeywordString(aimName, ID) + "[-]");
        }
        else
        {
            m_Name.Append(color + aimName + "[-]");
        }
        // flag true builds an incoming line (name says to you). flag false builds an outgoing line
        // (you say to name).
        if (flag)
        {
            m_ChatTxt.Append(COLOR_PRIVATE + "[私聊]" + m_Name.ToString() + "对您说：" + txt + "[-]");
        }
        else
        {
            m_ChatTxt.Append(COLOR_PRIVATE + "[私聊]您对" + m_Name.ToString() + "说：" + txt + "[-]");
        }
        return m_ChatTxt.ToString();
    }
    /// <summary>
    /// 得到世界聊天内容
    /// </summary>
    /// <param name="txt"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static string GetChatWorldTxt(string txt, string name, uint ID, bool isNeedKey, string color = ChatInput.COLOR_NAME)
    {
        m_Name.Remove(0, m_Name.Length);
        m_ChatTxt.Remove(0, m_ChatTxt.Length);
        if (isNeedKey)
        {
            m_Name.Append(color + GetKeywordString(name, ID) + "[-]");
        }
        else
        {
            m_Name.Append(color + name + "[-]");
        }

        m_ChatTxt.Append(COLOR_WORLD + "[世界]" + m_Name.ToString() + "：" + txt + "[-]");
        return m_ChatTxt.ToString();
    }
    /// <summary>
    /// 得到战队聊天内容
    /// </summary>
    /// <param name="txt"></param>
    /// <param name="name"></param>
    /// <param name="ID"></param>
    /// <param name="isNeedKey"></param>
    /// <param name="isSystem"></param>
    /// <returns></returns>
    public static string GetChatTeamTxt(string txt, string name, uint ID, bool isNeedKey, bool isSystem = false)
    {
        m_Name.Remove(0, m_Name.Length);
        m_ChatTxt.Remove(0, m_ChatTxt.Length);
        if (isNeedKey)
        {
            // Unlike the private and world formatters, the team name always uses COLOR_NAME, so GM
            // entries get no special name color here.
            m_Name.Append(COLOR_NAME + GetKeywordString(name, ID) + "[-]");
        }
        else
        {
            m_Name.Append(COLOR_NAME + name + "[-]");
        }
        // When isSystem is true, no colon is placed between name and text, so txt is joined
        // straight to the name.
        if (!isSystem)
        {
            m_ChatTxt.Append(COLOR_TEAM + "[战队]" + m_Name.ToString() + "：" + txt + "[-]");
        }
        else
        {
            m_ChatTxt.Append(COLOR_TEAM + "[战队]" + m_Name.ToString() + txt + "[-]");
        }
        return m_ChatTxt.ToString();
    }
    /// <summary>
    /// 得到系统聊天内容
    /// </summary>
    /// <param name="txt"></param>
    /// <returns></returns>
    public static string GetChatSystemTxt(string txt)
    {
        m_ChatTxt.Remove(0, m_ChatTxt.Length);
        m_ChatTxt.Append("[692A00]" + "[系统]" + txt + "[-]");
        return m_ChatTxt.ToString();
    }

    public static void ChatWholeInfo(ChatChannelType type, string txt, string userName, uint userID, string aimName, uint aimID, bool privateFlag, bool isGM = false)
    {
        // The oldest entry is dropped before adding once 255 are stored, so the list never grows
        // beyond chatNumMax.
        if (chatNumMax <= ChatInput.wholeChat.Count)
        {
            ChatInput.wholeChat.RemoveAt(0);
        }

        WholeChat whole = new WholeChat();
        whole.chatTxt = txt;
        whole.userName = userName;
        whole.userID = userID;
        whole.type = type;
        whole.aimName = aimName;
        whole.aimID = aimID;
        // The raw text is replaced by the formatted line. A type with no case here, such as TOTAL,
        // keeps txt unchanged.
        switch (type)
        {
            case ChatChannelType.PRIVATE:
                // Private names are always made clickable. isGM only switches the name color
                // between COLOR_GM_TXT and COLOR_NAME.
                whole.chatTxt = ChatInput.GetChatPrivateTxt(txt, aimName, aimID, privateFlag, true, isGM ? ChatInput.COLOR_GM_TXT : ChatInput.COLOR_NAME);
                break;
            case ChatChannelType.WORLD:
                // 只要不是自己的,一律需要加key.
                whole.chatTxt = ChatInput.GetChatWorldTxt(txt, userName, userID, userID == PlayerInfo.m_dwGameID ? false : true, isGM ? ChatInput.COLOR_GM_TXT : ChatInput.COLOR_NAME);
                break;
            case ChatChannelType.SYSTEM:
                whole.chatTxt = ChatInput.GetChatSystemTxt(txt);
                break;
            case ChatChannelType.TEAM:
                // privateFlag is passed on as isSystem for team lines.
                whole.chatTxt = ChatInput.GetChatTeamTxt(txt, userName, userID, userID == PlayerInfo.m_dwGameID ? false : true, privateFlag);
                break;
        }
        ChatInput.wholeChat.Add(whole);
    }
    public static string BytesToString(byte[] data)
    {
        if (data == null)
        {
            return string.Empty;
        }
        // UTF-8 text is cut at the first NUL. Bytes for "ab\0cd" give "ab".
        string[] s = System.Text.Encoding.UTF8.GetString(data).Split('\0');
        if (s == null)
        {
            return string.Empty;
        }
        return s[0].TrimEnd('\0');
    }
    private static string LimitChatTxtLength(string txt)
    {
        // Text longer than 230 characters becomes its first 230 characters plus a trailing '\0',
        // 231 characters in all.
        if (txt.Length > 230)
        {
            return txt.Remove(230) + '\0';
        }
        return txt;
    }
    private static string ReplaceIllegalString(string txt)
    {
        string str = ToolString.strSensitiveCharacter;
        char[] splitChar = { '\n', '\t' }; //分割符  
        // The sensitive-word list is one string split on newlines and tabs, with empty entries
        // dropped.
        string[] ss = str.Split(splitChar, StringSplitOptions.RemoveEmptyEntries);
        string temp = txt;
        foreach (string sr in ss)
        {
            // The last character of each entry is dropped before matching. Each match is replaced,
            // case-sensitively, by as many '*' as the word has characters. Words are applied in
            // list order, so an earlier word's stars can hide a later match.
            string name = sr.Remove(sr.Length - 1);
            temp = temp.Replace(name, ChatInput.SetStringValue('*', name.Length));
        }
        return temp;
    }
    /// <summary>
    /// 将一个词语重复设置若干次，并拼起来
    /// </summary>
    /// <param name="c"></param>
    /// <param name="len"></param>
    /// <returns></returns>
    public static string SetStringValue(char c, int len)
    {
        string str = string.Empty;

        // A len of zero or less gives an empty string.
        for (int i = 0; i < len; i++)
        {
            str += c;
        }

        return str;
    }
    /// <summary>
    /// 获取id预留好的6位
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    private static string GetKeyID(uint ID)
    {
        string IDstr = ID.ToString();

        // The ID is left-padded with zeros to six digits: 42 gives "000042". An ID with more than
        // six digits gets no padding.
        IDstr = ChatInput.SetStringValue('0', 6 - IDstr.Length) + IDstr;

        return IDstr;
    }
    /// <summary>
    /// 将用户后文本变成可点击的文本
    /// </summary>
    /// <param name="text"></param>
    /// <param name="ID"></param>
    /// <returns></returns>
    private static string GetKeywordString(string text, uint ID)
    {
        text = "<keyword>" + "<用户" + "," + ID + ">" + text + "<->";
        return text;
    }
    /// <summary>
    /// 截取固定长度字符
    /// </summary>
    /// <param name="s"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    private static string bSubstring(string s, int length)
    {
        // Weight is counted over UTF-16 little-endian code units. A unit whose high (odd) byte is
        // zero counts 1, any other counts 3. Counting stops once the running weight reaches
        // length.
        byte[] bytes = Encoding.Unicode.GetBytes(s);
        int n = 0; //  表示当前的字节数  
        int i = 0; // 要截取的字节数  
        for (i = 0; i < bytes.GetLength(0) && n < length; i++)
        {
            //  偶数位置，如0、2、4等，为UCS2编码中两个字节的第一个字节  
            if (i % 2 == 0)
            {
                n++;      //  在UCS2第一个字节时n加1  
            }
            else
            {
                //  当UCS2编码的第二个字节大于0时，该UCS2字符为汉字，一个汉字算三个字节  
                if (bytes[i] > 0)
                {
                    n += 2;
                }
            }
        }
        //  如果i为奇数时，处理成偶数  
        if (i % 2 == 1)
        {
            //  该UCS2字符是汉字时，去掉这个截一半的汉字  
            if (bytes[i] > 0)
                i = i - 1;
            //  该UCS2字符是字母或数字，则保留该字符  
            else
                i = i + 1;
        }
        return Encoding.Unicode.GetString(bytes, 0, i);
    }
    /// <summary>
    /// 获得到文字占用字节数
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static int GetBytesOfString(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return 0;
        }
        // Each UTF-16 unit counts 1, plus 1 more when its high byte is nonzero. "a中" gives 3. This
        // uses weight 2 per heavy unit where bSubstring uses 3.
        byte[] bytes = Encoding.Unicode.GetBytes(str);
        int n = 0; //  表示当前的字节数  
        for (int i = 0; i < bytes.GetLength(0); i++)
        {
            //  偶数位置，如0、2、4等，为UCS2编码中两个字节的第一个字节  
            if (i % 2 == 0)
            {
                n++;      //  在UCS2第一个字节时n加1  
            }
            else
            {
                //  当UCS2编码的第二个字节大于0时，该UCS2字符为汉字，一个汉字算两个字节  
                if (bytes[i] > 0)
                {
                    n++;
                }
            }
        }
        return n;
    }

    public static void Destroy()
    {
        // Clears the static chat state: the "ChatEvent" object, the history, ChatMessage and the
        // remind-type map. Without this the history would carry over to later ChatInput instances.
        GameExit.DelObject("ChatEvent");
        ChatInput.wholeChat.Clear();

        ChatMessage.Destroy();

        ChatRemind.mRemindTypeMap.Clear();
    }
}
