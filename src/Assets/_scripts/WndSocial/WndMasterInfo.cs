/*
 * A window that shows another player's details on two tabs, base info and battle flag. Create and
 * Show build the prefab only when the static mGo is empty, place it at z -20, and call Init; if
 * the window is already open, Show just runs Init again. Init fills both views, then OnActivate
 * hides the view whose checkbox is not checked. SendMessage asks the server for another user's
 * info and records mIsMove, which OnButtonExit clears.
 */
using System;
using UnityEngine;

public class WndMasterInfo : SocialWnd
{
	private const float zOff = -20f;

	public ViewPlayerBaseInfo ViewBase;

	public ViewPlayerFlagInfo ViewFlag;

	public UICheckbox[] ckSwitch;

	public static bool mIsMove;

	public static GameObject mGo;

	private void Start()
	{
		// The shared sub panel is created only once.
		if (Unit.goTemp == null)
		{
			Unit.CreateSubPanel(base.gameObject);
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// The first checked box decides: "ckBase" shows the base view and "ckFlag" the flag view. If
	/// no box is checked, both keep their current state.
	/// </summary>
	private void OnActivate(bool bActive)
	{
		if (bActive)
		{
			UICheckbox[] array = this.ckSwitch;
			foreach (UICheckbox uICheckbox in array)
			{
				if (uICheckbox.isChecked)
				{
					this.ViewBase.gameObject.SetActive(uICheckbox.name == "ckBase");
					this.ViewFlag.gameObject.SetActive(uICheckbox.name == "ckFlag");
					break;
				}
			}
		}
	}

	public void Init(PVPUserInfo userInfo)
	{
		// Both views are activated first because ViewPlayerBaseInfo.Init finds the slider labels
		// with GetComponentInChildren, which skips inactive objects.
		this.ViewBase.gameObject.SetActive(true);
		this.ViewFlag.gameObject.SetActive(true);
		this.ViewBase.Init(ref userInfo);
		this.ViewFlag.Init(ref userInfo);
		this.OnActivate(true);
	}

	public static void Create(PVPUserInfo userInfo = default(PVPUserInfo), GameObject parent = null, AssetBundleLoader.DelegateAdded onAdded = null)
	{
		if (WndMasterInfo.mGo == null)
		{
			if (parent == null)
			{
				// The parent falls back from MasterWnd2 to MasterWnd to WndBase; if none exists,
				// no window is created.
				if (MasterWnd2.InstanceEx != null)
				{
					parent = MasterWnd2.InstanceEx.gameObject;
				}
				else if (MasterWnd.Wnd != null)
				{
					parent = MasterWnd.Wnd.gameObject;
				}
				else
				{
					if (!(WndBase.wnd != null))
					{
						return;
					}
					parent = WndBase.wnd.gameObject;
				}
			}
			SocialWnd.CreateFixed("Social/WndMasterInfo", parent, userInfo, delegate(GameObject go)
			{
				WndMasterInfo.mGo = go;
				// z -20 matches zOff.
				go.transform.localPosition = new Vector3(0f, 0f, -20f);
				WndMasterInfo.mGo.GetComponent<WndMasterInfo>().Init(userInfo);
				if (onAdded != null)
				{
					onAdded(go);
				}
			});
		}
	}

	public static void Show(float offset_x = 0f, PVPUserInfo data = default(PVPUserInfo))
	{
		if (WndMasterInfo.mGo == null)
		{
			SocialWnd.Create("Social/WndMasterInfo", true, offset_x, delegate(GameObject go)
			{
				WndMasterInfo.mGo = go;
				WndMasterInfo.mGo.transform.localPosition = new Vector3(0f, 0f, -20f);
				TweenPosition component = WndMasterInfo.mGo.GetComponent<TweenPosition>();
				WndMasterInfo.mGo.GetComponent<WndMasterInfo>().Init(data);
				if (component)
				{
					// The tween starts where the window now sits and ends 3 units further along
					// negative z than its set target.
					component.from = WndMasterInfo.mGo.transform.localPosition;
					component.to += new Vector3(0f, 0f, -3f);
				}
			});
		}
		else
		{
			WndMasterInfo.mGo.GetComponent<WndMasterInfo>().Init(data);
		}
	}

	public static void SendMessage(uint userID, bool flag = false)
	{
		CMD_G_ANOTHER_ARG cMD_G_ANOTHER_ARG = new CMD_G_ANOTHER_ARG();
		cMD_G_ANOTHER_ARG.dwUserID = PlayerInfo.m_dwGameID;
		cMD_G_ANOTHER_ARG.dwAnotherID = userID;
		byte[] buf = Converter.Struct2Bytes<CMD_G_ANOTHER_ARG>(cMD_G_ANOTHER_ARG);
		HandleGameNetMessage.SendNetData(buf, CMD_GAME.MAIN_G_MASTER_EVENT_CITY, CMD_GAME.SUB_G_MASTER_ANOTHER_INFO);
		// The flag is stored when the request is sent, before any reply arrives.
		WndMasterInfo.mIsMove = flag;
	}

	public override void OnButtonExit(GameObject go)
	{
		// Cleared on exit; any open tip is hidden after the base exit runs.
		WndMasterInfo.mIsMove = false;
		base.OnButtonExit(go);
		BaseTip.Hide(null);
	}
}
