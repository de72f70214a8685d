/*
 * Shows one day's tile in the daily sign-in panel. Start routes button clicks to OnButtonSignIn
 * and sizes the icon by Day. The Stat setter restyles the tile for each of the four states. A
 * click reads the daily-login record and requests a reward only for today's tile while it is still
 * unclaimed.
 */
using UnityEngine;

public class SignInEntry : Unit
{
	public enum STAT
	{
		Invalid,
		Valid,
		Received,
		Expired
	}

	public UISprite spIcon;

	public UIImageButton btnSignIn;

	public GameObject goMark;

	public int Day;

	private SignInEntry.STAT mStat;

	private void Start()
	{
		// Sends clicks on btnSignIn to this object's OnButtonSignIn method.
		GlobalMethod.RegistObjectMessage(this.btnSignIn.gameObject, base.gameObject, "OnButtonSignIn", UIButtonMessage.Trigger.OnClick, true);
		// Multiplies the existing scale by 0.5 + Day/10. For example, Day 1 gives 0.6 and Day 5
		// gives 1.0.
		this.spIcon.cachedTransform.localScale = new Vector3(this.spIcon.cachedTransform.localScale.x * (0.5f + (float)this.Day / 2f / 5f), this.spIcon.cachedTransform.localScale.y * (0.5f + (float)this.Day / 2f / 5f), 1f);
	}

	private void Update()
	{
	}

	private void OnButtonSignIn()
	{
		CMD_G_DailyLogin data = PlayerData.MyData.GetData<CMD_G_DailyLogin>(10);
		// Today's tile with bReward 0 sends the reward request with argument 0. Every other case
		// only shows a toast.
		if (data.iCurrent == this.Day)
		{
			if (data.bReward == 0)
			{
				int val = 0;
				MasterMessage.Send("SendRequestSignInReward", val);
			}
			else
			{
				Toast.Show("今日的奖励已领取", null, "DynamicPrefabs/UIToast/Toast");
			}
		}
		else
		{
			Toast.Show("只能领取今天的奖励", null, "DynamicPrefabs/UIToast/Toast");
		}
	}

	public SignInEntry.STAT Stat
	{
		get
		{
			return this.mStat;
		}
		set
		{
			this.mStat = value;
			// Invalid and Valid show the icon and set the button sprites; only Valid gets a
			// different pressed sprite. Received and Expired show the mark with its label and hide
			// the button.
			switch (this.mStat)
			{
			case SignInEntry.STAT.Invalid:
				this.goMark.SetActive(false);
				this.spIcon.gameObject.SetActive(true);
				this.spIcon.spriteName = "icon_baoxiang3";
				this.btnSignIn.normalSprite = "bt_hui";
				this.btnSignIn.hoverSprite = "bt_hui";
				this.btnSignIn.pressedSprite = "bt_hui";
				break;
			case SignInEntry.STAT.Valid:
				this.goMark.SetActive(false);
				this.spIcon.gameObject.SetActive(true);
				this.spIcon.spriteName = "icon_baoxiang1";
				this.btnSignIn.normalSprite = "bt_lv";
				this.btnSignIn.hoverSprite = "bt_lv";
				this.btnSignIn.pressedSprite = "bt_cheng";
				break;
			case SignInEntry.STAT.Received:
				this.goMark.SetActive(true);
				this.goMark.GetComponentInChildren<UILabel>().text = "已领取";
				this.spIcon.spriteName = "icon_baoxiang2";
				this.btnSignIn.gameObject.SetActive(false);
				break;
			case SignInEntry.STAT.Expired:
				this.goMark.SetActive(true);
				this.goMark.GetComponentInChildren<UILabel>().text = "已签到";
				this.spIcon.spriteName = "icon_baoxiang2";
				this.btnSignIn.gameObject.SetActive(false);
				break;
			}
			// Applies normalSprite to the button graphic at once so the new state is visible
			// without waiting for hover or press.
			this.btnSignIn.target.spriteName = this.btnSignIn.normalSprite;
		}
	}
}
