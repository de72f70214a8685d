/*
 * Edits the clan announcement. Start fills the input from the clan's base description and wires
 * the close and modify buttons. OnButtonModify sends the text through MasterMessage and closes if
 * it is at most 64 characters, and otherwise shows a toast. Show adds the prefab under a parent.
 */
using UnityEngine;

public class ClanDlgAnnounce : BaseDlg
{
    public UIInput inputAnn;
    public UIImageButton btnModify;
    public UIButton btnClose;

    void Start()
    {
        GlobalMethod.RegistObjectMessage(btnClose.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick);
        GlobalMethod.RegistObjectMessage(this.btnModify.gameObject, gameObject, "OnButtonModify", UIButtonMessage.Trigger.OnClick);
        
        CMD_G_FightTeamBase ftBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>((int)ClanData.BASE);
        inputAnn.text = ftBase.cDescription;
    }
    void Update()
    {
      
    }
    
    private void OnButtonModify()
    {
        var announcePacket = new CMD_G_FightTeam_Announce
        {
            dwUserID = PlayerInfo.m_dwGameID,
            dwFTID = ClanData.MyData.ClanID,
            cAnnounce = string.Empty,
        };
        // Length counts UTF-16 code units, so each Chinese character counts as one toward the 64
        // limit.
        if (inputAnn.text.Length <= 64)
        {
            announcePacket.cAnnounce = inputAnn.text;
            MasterMessage.Send("SendClanAnnounce", announcePacket);
            OnClose();
        }
        else
        {
            Toast.Show("内容超过了限制长度");
        }
        
    }
	public static void Show(GameObject parent)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/ClanDlgAnnounce");
	}
}
