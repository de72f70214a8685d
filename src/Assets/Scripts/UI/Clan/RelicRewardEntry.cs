/*
 * Drives one clickable reward chest in a clan challenge reward list, identified by its index.
 * Setting dwPlayer records who opened the chest and shows that member's nickname. A click checks
 * the request locally and only then sends a reward request to the server. The checks are that the
 * chest is unopened, the user joined the challenge, and the user has not yet claimed a chest of
 * this kind; chests at index 6 or higher also require VIP. Toggle swaps the background sprite
 * according to the chest type.
 */
using System;
using UnityEngine;

public class RelicRewardEntry : Unit
{
	public enum TYPE
	{
		Normal,
		VIP
	}

	public const float Width = 115f;

	private const int NORMAL_CHEST = 6;

	private const int VIP_CHEST = 6;

	public RelicRewardEntry.TYPE type;

	public UILabel lbName;

	public int index;

	private uint uplayer;

	public uint dwPlayer
	{
		get
		{
			return this.uplayer;
		}
		set
		{
			this.uplayer = value;
			// Looks up the member record in clan table 6, keyed by player ID, and shows its
			// nickname, so lbName must already be assigned.
			CMD_G_FightTeamMember data = ClanData.MyData.GetData<CMD_G_FightTeamMember>(6, (long)((ulong)this.uplayer));
			this.lbName.text = data.cNickName;
		}
	}

	private void Start()
	{
		// Blanks the label only when no opener has been set, so a name assigned before Start is
		// kept.
		if (this.uplayer == 0u)
		{
			this.lbName.text = string.Empty;
		}
	}

	private void Update()
	{
	}

	private void OnClick()
	{
		try
		{
			// Every rejection throws a ToastException, which the catch passes to Handle, so no
			// request is sent.
			if (this.dwPlayer != 0u)
			{
				throw new ToastException("这个宝箱已经被打开了！");
			}
			uint userID = PlayerData.MyData.UserID;
			int num = -1;
			CMD_G_FightTeamHelpSummonInfo data = ClanData.MyData.GetData<CMD_G_FightTeamHelpSummonInfo>(11);
			// num becomes the user's position in the help-summon ID list and is sent as
			// iUserIndex; it stays -1 if the user is absent.
			for (int i = 0; i < data.dwHelpSummonID.Length; i++)
			{
				if (userID == data.dwHelpSummonID[i])
				{
					num = i;
					break;
				}
			}
			if (num == -1)
			{
				throw new ToastException("您没有参加本次挑战，不能打开宝箱");
			}
			int num2 = 0;
			int num3 = 0;
			XMap<long, ValueType> dict = ClanData.MyData.GetDict(13);
			// Splits the user's claimed chests by index: below 6 counts as normal, 6 and up as
			// VIP. For example, a claim with iChestIndex 7 sets num3 to 7, which then blocks any
			// further VIP chest.
			foreach (FightTeamSummonItem current in dict.Values)
			{
				if (current.dwUserID == userID)
				{
					if (current.iChestIndex < 6)
					{
						num2 = current.iChestIndex;
					}
					else
					{
						num3 = current.iChestIndex;
					}
				}
			}
			if (this.index < 6)
			{
				if (num2 != 0)
				{
					throw new ToastException("您已经领取了一个普通宝箱");
				}
			}
			else
			{
				if (!VIPData.IsVIP())
				{
					throw new ToastException("您不是VIP，不能领取VIP宝箱");
				}
				if (num3 != 0)
				{
					throw new ToastException("您已经领取了一个VIP宝箱");
				}
			}
			CMD_G_FightTeamSummonReward content = new CMD_G_FightTeamSummonReward
			{
				dwFTID = ClanData.MyData.ClanID,
				dwUserID = userID,
				iChestIndex = this.index,
				iUserIndex = num
			};
			ClanEventSender.Sender.SendClanMessage<CMD_G_FightTeamSummonReward>(content, CMD_GAME.SUB_G_FIGHTTEAM_SUMMON_REWARD);
		}
		catch (ToastException ex)
		{
			ex.Handle();
		}
	}

	public override void Toggle(bool bToggle)
	{
		// Overrides Unit.Toggle without using the skin table or the pressed unit; it sets the Bg
		// sprite directly by type.
		UISprite component = this.cachedTransform.Find("Bg").GetComponent<UISprite>();
		if (this.type == RelicRewardEntry.TYPE.Normal)
		{
			component.spriteName = ((!bToggle) ? "win_baoxiang1_1" : "win_baoxiang1_2");
		}
		else if (this.type == RelicRewardEntry.TYPE.VIP)
		{
			component.spriteName = ((!bToggle) ? "win_baoxiang2_1" : "win_baoxiang2_2");
		}
	}
}
