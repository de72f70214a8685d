/*
 * Lets the user post a recruitment notice: pick one of the recruit options from the table, type an
 * announcement and send it. Init loads the options, and the plus and minus buttons step Index,
 * whose setter redraws the labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClanDlgRecruit : BaseDlg
{
	public UIInput inputRecruit;
	public UIImageButton btnRecruit;
	public UIButton btnMinus;
	public UIButton btnPlus;
	public UILabel lbCost;
	public UILabel lbDura;
	
	private int mIndex;
	public int Index
	{
		get
		{
			return mIndex;
		}
		private set
		{
			// Out-of-range values are ignored, so plus and minus stop at the ends of the list.
			if (value >= 0 && value < listRecruit.Count)
			{
				mIndex = value;
				
				string strDur = string.Empty;
				// Duration is in seconds. For example, 5400 gives 1 hour and 30 minutes, and a
				// zero part is left out.
				int hour = listRecruit[mIndex].iDuration / 3600;
				int min = (listRecruit[mIndex].iDuration % 3600) / 60;
				if (hour > 0) strDur += hour.ToString() + "小时";
				if (min > 0) strDur += min.ToString() + "分钟";
				lbDura.text = strDur;
				lbCost.text = (-listRecruit[mIndex].iDiamod).ToString();
			}
		}
	}
	
	List<G_FightTeamRecruit> listRecruit = new List<G_FightTeamRecruit>();
	
	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnRecruit.gameObject, gameObject, "OnButtonRecruit", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnMinus.gameObject, gameObject, "OnButtonMinus", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnPlus.gameObject, gameObject, "OnButtonPlus", UIButtonMessage.Trigger.OnClick, true);
		
		Init();
	}
	
	void Update()
	{
		
	}
	
	void Init()
	{
		int idx = 1;
		// Table rows are read from index 1 until the lookup returns 0.
		for (;;)
		{
			G_FightTeamRecruit data = new G_FightTeamRecruit();
			if (FightTeamStructs.G_GetFightTeamRecruit(idx, ref data) != 0)
				listRecruit.Add(data);
			else break;
			++idx;
		}
		
		Index = 0;
	}
	
	void OnButtonMinus()
	{
		Index--;
	}
	
	void OnButtonPlus()
	{
		Index++;
	}
	
	void OnButtonRecruit()
	{
		CMD_G_FightTeam_Recruit rec = new CMD_G_FightTeam_Recruit();
		rec.dwUserID = PlayerInfo.m_dwGameID;
		// The chosen option's iIndex is sent in the iDuration field.
		rec.iDuration = listRecruit[Index].iIndex;
		rec.dwFTID = ClanData.MyData.ClanID;
		rec.cAnnounce = string.Empty;
		
		// Announcements longer than 64 characters are rejected with a toast, and the dialog stays
		// open.
		if (inputRecruit.text.Length <= 64)
		{
			rec.cAnnounce = inputRecruit.text;
			MasterMessage.Send("SendRecruitment", rec);
			OnClose();
		}
		else
		{
			Toast.Show("内容超过了限制长度");
		}
	}
	
	// 静态方法
	public static void Show(GameObject parent)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/ClanDlgRecruit", null);
	}
}
