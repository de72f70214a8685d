/*
 * Runs the character-creation screen: the player picks one of three profession buttons, takes or
 * types a name, and sends both to the validate server. Awake can swap the first two buttons'
 * positions. Start wires the buttons, sets each icon to its unselected sprite, and calls
 * InitWindow for a random name and profession. SelectOneProfession keeps the current choice in
 * m_eLordProfession and restyles the old and new buttons using the profession maps keyed 1 to 4.
 * Creating sends at once when connected; otherwise it sets m_bClickCreate and reconnects, except
 * in the NSNull state.
 */
using System;
using UnityEngine;

/// <summary>
/// 创建角色窗口
/// </summary>
public class CreateLordsPanel : MasterWnd
{
    private const string WIN_PATH = "Login/CreateLordsPanel";


    public UILabel	 m_labelLordsIntro;
	public UIInput m_inputLordsName;
    public UISprite m_spLordsName;
	public GameObject m_btRandName;
    public GameObject m_btCreateLords;
    public GameObject m_btBack;
    /// <summary>
    /// Indexed by profession minus one, so buttons 0 to 2 stand for professions 1 to 3.
    /// </summary>
    public GameObject[]  m_btLords = new GameObject[3];

    private UISprite[] m_spLordsIcon = new UISprite[3];

    /// <summary>
    /// Upper bound for CalcStringCount; SubName halves it to 5 characters for generated names.
    /// </summary>
    const int MAX_NAME_SIZE = 10;   // 角色名汉字限制数量

    private int m_eLordProfession;
    private GameObject m_objSelectProfession;

    //选中的职业
    private GameObject m_selectedLord;

    private GameObject[] m_obLight = new GameObject[3];

    /// <summary>
    /// Keyed by profession number. Entry 4 has a name and an intro but no icon, and no button maps
    /// to it.
    /// </summary>
    public static XMap<int, string> m_strLordName = new XMap<int, string>()
    {
        {1,"txt_zhanshi"},
        {2,"txt_fashi"},
        {3,"txt_lieshou"},
        {4,"txt_sheshou"},
    };

    public static XMap<int, string> m_strLordIcon = new XMap<int, string>()
    {
        {1,"win_zhanshi"},
        {2,"win_fashi"},
        {3,"win_qiangnu"},
        {4,string.Empty },
    };

    public static XMap<int, string> m_strLordIntroduction = new XMap<int, string>()
    {
        {1,"部落最勇猛的战士，对单体目标拥有无与伦比的杀伤力，并拥有强大的控场能力，自身生存能力出众."},
        {2,"精通元素与光明系的法师，在拥有毁灭性的群体杀伤力的同时，也拥有强大的辅助能力."},
        {3,"诞生于部落森林的勇士，拥有最强的单体杀伤力，同时能够无视目标护甲，给目标造成巨大的伤害."},
        {4,"妖娆鬼魅的女刺客,擅长克敌与无形之中,冷血与无情的代表,出手迅如闪电,往往在不经意间给人以致命的一击,战场上永不可忽视的角色,高暴击,高输出职业."},
    };


    /// <summary>
    /// Hold the name and profession of the last create request; SendLordInfo sets them.
    /// </summary>
    public static string RoleName = "主角";
    public static int RoleOccupation = 1;
    private string m_errorString;

    public static bool m_bClickCreate = false;
    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btRandName, this.gameObject, "ClickRandName", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(m_btCreateLords, this.gameObject, "ClickCreateLords", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(m_btBack, this.gameObject, "ClickBack", UIButtonMessage.Trigger.OnClick);
        for (int i = 0; i < m_btLords.Length; i++)
        {
            GlobalMethod.RegistObjectMessage(m_btLords[i], this.gameObject, "ClickLords", UIButtonMessage.Trigger.OnClick);
            m_spLordsIcon[i] = m_btLords[i].transform.FindChild("Background").GetComponent< UISprite>();
            // Appends 2 to the icon name: profession 1 gives "win_zhanshi2", the unselected look.
            // SelectOneProfession uses the suffix 1 for the selected one.
            m_spLordsIcon[i].spriteName = m_strLordIcon[i + 1] + 2;
            m_obLight[i] = m_btLords[i].transform.FindChild("Light/spLight").gameObject;
            m_obLight[i].SetActive(false);
        }

        InitWindow();

        m_bClickCreate = false;

        NetState ns = ValidateServer.GetNetState();
        if (ns != NetState.NSConnected && ns != NetState.NSNull)
        {
            ValidateServer.Connect(ValidateServer.m_strIP, ValidateServer.m_iPort, ValidateServer.m_iSid);
        }
    }

    void Awake()
    {
        // Awake runs before Start, so when the default profession is Barbarians the first two
        // buttons trade places before any icon is set up.
        switch (VersionDefine.m_defaultPro)
        {
            case (LordsProfession.Barbarians):
                Vector3 vec = m_btLords[1].transform.localPosition;
                m_btLords[1].transform.localPosition = m_btLords[0].transform.localPosition;
                m_btLords[0].transform.localPosition = vec;
                break;
            case (LordsProfession.FirePriest):
            default:
                break;

            
        }
    }

