/*
 * Represents one node of the talent tree, holding its data in mData. The static SelectedID and
 * SelectedTalent keep a single selection shared by all nodes. A click restores the previous node's
 * look, highlights this one and shows its tip. The ID setter derives the node's status: 0 when the
 * player has the talent, 2 when its prerequisite is missing, otherwise 1. The Status setter draws
 * the normal look for that status, Toggle draws the selected look, and Refresh returns to the
 * normal look.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Talent : Obj<CMD_G_TalentData>
{
	public static int SelectedID;

	public static GameObject SelectedTalent;

	public UILabel lbState;

	/// <summary>
	/// Maps numeric target codes to display text: codes 0–4, 11–13 and 21.
	/// </summary>
	public static readonly XMap<int, string> TargetMap = new XMap<int, string>
	{
		{
			0,
			"领主"
		},
		{
			1,
			"战士"
		},
		{
			2,
			"法师"
		},
		{
			3,
			"弓箭手"
		},
		{
			4,
			"刺客"
		},
		{
			11,
			"前军"
		},
		{
			12,
			"中军"
		},
		{
			13,
			"后军"
		},
		{
			21,
			"全军"
		}
	};

	private void Start()
	{
		// Hides the state label at start by setting its alpha to 0.
		this.lbState.alpha = 0f;
	}

	private void Update()
	{
	}

	private void OnClick()
	{
		BaseTip.Hide(null);
		// Restores the previous selection before replacing it. Clicking the node that is already
		// selected restores it and then highlights it again.
		if (Talent.SelectedTalent != null)
		{
			Talent.SelectedTalent.GetComponent<Talent>().Refresh();
		}
		Talent.SelectedID = this.Data.iID;
		Talent.SelectedTalent = base.gameObject;
		Talent.SelectedTalent.GetComponent<Talent>().Toggle();
		MasterWnd.Wnd.ShowItemTip(this);
	}

	public int ID
	{
		get
		{
			return this.mData.iID;
		}
		set
		{
			// masterTalent is null when the open window is not a MasterTalent, and then the sprite
			// changes below are skipped.
			MasterTalent masterTalent = MasterWnd.Wnd as MasterTalent;
			this.mData.iID = value;
			// The default status is 1. It becomes 0 if player table 4 holds the talent, and 2 if
			// the first status row names an unowned prerequisite; an iPrevID of 0 keeps status 1.
			this.mData.iStatus = 1;
			if (PlayerData.MyData.hasData(4, (long)this.mData.iID))
			{
				this.mData.iStatus = 0;
				if (masterTalent)
				{
					// Finds the node in pnTalent by a child named after the ID and sets that
					// node's sprite directly.
					masterTalent.pnTalent.transform.FindChild(this.mData.iID.ToString()).GetComponentInChildren<UISprite>().spriteName = "bt_qiannengqiu4";
				}
			}
			else
			{
				List<G_TalentStatus> list = new List<G_TalentStatus>();
				ScriptInfo.GetTalentStatus(this.mData.iID, list);
				if (list[0].iPrevID != 0 && !PlayerData.MyData.hasData(4, (long)list[0].iPrevID))
				{
					this.mData.iStatus = 2;
					if (masterTalent)
					{
						masterTalent.pnTalent.transform.FindChild(this.mData.iID.ToString()).GetComponentInChildren<UISprite>().spriteName = "bt_qiannengqiu3";
					}
				}
			}
		}
	}

	public int Status
	{
		get
		{
			return this.mData.iStatus;
		}
		set
		{
			this.mData.iStatus = value;
			UISprite componentInChildren = base.GetComponentInChildren<UISprite>();
			bool flag = false;
			List<G_TalentStatus> list = new List<G_TalentStatus>();
			ScriptInfo.GetTalentStatus(this.mData.iID, list);
			// The flag is set if any status row grants a skill, and it selects the skill variant
			// of each sprite.
			foreach (G_TalentStatus current in list)
			{
				if (current.iSkillID != 0)
				{
					flag = true;
					break;
				}
			}
			switch (this.mData.iStatus)
			{
			case 0:
				componentInChildren.spriteName = ((!flag) ? "bt_qiannengqiu1" : "bt_qiannengqiu1_1");
				this.lbState.text = "已激活";
				break;
			case 1:
			case 2:
				componentInChildren.spriteName = ((!flag) ? "bt_qiannengqiu3" : "bt_qiannengqiu1_3");
				// Statuses 1 and 2 share a sprite and differ only in the label text.
				this.lbState.text = ((this.mData.iStatus != 1) ? "未激活" : "可激活");
				break;
			}
			componentInChildren.MakePixelPerfect();
		}
	}

	public List<G_TalentStatus> getBase()
	{
		return Talent.getBase(this.mData.iID);
	}

	public static List<G_TalentStatus> getBase(int iTalentID)
	{
		List<G_TalentStatus> list = new List<G_TalentStatus>();
		// A failed lookup is logged, and the list, possibly empty, is still returned.
		if (ScriptInfo.GetTalentStatus(iTalentID, list) == 0)
		{
			Debug.LogError("Can't find talent");
		}
		return list;
	}

	public void Refresh()
	{
		// Reassigning the same value reruns the Status setter, which redraws the normal look and
		// undoes Toggle's highlight.
		this.Status = this.Status;
	}

	public void Toggle()
	{
		UISprite componentInChildren = base.GetComponentInChildren<UISprite>();
		bool flag = false;
		List<G_TalentStatus> list = new List<G_TalentStatus>();
		ScriptInfo.GetTalentStatus(this.mData.iID, list);
		foreach (G_TalentStatus current in list)
		{
			if (current.iSkillID != 0)
			{
				flag = true;
				break;
			}
		}
		if (this.Status == 0)
		{
			componentInChildren.spriteName = ((!flag) ? "bt_qiannengqiu2" : "bt_qiannengqiu1_2");
		}
		else
		{
			componentInChildren.spriteName = ((!flag) ? "bt_qiannengqiu4" : "bt_qiannengqiu1_4");
		}
		componentInChildren.MakePixelPerfect();
	}

	public static string GetNameByID(int id)
	{
		List<G_TalentStatus> list = new List<G_TalentStatus>();
		if (ScriptInfo.GetTalentStatus(id, list) == 0)
		{
			Debug.LogError("Can't find talent <" + id + ">");
			return string.Empty;
		}
		G_TalentStatus g_TalentStatus = list[0];
		// Returns the name from the first status row, trimmed with Converter.RealTrim.
		return Converter.RealTrim(ref g_TalentStatus.strName);
	}
}
