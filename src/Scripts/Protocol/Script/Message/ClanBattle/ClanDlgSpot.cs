/*
 * Shows the clan's resource spot slots. Show instantiates the dialog and calls Init, which draws
 * through UpdateDisplay.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClanDlgSpot : BaseDlg
{
	public UIButton btnClose;
	public ClanSpotEntry[] ClanSpots;

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnClose.gameObject, gameObject, "OnClose", UIButtonMessage.Trigger.OnClick, true);
	}
	
	void Update()
	{
	}
	
	void Init()
	{
		UpdateDisplay();
	}
	
	public override void UpdateDisplay()
	{
		ClanData ft = (MasterWnd.Wnd as ClanWndView).CurrentClan;
		CMD_G_FightTeamBase ftBase = ft.GetData<CMD_G_FightTeamBase>((int)ClanData.BASE);
		
		List<ResourceSpotData> mySpot = ResourceSpotData.GetMySpot();
		for (int i = 0; i < ClanSpots.Length; ++i)
		{
			// The first mySpot.Count slots show owned spots. Each remaining slot i needs the clan
			// grade that allows i + 1 spots.
			if (i < mySpot.Count)
			{
				ClanSpots[i].Init(ft, mySpot[i].GetSpotInfo());
			}
			else
			{
				int grade = FightTeamStructs.GetFightTeamGradeByResCount(i + 1);
				// Below that grade the slot is locked, with no clan and a condition label.
				// Otherwise it is open with empty spot info.
				if (ftBase.iGrade < grade)
				{
					ClanSpots[i].Init(null, new CMD_G_ResSpotInfo());
					ClanSpots[i].lbCond.text = "战队" + grade + "级开启";
				}
				else
				{
					ClanSpots[i].Init(ft, new CMD_G_ResSpotInfo());
				}
			}
		}
	}
	
	// 静态方法
	public static void Show(GameObject parent)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/ClanDlgSpot", (GameObject go)=>{
			ClanDlgSpot clanDlg = go.GetComponent<ClanDlgSpot>();
			clanDlg.Init();
		});
	}
}
