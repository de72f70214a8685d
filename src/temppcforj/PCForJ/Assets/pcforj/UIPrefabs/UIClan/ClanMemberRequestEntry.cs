/*
 * Shows one pending join request with accept and reject buttons, plus a one-item pop-up menu for
 * viewing the applicant's profile. Start routes the two buttons to OnButtonAgree and
 * OnButtonDisagree. Each handler builds a request from the current player, the player's clan and
 * the applicant, and passes it to MasterMessage.Send by method name. Init fills the labels from
 * the applicant record, including class and rank names looked up through ScriptInfo.
 */
using UnityEngine;

public class ClanMemberRequestEntry : ClientEntry<CMD_G_FightTeamMember>
{
	public const string PATH = "DynamicPrefabs/UIUnit/ClanMemberRequestEntry";
	
	/// <summary>
	/// Static, so all request rows share one dragged object; the override below exposes it to the
	/// base class.
	/// </summary>
	private static GameObject mDragging;
    public static GameObject goDragging
    {
		get
		{
			return mDragging;
		}
		protected set
		{
			mDragging = value;
		}
    }
	
	public override GameObject GetDragging
	{
		get
		{
			return goDragging;
		}
		protected set
		{
			goDragging = value;
		}
	}
	
	/// <summary>
	/// Static and shared by all request rows, like the dragged object above.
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
	public UILabel lbRank;
	public UILabel lbPower;
	public UIImageButton btnAgree;
	public UIImageButton btnDisagree;
	
	private void Start()
	{
		// Both buttons are bound by method name, so the handler names below must stay in step with
		// these strings.
		GlobalMethod.RegistObjectMessage(btnAgree.gameObject, gameObject, "OnButtonAgree", UIButtonMessage.Trigger.OnClick);
		GlobalMethod.RegistObjectMessage(btnDisagree.gameObject, gameObject, "OnButtonDisagree", UIButtonMessage.Trigger.OnClick);
	}
	
	private void Update()
	{
	}
	
	protected override void OnSelect(bool selected)
	{
		if (!selected)
		{
			Collider col = UICamera.lastHit.collider;
	        // A click on the menu itself keeps it open so the selection can be handled.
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
		
		// Rebinding on each click makes the shared menu act for this applicant.
		UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
		UIFloatMenu.Instance.target = gameObject;
		
		Toggle(UIFloatMenu.Instance.IsOpen);
	}
	
	private void OnSelectionChange(string item)
	{
		CMD_G_FightTeamMember data = getData();
		
        Debug.Log("Selected: " + item + " on " + data.cNickName);
		switch (item)
        {
			case "查看":
				WndMasterInfo.SendMessage(data.dwUserID, false);
				break;
		}
	}
	
	private void OnButtonAgree()
	{
		CMD_G_FightTeamMember data = getData();
		
		// The request identifies the approver, the approver's clan from ClanData.MyData, and the
		// applicant. It is sent immediately, with no confirmation box.
		CMD_G_FightTeam_Employ _data = new CMD_G_FightTeam_Employ
		{
			dwUserID = PlayerInfo.m_dwGameID,
			dwFTID = ClanData.MyData.ClanID,
			dwPlayerID = data.dwUserID
		};
		
        MasterMessage.Send("SendClanEmploy", _data);
	}
	
	private void OnButtonDisagree()
	{
		CMD_G_FightTeamMember data = getData();
		
		// This has the same shape as the accept request but uses its own struct and a different
		// MasterMessage handler name.
		CMD_G_FightTeam_Disagree _data = new CMD_G_FightTeam_Disagree
		{
			dwUserID = PlayerInfo.m_dwGameID,
			dwFTID = ClanData.MyData.ClanID,
			dwPlayerID = data.dwUserID
		};
		
        MasterMessage.Send("SendClanDisagree", _data);
	}
	
    public void Init(ClientData client, CMD_G_FightTeamMember data)
    {
		// The entry is keyed by the applicant's user id under the member request entry kind.
		Init(client, (int)Entry.MemberRequest, data.dwUserID);
        G_ClassStatus gClassData = new G_ClassStatus();
        G_RankStatus gRankData = new G_RankStatus();
		
        ScriptInfo.GetClassStatus(data.iOccupation, ref gClassData);
        ScriptInfo.GetRankStatus(data.iRank, ref gRankData);
		
        lbName.text = data.cNickName;
        lbLevel.text = data.iGrade.ToString();
        lbClass.text = gClassData.strName.Bytes2String();
        lbRank.text = gRankData.strName.Bytes2String();
        lbPower.text = data.iFightingPower.ToString();
    }
}
