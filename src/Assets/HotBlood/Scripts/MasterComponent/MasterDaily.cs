/*
 * Shows the daily sign-in window and the VIP daily reward button. Start resets every sign-in entry
 * to Invalid and sets up the VIP button through UpdateDisplay(null). One frame later, InitDisplay
 * shows the VIP gift chest and sets each entry's state from the stored daily-login record. Later
 * UpdateDisplay calls with an int mark that day as received.
 */
using UnityEngine;
using System.Collections;

public class MasterDaily : MasterWnd {
	public SignInEntry[] SignIns;
	public UILabel lbVip;
	public UIButton btnVip;
	public ItemSlot ChestSlot;
	public GameObject goVipChestRes;
	public GameObject goVipChestItem;

	// Use this for initialization
	void Start () {
		CheckDailyFunc();

		foreach(var signin in SignIns) {
			signin.Stat = SignInEntry.STAT.Invalid;
		}

		UpdateDisplay(null);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public override void OnButtonExit(UnityEngine.GameObject go) {
		// The popup queue only advances when the exit comes from an actual button object.
		if (go)
			PopupWnd.Dequeue();
		base.OnButtonExit(go);
	}
	
	void OnGetVipReward() {
		// A gift ID of 0 is treated as already claimed today.
		if (VIPData.GetGiftID() != 0) {
			VIPNetMsg.SendVIPGiftRequest();
		}
		else {
			Toast.Show("今天的VIP奖励已领取", null, "DynamicPrefabs/UIToast/Toast");
		}
	}

	void OnBuyVip() {
		MasterWnd.CreateNew("VIP/VIPBuyPanel", null, null);
	}

	protected override IEnumerator InitDisplay() {
		yield return 1;
		CMD_G_DailyLogin stSignIn = PlayerData.MyData.GetData<CMD_G_DailyLogin>(PlayerData.SIGNIN);
		Debug.Log("Sign In: " + stSignIn.iCurrent + "/" + stSignIn.iFinish + "; Reward: " + stSignIn.bReward);

		// 初始化奖励信息
		InitReward();

		InitSigned(stSignIn.iCurrent);
	}

	void InitSigned(int n) {
		CMD_G_DailyLogin stSignIn = PlayerData.MyData.GetData<CMD_G_DailyLogin>(PlayerData.SIGNIN);
		// n is the 1-based current day and must be at least 1. With n=3 and iFinish=7, entries 0–1
		// become Expired, entry 2 becomes Received or Valid depending on bReward, and entries 3–6
		// become Invalid.
		for(int i=0; i<n-1; i++) {
			SignIns[i].Stat = SignInEntry.STAT.Expired;
		}
		if(stSignIn.bReward == 1) {
			SignIns[n-1].Stat = SignInEntry.STAT.Received;
		}
		else {
			SignIns[n-1].Stat = SignInEntry.STAT.Valid;
		}

		for(int i=n; i<stSignIn.iFinish; i++) {
			SignIns[i].Stat = SignInEntry.STAT.Invalid;
		}
	}

	void InitReward() {
        // 初始化豪礼领取
		G_VipType typeInfo = VIPData.GetVipType();
		// A grade of 0 falls back to grade 1's data, so players without VIP still see which gift
		// the chest holds.
		if (typeInfo.iGrade == 0) {
			ScriptInfo.GetVipTypeInfo(1, ref typeInfo);
		}
		ChestSlot.AddObj(new CMD_G_ItemData() { iID = typeInfo.iGiftID, iCount = 1 }, null);
	}

	public override void UpdateDisplay(object obj) {
		// An int payload is the 1-based day just claimed.
		if(obj is int) {
			int n = (int)obj;
			SignIns[n-1].Stat = SignInEntry.STAT.Received;
		}
		else if (obj == null) {
			if (VIPData.IsVIP()) {
				lbVip.text = "VIP玩家每日可领取额外奖励";
				if (VIPData.GetGiftID() == 0) {
					btnVip.GetComponentInChildren<UILabel>().text = "已领取";
				}
				else {
					btnVip.GetComponentInChildren<UILabel>().text = "领取奖励";
				}
				// The click handler is registered again each time this branch runs.
				GlobalMethod.RegistObjectMessage(btnVip.gameObject, gameObject, "OnGetVipReward", UIButtonMessage.Trigger.OnClick, true);
			}
			else {
				btnVip.GetComponentInChildren<UILabel>().text = "马上开通";
				GlobalMethod.RegistObjectMessage(btnVip.gameObject, gameObject, "OnBuyVip", UIButtonMessage.Trigger.OnClick, true);
			}
		}
	}

	public override void ShowItemTip(object obj) {
	}
}
