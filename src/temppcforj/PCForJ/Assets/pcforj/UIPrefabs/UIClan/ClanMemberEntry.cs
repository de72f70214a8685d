/*
 * Shows one clan member row with online state and income rate, plus a pop-up menu limited to
 * viewing a profile and adding a friend. Init fills the labels from the member record and the clan
 * base record. OnClick creates or toggles the shared UIFloatMenu and rebinds it to this row, and
 * OnSelectionChange acts on the chosen item. Dragging, or deselecting onto anything other than the
 * menu, hides the menu.
 */
using UnityEngine;
using System;

public class ClanMemberEntry : ClientEntry<CMD_G_FightTeamMember>
{
	public const string PATH = "DynamicPrefabs/UIUnit/ClanMemberEntry";
	
	public static Vector2 Size = new Vector2(500, 50);
	
	/// <summary>
	/// Static, so all rows of this type share it; the override below exposes it to the base class.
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
	public UILabel lbStatus;
	public UILabel lbLevel;
	public UILabel lbPower;
	public UILabel lbDanote;
	public UILabel lbStay;
	public UILabel lbIncome;
	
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
	        // Clicks that land on the menu itself leave it open, so the chosen item can still be
	        // handled.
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
		// The menu is created only once, after the common atlas loads, and always with these two
		// items.
		if (!UIFloatMenu.Instance)
		{
			// 加载图集
			AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null,
				delegate(UIAtlas atlas, UISprite sp)
				{
					UIFloatMenu.Create(Unit.goTemp, atlas, "win_tangkuang", "bt_lv");
					
					UIFloatMenu.Instance.Create(lbName.font, 25, new string[] {
						"查看",
						"加为好友"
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
		
		// Rebinding on each click makes the shared menu act for the row clicked last.
		UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
		UIFloatMenu.Instance.target = gameObject;
		
		CMD_G_FightTeamMember data = getData();
		
		// Adding a friend is disabled on the player's own row and for existing friends.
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
		}
	}
	
    public void Init(ClientData client, CMD_G_FightTeamMember data)
    {
		Init(client, (int)Entry.ClanDisplay, data.dwUserID);
		
        CMD_G_FightTeamBase ftBase = client.GetData<CMD_G_FightTeamBase>((int)ClanData.BASE);
		
		lbName.text = Converter.RealTrim(ref data.cNickName);
		lbStay.text = ClientData.GetStatus(0, data.iStatus) ? "守" : "闲";
		lbLevel.text = data.iGrade.ToString();
		lbPower.text = data.iFightingPower.ToString();
		lbDanote.text = GlobalMethod.FormatValue(data.iContributeGross);
		
		// The rate starts at 100% and gains at most one bonus. The boss gets the maximum of value
		// range 3006, a listed elite gets that of 3005, and everyone else keeps the base. Example:
		// a boss with fMaxVal 0.25 gets 1.25, shown as "125%".
		float rate = 1f;
		
		// The boss is checked first, so a boss who is also in dwElite gets only the boss bonus.
		if (ftBase.dwBossUID == data.dwUserID)
		{
			// 获取区间数据
			G_ValueRange g_Range = new G_ValueRange();
			
			// 科技 - 战队效果
			ScriptInfo.GetValueRange(3006, ref g_Range);
			
			// 领主收益加成
			rate += g_Range.fMaxVal;
		}
		else
		{
			G_ValueRange g_Range = new G_ValueRange();
			
			ScriptInfo.GetValueRange(3005, ref g_Range);
			
			foreach (uint i in ftBase.dwElite)
			{
				if (i == data.dwUserID)
				{
					// 精英收益加成
					rate += g_Range.fMaxVal;
					break;
				}
			}
		}
		
		lbIncome.text = (rate * 100).ToString("0") + "%";
		
		// Online members show a fixed word; everyone else shows the time since iLastExitTime as
		// formatted by TimeFromNow.
		if (ClientData.GetStatus(1, data.iStatus))
		{
			lbStatus.text = "在线";
		}
		else
		{
			lbStatus.text = GlobalMethod.TimeFromNow(data.iLastExitTime);
		}
		
		// Status flag 1 selects the hex colour, otherwise grey, for every label under this row.
		Color color = ClientData.GetStatus(1, data.iStatus) ? NGUIMath.HexToColor(0x692A00FF) : Color.grey;
        UILabel[] lbAll = GetComponentsInChildren<UILabel>();
        foreach (UILabel lb in lbAll)
        {
            lb.color = color;
        }
    }
}
