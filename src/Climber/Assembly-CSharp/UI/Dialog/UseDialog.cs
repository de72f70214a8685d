/*
 * Dialog for using a stack of a bag item, with plus, minus and max controls for the amount. A
 * single instance is kept in a static field and reused. Show loads the prefab, creates the
 * instance only the first time, then re-initialises it from the slot. Using the item sends the
 * item data with the chosen count through MasterMessage and closes the dialog.
 */
using UnityEngine;
using System;

public class UseDialog : BaseDlg {
	public UIImageButton btnUse;
	public UIButton btnMinus;
	public UIButton btnPlus;
	public UIButton btnMax;
	public Item item;
	public UILabel lbName;
	public UILabel lbDesc;
	public UIInput inputAmount;

	private int mAmount;
	/// <summary>
	/// The setter ignores any value outside 1..iCount instead of clamping it. With iCount 5 and an
	/// amount of 5, plus tries 6 and the amount stays 5; at 1, minus tries 0 and the amount stays
	/// 1.
	/// </summary>
	private int nAmount {
		get {
			return mAmount;
		}
		set {
			if (value > 0 && value <= item.Data.iCount) {
				mAmount = value;
				inputAmount.text = mAmount.ToString();
			}
		}
	}
	static UseDialog mInstance;
	
	// Use this for initialization
	void Start () {
		GlobalMethod.RegistObjectMessage(btnPlus.gameObject, gameObject, "OnButtonPlus");
		GlobalMethod.RegistObjectMessage(btnMinus.gameObject, gameObject, "OnButtonMinus");
		GlobalMethod.RegistObjectMessage(btnMax.gameObject, gameObject, "OnButtonMax");
		GlobalMethod.RegistObjectMessage(btnUse.gameObject, gameObject, "OnButtonUse");
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnButtonCancel() {
		// Clears the shared instance only when it is this dialog, so the next Show builds a fresh
		// one.
		if (mInstance == this)
			mInstance = null;
		OnClose();
	}

	void OnButtonPlus() {
		nAmount ++;
	}

	void OnButtonMinus() {
		nAmount --;
	}

	void OnButtonMax() {
		nAmount = item.Data.iCount;
	}

	void OnButtonUse() {
		CMD_G_ItemData data = new CMD_G_ItemData();
		data = item.Data;
		// Overwrites the count with the chosen amount before sending, so the message carries the
		// quantity to use rather than the stack size.
		data.iCount = nAmount;
		MasterMessage.Send("SendUseItem", data);
		OnButtonCancel();
	}

	void Init(BagSlot slot) {
		item.Init(slot.Obj.Data);
		// Blanks the stack count on the preview icon, and sets the amount back to 1 each time the
		// dialog is reused.
		item.lbCnt.text = string.Empty;
		G_ItemBase itBase = item.Base;
		Item.InitName(lbName, ref itBase);
		lbDesc.text = Item.ColorDesc(Converter.RealTrim(ref itBase.szDesc));
		nAmount = 1;
	}

	public static void Show(BagSlot slot) {
		// A null or destroyed slot converts to false through Unity's object truth test, so nothing
		// is loaded in that case.
		if (slot) {
			AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIDialog/UseDialog",
			                             delegate(GameObject go) {
				if (mInstance == null) {
					mInstance = NGUITools.AddChild(Unit.goTemp, go).GetComponent<UseDialog>();
				}
				mInstance.Init(slot);
				mInstance.OnOpen();
			});
		}
	}
}
