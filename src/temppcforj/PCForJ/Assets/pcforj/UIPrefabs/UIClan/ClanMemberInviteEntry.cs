/*
 * Shows one candidate player in an invitation list, with a button that sends a clan invitation and
 * a one-item pop-up menu for viewing the player's profile. Start wires the button's click to
 * OnButtonInvite. Init fills the labels from the player record and puts the button into a disabled
 * grey state when status flag 2 is set. OnClick shares the single UIFloatMenu with the other rows,
 * rebinding its callback and target to this row on each click.
 */
using UnityEngine;

public class ClanMemberInviteEntry : ClientEntry<CMD_G_PlayerData>
{
	public const string PATH = "DynamicPrefabs/UIUnit/ClanMemberInviteEntry";
	
	public static Vector2 Size = new Vector2(400, 50);
	
	/// <summary>
	/// Static, so all rows of this type share it; the override below exposes it to the base class.
	/// </summary>
	private static Unit mPressed;
    public static Unit goPressed
    {
        get
        {
            return mPressed;
        }
		protected set
		{
			mPressed = value;
		}
    }
	
	public override Unit GetPressed
	{
		get
		{
			return goPressed;
		}
		protected set
		{
			goPressed = value;
		}
	}
	
	public UILabel lbName;
	public UILabel lbLevel;
	public UILabel lbClass;
	public UILabel lbPower;
	public UIImageButton btnCtrl;
	public UISlicedSprite spBack;
	
	private void Start()
	{
		// The button's click reaches OnButtonInvite on this object by method name, so renaming
		// that method silently disconnects the button.
		GlobalMethod.RegistObjectMessage(btnCtrl.gameObject, gameObject, "OnButtonInvite", UIButtonMessage.Trigger.OnClick);
	}
	
	private void Update()
	{
	}
	
	protected override void OnSelect(bool selected)
	{
		if (!selected)
		{
			Collider col = UICamera.lastHit.collider;
	        // Clicks on the menu itself keep it open so its selection can still be handled.
	        if (col && !NGUITools.FindInParents<UIFloatMenu>(col.gameObject))
			{
				if (UIFloatMenu.Instance && UIFloatMenu.Instance.IsOpen)
				{
					UIFloatMenu.Instance.Hide();
				}
			}
		}
	}
	
	private void OnClick()
	{
		// The menu is created once, after the common atlas loads, with only the view item.
		if (!UIFloatMenu.Instance)
		{
			// 加载图集
			AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null,
				delegate(UIAtlas atlas, UISprite sp)
				{
					UIFloatMenu.Create(Unit.goTemp, atlas, "win_tangkuang", "bt_lv");
					
					UIFloatMenu.Instance.Create(lbName.font, 25, new string[] {
						"查看"
					});
				}
			);
		}
		else if (UIFloatMenu.Instance.IsOpen && UIFloatMenu.Instance.target == gameObject)
		{
			UIFloatMenu.Instance.Hide();
		}
		else
		{
			UIFloatMenu.Instance.Show();
		}
		
		// These lines run on every click, so the shared menu always acts for the row clicked last.
		UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
		UIFloatMenu.Instance.target = gameObject;
		
		Toggle(UIFloatMenu.Instance.IsOpen);
	}
	
	private void OnSelectionChange(string item)
	{
		CMD_G_PlayerData data = getData();
		
        Debug.Log("Selected: " + item + " on " + data.cF_NickName);
		switch (item)
        {
			case "查看":
				WndMasterInfo.SendMessage(data.dwPlayerID, false);
				break;
		}
	}
	
	private void OnButtonInvite()
	{
		CMD_G_PlayerData data = getData();
		// 填写数据
		CMD_G_FightTeamMember_ARG arg = new CMD_G_FightTeamMember_ARG
		{
			dwUserID = PlayerInfo.m_dwGameID,
			dwFTID = ClanData.MyData.ClanID,
			dwPlayerID = data.dwPlayerID,
			cNickName = data.cF_NickName
		};
		
		ClanEventSender.Sender.SendInvitation(arg);
	}
	
    public void Init(ClientData client, int id, CMD_G_PlayerData data)
    {
		// Unlike the member rows, the caller supplies the entry kind id.
		base.Init(client, id, data.dwPlayerID);
		
        G_ClassStatus gClassData = new G_ClassStatus();
        ScriptInfo.GetClassStatus(data.iF_Occupation, ref gClassData);
		
        lbName.text = data.cF_NickName;
        lbLevel.text = data.iF_Grade.ToString();
        lbClass.text = gClassData.strName.Bytes2String();
        lbPower.text = data.iF_FightingPower.ToString();
		
		// Status flag 2 turns off the collider so the button cannot be clicked again, greys it and
		// relabels it. The else branch sets all three back, so a row filled again with new data
		// does not keep a disabled button.
		if (ClientData.GetStatus(2, data.iF_Status))
		{
			// 关闭碰撞组件
			btnCtrl.GetComponent<BoxCollider>().enabled = false;
			GlobalMethod.SetImageButtonSkin(btnCtrl, "bt_hui", "bt_hui", "bt_hui");
			btnCtrl.GetComponentInChildren<UILabel>().text = "已邀";
		}
		else
		{
			btnCtrl.GetComponent<BoxCollider>().enabled = true;
			GlobalMethod.SetImageButtonSkin(btnCtrl, "bt_lv", "bt_lv", "bt_cheng");
			btnCtrl.GetComponentInChildren<UILabel>().text = "邀";
		}
		
		// Only a status of exactly 0 greys the four labels; any nonzero status uses the hex
		// colour.
		if (data.iF_Status == 0)
		{
			lbName.color = Color.grey;
			lbLevel.color = Color.grey;
			lbClass.color = Color.grey;
			lbPower.color = Color.grey;
		}
		else
		{
			lbName.color = NGUIMath.HexToColor(0x692A00FF);
			lbLevel.color = NGUIMath.HexToColor(0x692A00FF);
			lbClass.color = NGUIMath.HexToColor(0x692A00FF);
			lbPower.color = NGUIMath.HexToColor(0x692A00FF);
		}
    }
}
