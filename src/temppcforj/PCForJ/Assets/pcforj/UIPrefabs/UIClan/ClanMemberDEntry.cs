/*
 * Renders one clan member row showing post, class, power, contribution and sortie state, and
 * drives a single shared pop-up menu for acting on that member. Init fills the labels from the
 * member record and from the clan base record held by the ClientData. OnClick creates or toggles
 * the one UIFloatMenu instance and points its selection callback and target at this row.
 * OnSelectionChange then turns the chosen item into a profile request, a friend request, or a
 * confirmation box for leader transfer or expulsion. Dragging, or deselecting onto anything
 * outside the menu, hides it.
 */
using UnityEngine;
using System;

public class ClanMemberDEntry : ClientEntry<CMD_G_FightTeamMember>
{
	public const string PATH = "DynamicPrefabs/UIUnit/ClanMemberDEntry";
	
	public static Vector2 Size = new Vector2(500, 50);
	
	/// <summary>
	/// Static, so every row of this type shares one dragged object; the override below exposes it
	/// to the base class.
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
	/// Static and shared by all rows of this type, like the dragged object above.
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
	public UILabel lbPost;
	public UILabel lbLevel;
	public UILabel lbClass;
	public UILabel lbPower;
	public UILabel lbDanote;
	public UILabel lbStay;
	public UILabel lbStatus;
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
	
	private void OnDrag(Vector2 delta)
    {
		if (UIFloatMenu.Instance && UIFloatMenu.Instance.IsOpen)
		{
			UIFloatMenu.Instance.Hide();
		}
    }
	
	protected override void OnSelect(bool selected)
	{
		if (!selected)
		{
			Collider col = UICamera.lastHit.collider;
	        // The menu is hidden only when the new hit lies outside it, so clicking a menu item
	        // does not close the menu before its selection is handled; a missing collider leaves
	        // the menu open.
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
		// The menu is built once, after the common atlas loads. Its item list depends on whether
		// the player was clan leader when it was created.
		if (!UIFloatMenu.Instance)
		{
			// 加载图集
			AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null,
				delegate(UIAtlas atlas, UISprite sp)
				{
					UIFloatMenu.Create(Unit.goTemp, atlas, "win_tangkuang", "bt_lv");
					
					if ((MasterWnd.Wnd as ClanWndView).IsClanLeader)
					{
						UIFloatMenu.Instance.Create(lbName.font, 25, new string[] {
							"查看",
							"加为好友",
							"转让首领",
							"逐出战队"
						});
					}
					else
					{
						UIFloatMenu.Instance.Create(lbName.font, 25, new string[] {
							"查看",
							"加为好友"
						});
					}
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
		
		// Rebinding the callback and target on each click lets the one menu serve whichever row
		// was clicked last.
		UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
		UIFloatMenu.Instance.target = gameObject;
		
		CMD_G_FightTeamMember data = getData();
		
		if ((MasterWnd.Wnd as ClanWndView).IsClanLeader)
		{
			// Transfer and expel are greyed out on the player's own row.
			UIFloatMenu.Instance.EnableItem("转让首领", data.dwUserID != PlayerInfo.m_dwGameID);
			UIFloatMenu.Instance.EnableItem("逐出战队", data.dwUserID != PlayerInfo.m_dwGameID);
		}
		
		// Adding a friend is offered only for other players who are not already friends.
		UIFloatMenu.Instance.EnableItem("加为好友", data.dwUserID != PlayerInfo.m_dwGameID && !SocialData.IsFriend(data.dwUserID));
		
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
			case "加为好友":
				SocialData.SendAddFriend(data.dwUserID, data.cNickName);
				break;
			case "转让首领":
				// The self check is repeated here, not only in the item's enabled state; the
				// prepared struct is passed to the confirmation box together with the
				// MasterMessage object and the method name to call.
				if (data.dwUserID != PlayerInfo.m_dwGameID)
				{
					CMD_G_FightTeamMember_Transfer _data = new CMD_G_FightTeamMember_Transfer
					{
						dwUserID = PlayerInfo.m_dwGameID,
						dwFTID = data.dwFTID,
						dwPlayerID = data.dwUserID
					};
					
					MessageBox.Show(MessageBox.MB.CONFIRM, "转让首领\0是否将首领转让给" + data.cNickName + "？", MasterMessage.Instance.gameObject, "SendTransferClan", _data);
				}
				break;
			case "逐出战队":
				if (data.dwUserID != PlayerInfo.m_dwGameID)
				{
					CMD_G_FightTeamMember_Fire _data = new CMD_G_FightTeamMember_Fire
					{
						dwUserID = PlayerInfo.m_dwGameID,
						dwFTID = data.dwFTID,
						dwPlayerID = data.dwUserID
					};
					
					MessageBox.Show(MessageBox.MB.CONFIRM, "逐出战队\0是否将" + data.cNickName + "逐出战队？", MasterMessage.Instance.gameObject, "SendFireClanMember", _data);
				}
				break;
		}
	}
	
    public void Init(ClientData client, CMD_G_FightTeamMember data)
    {
		// The entry is keyed by the member's user id under the clan display entry kind.
		Init(client, (int)Entry.ClanDisplay, data.dwUserID);
        CMD_G_FightTeamBase ftBase = client.GetData<CMD_G_FightTeamBase>((int)ClanData.BASE);

        G_ClassStatus gClassData = new G_ClassStatus();
        ScriptInfo.GetClassStatus(data.iOccupation, ref gClassData);

        lbName.text = Converter.RealTrim(ref data.cNickName);
        lbLevel.text = data.iGrade.ToString();
        lbClass.text = gClassData.strName.Bytes2String();
        lbPower.text = data.iFightingPower.ToString();
        lbDanote.text = GlobalMethod.FormatValue(data.iContributeGross);
        lbStay.text = ClientData.GetStatus(0, data.iStatus) ? "守" : "闲";
        // These defaults describe an ordinary, idle member; the elite scan below overrides them.
        lbPost.text = "普通";
        lbStatus.text = "空闲";

        // Being listed in dwElite marks the member as fielded, and among elites the boss id gets
        // the leader post. A boss missing from dwElite keeps the ordinary post. The loop stops at
        // the first match.
        foreach (uint playerId in ftBase.dwElite)
        {
            if (playerId == data.dwUserID)
            {
                lbStatus.text = "出战";

                if (playerId == ftBase.dwBossUID)
                {
                    lbPost.text = "队长";
                }
                else
                {
                    lbPost.text = "精英";
                }

                break;
            }
        }

        // Status flag 1 selects the hex colour, otherwise grey, for every label under this row,
        // including labels not bound to the fields above.
        Color color = ClientData.GetStatus(1, data.iStatus) ? NGUIMath.HexToColor(0x692A00FF) : Color.grey;
        UILabel[] lbAll = GetComponentsInChildren<UILabel>();

        foreach (UILabel lb in lbAll)
        {
            lb.color = color;
        }
    }
}
