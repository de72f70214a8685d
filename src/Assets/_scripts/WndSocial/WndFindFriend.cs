/*
 * A small dialog that adds a friend or a blacklist entry by typed name. Show loads the prefab
 * under WndSocial/Panel, replaces any earlier instance kept in the static wnd, and calls Init,
 * which stores the type and sets the title. Start wires the three buttons to methods by name. The
 * left button sends the request and closes the dialog; the right and exit buttons only close it.
 */
using System;
using UnityEngine;

public class WndFindFriend : BaseWnd
{
	public UILabel mLabelTitle;

	public UIInput mInput;

	public GameObject mButtonRight;

	public GameObject mButtonLeft;

	public GameObject mButtonExit;

	private SocialType mType;

	public static GameObject wnd;

	private void Start()
	{
		// The strings must match the method names below.
		GlobalMethod.RegistObjectMessage(this.mButtonLeft, base.gameObject, "ButtonLeft", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(this.mButtonRight, base.gameObject, "ButtonRight", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(this.mButtonExit, base.gameObject, "ButtonExit", UIButtonMessage.Trigger.OnClick, true);
	}

	private void Update()
	{
	}

	public void Init(SocialType type)
	{
		this.mType = type;
		if (type == SocialType.BlackList)
		{
			this.mLabelTitle.text = "添加黑名单";
		}
		else
		{
			this.mLabelTitle.text = "添加好友";
		}
	}

	private void ButtonLeft()
	{
		if (this.mType == SocialType.BlackList)
		{
			// Sends user ID 0 together with the text shown in the input's label.
			SocialData.SendAddBackList(0u, this.mInput.label.text);
		}
		else
		{
			SocialData.SendAddFriend(0u, this.mInput.label.text);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void ButtonRight()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void ButtonExit()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public static void Show(SocialType type = SocialType.Friend)
	{
		AssetBundleLoader.AddChild(GameObject.Find("WndSocial/Panel"), "DynamicPrefabs/Social/WndFindFriend", null, delegate(GameObject go)
		{
			// Only one dialog is kept: an earlier one is destroyed before the new one is stored.
			if (WndFindFriend.wnd != null)
			{
				UnityEngine.Object.Destroy(WndFindFriend.wnd);
				WndFindFriend.wnd = null;
			}
			WndFindFriend.wnd = go;
			WndFindFriend.wnd.name = "WndFindFriend";
			WndFindFriend component = WndFindFriend.wnd.GetComponent<WndFindFriend>();
			if (component != null)
			{
				component.Init(type);
			}
		});
	}
}
