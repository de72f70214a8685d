/*
 * Clan creation dialog. Start wires the buttons, shows the creation cost from the FIGHTTEAM_GOLD
 * value range and fills default texts. OnButtonCreate requires a non-empty name no longer than
 * MaxClanNameLen, counted by ToolString.CalcStringCount, and then sends SendCreateClan. This
 * dialog does not close itself after sending.
 */
using UnityEngine;

public class ClanDlgCreate : BaseDlg
{
    #region children
    private const int MaxClanNameLen = 18;
    public UIButton btnClose;
    public UIImageButton btnCreate;
    public UIInput inputName;
    public UIInput inputAnnounce;
    public UILabel lbCost;

    #endregion

    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnClose.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(this.btnCreate.gameObject, gameObject, "OnButtonCreate", UIButtonMessage.Trigger.OnClick);
        
        inputAnnounce.text = inputAnnounce.label.text;

        G_ValueRange data;
        data = new G_ValueRange();
        ScriptInfo.GetValueRange(ScriptInfo.VALUE_TYPE_FIGHTTEAM_GOLD, ref data);


        // The cost is the negated fMaxVal formatted without decimals, so -500 shows as 500.
        this.lbCost.text = string.Format("创建需要花费        {0}", (-data.fMaxVal).ToString("0"));
       
        inputName.text = "战队名称";
        inputAnnounce.text = "欢迎来到部落！";
    }
    void Update()
    {
      
    }
    
    private void OnButtonCreate()
    {
        if (!string.IsNullOrEmpty(inputName.text))
        {
            var createPacket = new CMD_G_FightTeam_Create 
            {
                dwUserID = PlayerInfo.m_dwGameID,
                cFightTeamName = string.Empty,
                cDescription = string.Empty,
            };
            // The length is measured with CalcStringCount, not string.Length.
            if (ToolString.CalcStringCount(inputName.text) <= MaxClanNameLen)
            {
                createPacket.cFightTeamName = inputName.text;
                createPacket.cDescription = inputAnnounce.text;
                MasterMessage.Send("SendCreateClan", createPacket);
            }
            else
            {
                Toast.Show(string.Format("战队名称不可以超过{0}个字符",MaxClanNameLen));
            }
            
        }
        else
        {
            Toast.Show("请输入战队名称！");
        }
    }
}
