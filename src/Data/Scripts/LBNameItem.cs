/*
 * Fills one player leaderboard row and drives the shared UIFloatMenu popup for it. SetData must
 * run first, because it stores the player id that the menu handlers use to enable the add-friend
 * entry, request the player's details, or send a friend request. Each click rebinds the single
 * menu's target and callback to this row, so the row clicked last receives the selection.
 */
using System;
using UnityEngine;

public class LBNameItem : MonoBehaviour
{
	public UISprite m_SpBadge;

	public ArtDigits m_adRank;

	public UILabel m_lbChain;

	public UILabel m_lbClass;

	public UILabel m_lbLevel;

	public UILabel m_lbNickName;

	public UILabel m_lbPower;

	public UILabel m_lbRankName;

	/// <summary>
	/// Set by SetData and read by every menu handler to identify this row's player.
	/// </summary>
	private uint m_iUserId;

	public void SetData(uint iUserId, int iRank, int iChain, int iClass, int iLevel, string szNickName, int iPower, string szRankName)
	{
		// The rank is shown one higher than passed: 0 displays as 1 with badge "win_1", while 3
		// displays as 4 and hides the badge.
		iRank++;
		this.m_iUserId = iUserId;
		if (null != this.m_adRank)
		{
			this.m_adRank.SetValueEffect(iRank, ArtDigits.EAlign.Middle, ArtDigits.EEffect.None);
			// The badge is updated only when m_adRank is assigned.
			if (null != this.m_SpBadge)
			{
				switch (iRank)
				{
				case 1:
				case 2:
				case 3:
					this.m_SpBadge.gameObject.SetActive(true);
					this.m_SpBadge.spriteName = "win_" + iRank.ToString();
					break;
				default:
					this.m_SpBadge.gameObject.SetActive(false);
					break;
				}
			}
		}
		if (null != this.m_lbChain)
		{
			this.m_lbChain.text = "[692a00]" + iChain.ToString() + "[-]";
		}
		if (null != this.m_lbClass)
		{
			G_ClassStatus g_ClassStatus = default(G_ClassStatus);
			ScriptInfo.GetClassStatus(iClass, ref g_ClassStatus);
			this.m_lbClass.text = "[692a00]" + Converter.RealTrim(ref g_ClassStatus.strName) + "[-]";
		}
		if (null != this.m_lbLevel)
		{
			this.m_lbLevel.text = "[692a00]" + iLevel.ToString() + "[-]";
		}
		if (null != this.m_lbNickName)
		{
			this.m_lbNickName.text = "[692a00]" + szNickName.ToString() + "[-]";
		}
		if (null != this.m_lbPower)
		{
			this.m_lbPower.text = "[692a00]" + iPower.ToString() + "[-]";
		}
		if (null != this.m_lbRankName)
		{
			this.m_lbRankName.text = "[ffeeac]" + szRankName.ToString() + "[-]";
		}
	}

	private void CheckPlayeInfo()
	{
		// Sends a view-user request from the local player to this row's player, then closes the
		// popup.
		CMD_G_ViewUser obj = new CMD_G_ViewUser
		{
			dwUserID = TownMain.GetMasterInfo().dwUserID,
			dwDstUserID = this.m_iUserId
		};
		byte[] array = Converter.Struct2Bytes(obj);
		HandleGameNetMessage.SendNetData(array, CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_VIEW_USER);
		UIFloatMenu.Close();
	}

	private void OnClick()
	{
		if (UIFloatMenu.Instance != null)
		{
			// Clicking the row that owns the open menu closes it; otherwise the existing menu is
			// shown and retargeted below.
			if (UIFloatMenu.Instance.IsOpen && UIFloatMenu.Instance.target == base.gameObject)
			{
				UIFloatMenu.Instance.Hide();
			}
			else
			{
				UIFloatMenu.Instance.Show();
			}
		}
		else
		{
			// With no menu yet, the common atlas is loaded and its callback creates a two-entry
			// menu using the nickname label's font.
			AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null, delegate(UIAtlas atlas, UISprite sp)
			{
				UIFloatMenu.Create(Unit.goTemp, atlas, "win_tangkuang", "bt_lv");
				UIFloatMenu.Instance.Create(this.m_lbNickName.font, 25f, new string[]
				{
					"查看",
					"加为好友"
				});
				UIFloatMenu.Instance.onSelectionChange = new UIFloatMenu.OnSelectionChange(this.OnSelectionChange);
				UIFloatMenu.Instance.target = base.gameObject;
				UIFloatMenu.Instance.EnableItem("加为好友", this.m_iUserId != PlayerInfo.m_dwGameID && !SocialData.IsFriend(this.m_iUserId));
			});
		}
		// If the menu still does not exist after the load call, there is nothing to bind.
		if (UIFloatMenu.Instance == null) return;
		UIFloatMenu.Instance.onSelectionChange = new UIFloatMenu.OnSelectionChange(this.OnSelectionChange);
		UIFloatMenu.Instance.target = base.gameObject;
		UIFloatMenu.Instance.EnableItem("加为好友", this.m_iUserId != PlayerInfo.m_dwGameID && !SocialData.IsFriend(this.m_iUserId));
	}

	private void OnSelectionChange(string item)
	{
		string text = item;
		if (text != null)
		{
			if (!(text == "查看"))
			{
				if (text == "加为好友")
				{
					// The nickname label text still carries the color tags added in SetData.
					SocialData.SendAddFriend(this.m_iUserId, this.m_lbNickName.text);
				}
			}
			else
			{
				this.CheckPlayeInfo();
			}
		}
	}
}