    void InitWindow()
    {
        // 随机一个名字
        m_inputLordsName.text = SubName( ToolString.RandChineseName() );
        // Random.Range with int arguments excludes the upper bound, so only profession 1 or 2 is
        // picked here.
        LordsProfession eProfession = (LordsProfession)(UnityEngine.Random.Range(1, 3));
        SelectOneProfession((int)eProfession);
        // Set after the call, so that first SelectOneProfession sees no earlier selection and
        // skips restoring an old button.
        m_selectedLord = m_btLords[(int)eProfession - 1];
    }

	void ClickBack()
	{
        ServerListPanel.m_bBack = true;
		ServerListPanel.Create();
	}
	
	//玩家创建角色点击
    void ClickCreateLords()
    {
        // 检查角色名的有效性
        if (CheckLordsName(m_inputLordsName.text))
        {
			// 如果角色名有效,使用角色名ID及性别进行注册 
			//创建角色
            NetState ns = ValidateServer.GetNetState();
            // When connected, the request is sent at once. NSNull only sets m_bClickCreate. Any
            // other state sets the flag and reconnects with the stored IP, port and sid.
            if (ns == NetState.NSConnected)
            {
                SendLordInfo();
            }
            else if (ns == NetState.NSNull)
            {
                m_bClickCreate = true;
            }
            else
            {
                //中途断线,创建角色请求服务器的后续验证请求,开启点击标记
                m_bClickCreate = true;
                ValidateServer.Connect(ValidateServer.m_strIP, ValidateServer.m_iPort, ValidateServer.m_iSid);
            }
        }
    }

    public void SendLordInfo()
    {
        ValidateServer.SendCreateLordInfo(PlayerInfo.m_validate.iUserID, m_inputLordsName.text, m_eLordProfession);
        RoleName = m_inputLordsName.text;
        RoleOccupation = m_eLordProfession;
    }

    // 随机一个名字
    void ClickRandName()
    {
        string name = ToolString.RandChineseName();
        m_inputLordsName.text = SubName(name);
    }

    // 子串
    string SubName(string strName)
    {
        // Example: a seven-character random name is cut to its first 5 characters, since 10 / 2 =
        // 5.
        int nNameCountLimit = MAX_NAME_SIZE / 2;
        if (strName.Length > nNameCountLimit)   // 如果长度大于最大限制, 变成最大限制
        {
            strName = strName.Substring(0, nNameCountLimit);
        }
        return strName;
    }

    // 检查大人的名字是否有效
    bool CheckLordsName(string strLordsName)
    {
        // 合法性检查 单字,复字,后跟字
        if (!ToolString.IsOnlyChineseLettersAndNums(strLordsName))
        {
            Toast.Show("角色名创建不合法，请换个名字");
            return false;
        }
        // 屏蔽字检查
        if (!ToolString.CheckName(ToolString.strSensitiveCharacter, ref strLordsName))
        {
            Toast.Show("角色名包含敏感字符，请换个名字");
            return false;
        }
        // 检查名字是否有效字符串 
        if (!ToolString.IsVisibleText(strLordsName))
        {
            Toast.Show("角色名包含不可见字符，请换个名字");
            return false;
        }
        // 最小角色名限制
        if (strLordsName.CalcStringCount() < 1)
        {
            Toast.Show("角色名长度不能小于2个汉字或4个字母");
            return false;
        }
        // 最大角色名限制
        if (strLordsName.CalcStringCount() > MAX_NAME_SIZE)
        {
            Toast.Show("角色名长度不能大于5个汉字或10个字母");
            return false;
        }
        return true;
    }

    public static void Create()
    {
        Create(WIN_PATH, null);
    }

	void ClickLords(GameObject param)
	{
	    // Buttons map to professions 1 to 3 by array position, and any other sender gets a toast.
	    // In every case param is stored as m_selectedLord.
	    if (param == m_btLords[0])
	    {
            SelectOneProfession(1);
	    }
        else if (param == m_btLords[1])
        {
            SelectOneProfession(2);
        }
        else if (param == m_btLords[2])
        {
            SelectOneProfession(3);
        }
        else
        {
            Toast.Show("敬请期待~~~");
        }
	    m_selectedLord = param;
	}

    void SelectOneProfession(int eProfession)
    {
        // Reselecting the current profession does nothing.
        if (eProfession == m_eLordProfession) return;
        // The old button gets its suffix-2 sprite back and is unlit only when a previous
        // profession exists; 0 means none was chosen yet.
        if (m_selectedLord != null && m_eLordProfession != 0)
        {
            int headInt = m_eLordProfession - 1;
            m_spLordsIcon[headInt].spriteName = m_strLordIcon[m_eLordProfession] +2;
            m_obLight[headInt].SetActive(false);
        }
     
        m_eLordProfession = eProfession;
        int headInt2 = eProfession - 1;
        m_spLordsIcon[headInt2].spriteName = m_strLordIcon[eProfession] + 1;
        m_obLight[headInt2].SetActive(true);

        // The intro text and the name sprite come from the maps, keyed by the new profession.
        m_labelLordsIntro.text = m_strLordIntroduction[m_eLordProfession];
        m_spLordsName.spriteName = m_strLordName[m_eLordProfession];
    }
}
