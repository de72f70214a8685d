/*
 * A queued modal message box whose text, buttons and callbacks all come from a single string and a
 * Param object. The string is split on '\0' into title, content, left button text and right button
 * text. Each button either sends a Unity message to a target object or calls a DelegateDlg, and
 * the box then closes. Styles from F_OK onward behave like their counterparts six places earlier
 * but always open at once. LACK style builds a list of missing requirements from a LackRes array.
 * AdjustLayout then stacks the visible sections and sizes the background around them.
 */
using UnityEngine;
using System;

public class MessageBox : PopupWnd {
	public delegate void DelegateDlg();

	/// <summary>
	/// Values 0–5 are the base styles and 6–9 are the F_ forms; subtracting 6 maps each F_ form to
	/// its base, for example F_ERR (9) to ERR (3). Create opens NONE and every F_ style immediately
	/// because their values are 5 or more.
	/// </summary>
	public enum MB {
		OK,
		YN,
		CONFIRM,
		ERR,
		LACK,
		NONE,
		F_OK,
		F_YN,
		F_CONFIRM,
		F_ERR,
	};
	
	private MB mStyle = MB.YN;
	private string mSkin = "UIGeneric";

	public static bool bCompleted = false;
	/// <summary>
	/// Remembers the prompt checkbox state for each title. Show uses it to skip a YN box whose
	/// title was already checked.
	/// </summary>
	public static StrMap<bool> dictWhether = new StrMap<bool>();
	
	GameObject goL;
	string funcL;
	/// <summary>
	/// Left-button argument. In LACK style it holds the LackRes array that GenerateLackPanel reads.
	/// </summary>
	object paramL;
	GameObject goR;
	string funcR;
	object paramR;
	DelegateDlg onLeft;
	DelegateDlg onRight;

	#region UI items
	public UISlicedSprite spBlocker;
	public GameObject goWindow;
	public GameObject ButtonClose;
	public GameObject ButtonOK;
	public GameObject ButtonCancel;
	public GameObject Waiting;
	public EventBlocker Blocker;
	public UISlicedSprite spBg;
	public UILabelEx lbTitle;
	public GameObject goLack;
	public UILabelEx lbContent;
	public UICheckbox ckPrompt;
	#endregion
	public string Title {
		get {
			return lbTitle.Text;
		}
		set {
			lbTitle.Text = value;
		}
	}
	
	public string Content {
		get {
			return lbContent.Text;
		}
		set {
			lbContent.Text = value;
		}
	}
	
	public string txtBtnL {
		set {
			ButtonOK.GetComponentInChildren<UILabelEx>().Text = value;
		}
	}
	
	public string txtBtnR {
		set {
			ButtonCancel.GetComponentInChildren<UILabelEx>().Text = value;
		}
	}
	
	public MB Style {
		get {
			return mStyle;
		}
		set {
			mStyle = value;
			// Maps the F_ styles onto their base cases before choosing which parts to show.
			switch (mStyle < (MB)6 ? mStyle : (mStyle - 6)) {

			case MB.NONE:
				ButtonOK.SetActive(false);
				ButtonCancel.SetActive(false);
				Waiting.SetActive(true);
				ckPrompt.gameObject.SetActive(false);
				break;

			case MB.OK:
			case MB.ERR:
				ButtonCancel.SetActive(false);
				Waiting.SetActive(false);
				ckPrompt.gameObject.SetActive(false);
				// A lone OK button is centred by moving it to x = 0.
				ButtonOK.transform.localPosition = new Vector3(
					0,
					ButtonOK.transform.localPosition.y,
					ButtonOK.transform.localPosition.z);
				break;

			case MB.LACK:
				ButtonOK.SetActive(false);
				ButtonCancel.SetActive(false);
				Waiting.SetActive(false);
				ckPrompt.gameObject.SetActive(false);
				// Clicking outside the box closes it, since LACK style has no buttons.
				Blocker.m_evb = EventBlocker.EventBlockType.Cancel;
				Blocker.target = gameObject;
				Blocker.callWhenClosed = "OnClose";
				AssetBundleLoader.LoadPrefab(
					"DynamicPrefabs/UIUnit/LackObj",
					delegate(GameObject go){
						// The row prefab is loaded before the rows are built, because
						// GenerateLackPanel adds LackObj children synchronously.
						GenerateLackPanel();
					});
				break;

			case MB.YN:
				Waiting.SetActive(false);
				ckPrompt.gameObject.SetActive(true);
				break;

			case MB.CONFIRM:
				Waiting.SetActive(false);
				ckPrompt.gameObject.SetActive(false);
				break;

			default:
				Debug.LogError("Error MessageBox Type!!");
				break;
			}
		}
	}

	public string Skin {
		set {

			mSkin = value;
			switch (mSkin) {

			case "UIGeneric":
				break;
				
			default:
				break;
			}
		}
	}

	void Start() {
	}
	
	void Update() {
		if (Waiting.activeInHierarchy) {
			// Spins the waiting icon by 14 degrees about z on every frame while it is visible.
			Waiting.transform.Rotate(new Vector3(0f, 0f, -14f));
		}
	}

	void OnActivate(bool bCheck) {
		// Stores the checkbox state under the current title, adding the key the first time it is
		// seen.
		if (!dictWhether.ContainsKey(lbTitle.Text)) {
			dictWhether.Add(lbTitle.Text, bCheck);
		} else {
			dictWhether[lbTitle.Text] = bCheck;
		}
	}

	void GenerateLackPanel() {
		CMD_G_MasterData md = PlayerData.MyData.GetData<CMD_G_MasterData>(1);
		// Uses an empty team record when the player has no clan, so a team-grade row then shows
		// only the requirement count.
		CMD_G_FightTeamBase fb = (ClanData.MyData != null) ? ClanData.MyData.GetData<CMD_G_FightTeamBase>(2) : new CMD_G_FightTeamBase();
		LackRes[] lackReses = (LackRes[])paramL;
		int num = 0;
		for (int i = 0; i < lackReses.Length; i ++) {
			// Entries whose ID is 0 create no row and do not advance num, so they leave no gap.
			if (lackReses[i].iID == 0)
				continue;
			GameObject oneLack = AssetBundleLoader.AddChild(
				"DynamicPrefabs/UIUnit/LackObj", goLack);
			Transform trans = oneLack.transform;
			UISprite spBack = trans.Find("bg").GetComponent<UISprite>();
			UISprite spIcon = trans.Find("ico").GetComponent<UISprite>();
			UILabelEx lbText = trans.GetComponentInChildren<UILabelEx>();
			// Each row starts with an invisible border and empty text; only item rows make the
			// border visible.
			spBack.alpha = 0;
			lbText.Text = string.Empty;
			switch ((GuideLack.ELackType)lackReses[i].iType) {
				
			case GuideLack.ELackType.ELT_RES:
				int resID = lackReses[i].iID;
				AssetBundleLoader.LoadAtlas(
					"Atlas/UI/UICommon",
					spIcon,
					(atlas, sp) => {
					string iName = CRes.dictIconName[0];
					CRes.dictIconName.TryGetValue(resID, out iName);
					sp.spriteName = iName;
				});
				lbText.Text = "x " + lackReses[i].iCount.ToString();
				break;

			case GuideLack.ELackType.ELT_TALENT:
				spIcon.gameObject.SetActive(false);
				lbText.Text = UILabelEx.Format("激活神器[00FF00]【{0}】[-]", Talent.GetNameByID(lackReses[i].iID));
				break;

			case GuideLack.ELackType.ELT_ITEM:
				G_ItemBase itBase = Item.GetBase(lackReses[i].iID);
				AssetBundleLoader.LoadAtlas(
					"DynamicPrefabs/Icon/ICOItem",
					spIcon,
					(atlas, sp) => {
					sp.spriteName = Converter.RealTrim(ref itBase.szIcon); 
				});
				lbText.Text = Item.QuoteName(ref itBase, lackReses[i].iCount);
				spBack.spriteName = Item.ItemQualityBorder[itBase.iQuality];
				spBack.alpha = 1;
				break;

			case GuideLack.ELackType.ELT_BUILD:
				BuildingDataInfo bdInfo = BuildingManager.GetBuildingData(lackReses[i].iID);
				bdInfo.GetBuildingAtlas(
					delegate(object atlas) {
					spIcon.atlas = (UIAtlas)atlas;
					},-1);
			// For building, grade and army rows, iCount is a level increase that is added to the
			// current level and written back into the array element. For example, level 20 with
			// iCount 3 shows and stores 23.
			lackReses[i].iCount += bdInfo.iBuildingGrade;
				lbText.Text = UILabelEx.Format("[00FF00]【{0}】[-]等级{1}", bdInfo.strBuildingName, lackReses[i].iCount);
				break;
				
			case GuideLack.ELackType.ELT_GRADE:
				if (lackReses[i].iID == 1) {
					AssetBundleLoader.LoadAtlas(
						"DynamicPrefabs/BattleUnitAvatar/tx_" + TownMain.MasterInfo.iOccupation,
						spIcon);
					lackReses[i].iCount += md.iGrade;
					lbText.Text = UILabelEx.Format("等级{0}", lackReses[i].iCount);
				} else if (lackReses[i].iID == 2) {
					spIcon.gameObject.SetActive(false);
					lackReses[i].iCount += fb.iGrade;
					lbText.Text = UILabelEx.Format("战队等级{0}", lackReses[i].iCount);
				}
				break;

			case GuideLack.ELackType.ELT_ARMY:
				G_Army sd = new G_Army();
				ScriptInfo.GetArmyBase(lackReses[i].iID, ref sd);
				AssetBundleLoader.LoadAtlas(
					"DynamicPrefabs/BattleUnitAvatar/tx_" + Converter.RealTrim(ref sd.cResource),
					spIcon);
				lackReses[i].iCount += PlayerData.MyData.GetData<CMD_G_ArmyInfo>(8, lackReses[i].iID).iArmyGrade;
				lbText.Text = UILabelEx.Format("等级{0}", lackReses[i].iCount);
				break;

			}

			if (spIcon.gameObject.activeInHierarchy) {
				// A visible border means an item row: the icon is scaled to the border sprite's
				// inner rectangle, measured against the border's width.
				if (spBack.alpha == 0)
					GlobalMethod.ScaleSprite(spIcon, 0, 30);
				else {
					Rect spBackInner = spBack.sprite.inner;
					float resize = spBack.cachedTransform.localScale.x / spBackInner.width;
					spIcon.cachedTransform.localScale = new Vector3(
						spBackInner.width * resize,
						spBackInner.height * resize,
						1
						);
				}
				// Places the label 5 units right of the border and centres it vertically. A border
				// 40 high with a 20-size font gives y = -10.
				lbText.transform.localPosition = new Vector3(spBack.cachedTransform.localScale.x + 5, -(spBack.cachedTransform.localScale.y - lbText.font.size) / 2, -1);
			} else {
				lbText.transform.localPosition = new Vector3(0, 0, -1);
			}

			// Each row is centred horizontally by half its width and stacked 40 units below the
			// previous one.
			Bounds bd = NGUIMath.CalculateRelativeWidgetBounds(goLack.transform, oneLack.transform);
			oneLack.transform.localPosition = new Vector3(
				-bd.size.x / 2,
				-num * 40,
				-1);
			num ++;
		}
	}

	protected override void OnDestroy() {
		base.OnDestroy();
	}
	
	protected override void Init(object param) {
		Param p = param as Param;
		if (p != null) {
			Skin = p.skin;
			Title = p.title;
			Content = p.text;
			txtBtnL = p.txtL;
			txtBtnR = p.txtR;
			goL = p.goL;
			funcL = p.funcL;
			paramL = p.paramL;
			goR = p.goR;
			funcR = p.funcR;
			paramR = p.paramR;
			// Style is set last because LACK style starts building rows that read paramL, and
			// because OK/ERR move buttons whose text is already set.
			Style = p.style;
		}

		// Layout runs after all text and visibility are set, since it measures the sections;
		// base.Init then names the object and opens it.
		AdjustLayout();
		base.Init(param);
	}

	void OnButtonOK() {
		if (goL != null && funcL != null) {
			// A target object and method name take priority over a delegate; with neither, the box
			// just closes.
			goL.SendMessage(funcL, paramL);
		} else if (paramL is DelegateDlg) {
			(paramL as DelegateDlg)();
		}
		OnClose();
	}

	void OnButtonCancel() {
		if (goR != null && funcR != null) {
			goR.SendMessage(funcR, paramR);
		} else if (paramR is DelegateDlg) {
			(paramR as DelegateDlg)();
		}
		OnClose();
	}

	protected override void OnOpenSound() {
		// NONE is silent, ERR and LACK play the error sound, and the rest play the open sound,
		// with F_ styles mapped as in Style.
		switch (Style < (MB)6 ? Style : (Style - 6)) {
		case MB.NONE:
			break;
		case MB.OK:
		case MB.YN:
		case MB.CONFIRM:
			AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_OPEN, AudioMain.STYLE.New);
			break;
		case MB.ERR:
		case MB.LACK:
			AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_ERROR, AudioMain.STYLE.New);
			break;
		}
	}

	/// <summary>
	/// Reskins the background and both buttons by fixed child paths, using one sprite name for both
	/// buttons.
	/// </summary>
	public void SetStyle(UIAtlas atlas, string background, string button) {
		UISprite sp = transform.FindChild("Bg").GetComponent<UISprite>();
		sp.atlas = atlas;
		sp.spriteName = background;
		
		sp = transform.FindChild("Wnd/btnLeft/Background").GetComponent<UISprite>();
		sp.atlas = atlas;
		sp.spriteName = button;
		
		sp = transform.FindChild("Wnd/btnRight/Background").GetComponent<UISprite>();
		sp.atlas = atlas;
		sp.spriteName = button;
	}

	public void SetLeftButtonText(string button)
	{
		UILabelEx lbl = transform.FindChild("Wnd/btnLeft/Label").GetComponent<UILabelEx>();
		lbl.Text = button;
	}

	//AdjustLayout is organizing the children of MessageBox runtimely
	public void AdjustLayout() {
		// Sections are stacked in this order, top to bottom. A section with zero height takes no
		// space.
		Transform[] arrTrans = new Transform[]{
			lbTitle.cachedTransform.parent,
			goLack.transform,
			lbContent.cachedTransform.parent,
			ckPrompt.transform,
		};
		Vector3 v3Bg = spBg.cachedTransform.localScale;
		// Height starts at the background's top border and grows by each section's height plus 5.
		// With a top border of 20, a title of 30 and content of 60, the title sits at -20, the
		// content at -55, and the running height becomes 120.
		v3Bg.y = spBg.border.y;
		spBg.cachedTransform.localScale = v3Bg;
		foreach (Transform t in arrTrans) {
			Vector3 v = t.localPosition;
			v.y = -v3Bg.y;
			Bounds bd = NGUIMath.CalculateRelativeWidgetBounds(t);
			t.localPosition = v;
			if (bd.size.y > 0) v3Bg.y += bd.size.y + 5;
		}
		// The buttons are centred on a band as tall as the OK button, and both share the same y.
		if (ButtonOK.activeInHierarchy || ButtonCancel.activeInHierarchy) {
			Bounds bdBtn = NGUIMath.CalculateRelativeWidgetBounds(ButtonOK.transform);
			v3Bg.y += bdBtn.size.y/2;
			ButtonOK.transform.localPosition = new Vector3(
				ButtonOK.transform.localPosition.x,
				-v3Bg.y,
				ButtonOK.transform.localPosition.z);
			ButtonCancel.transform.localPosition = new Vector3(
				ButtonCancel.transform.localPosition.x,
				-v3Bg.y,
				ButtonCancel.transform.localPosition.z);
			v3Bg.y += bdBtn.size.y/2;
		}
		v3Bg.y += spBg.border.w;
		spBg.cachedTransform.localScale = v3Bg;
		// Raising the window by half its total height centres it vertically around its parent
		// origin.
		transform.localPosition = new Vector3(
			transform.localPosition.x,
			v3Bg.y/2,
			transform.localPosition.z);

		// The close button is shown only for this exact recharge prompt text.
		if (Content == "您的钻石不足，是否进行充值？")
			ButtonClose.gameObject.SetActive(true);
		else
			ButtonClose.SetActive(false);
	}

	private class Param {
		public string skin;
		public MB style;
		public string title;
		public string text;
		public string txtL;
		public string txtR;
		public GameObject goL;
		public string funcL;
		public object paramL;
		public GameObject goR;
		public string funcR;
		public object paramR;
		public Param(string skin,
		             MB style,
		             string str,
		             GameObject goL = null,
		             string funcL = null,
		             object paramL = null,
		             GameObject goR = null,
		             string funcR = null,
		             object paramR = null) {
			this.skin = skin;
			this.style = style;
			this.goL = goL;
			this.funcL = funcL;
			this.paramL = paramL;
			this.goR = goR;
			this.funcR = funcR;
			this.paramR = paramR;

			// For example, "钻石不足\0您的钻石不足，是否进行充值？\0充值" gives a title, a content line, a left button
			// reading "充值" and the default right text "取消".
			string[] strs = str.Split('\0');

			title = strs.Length > 0 ? strs[0] : string.Empty;
			text = strs.Length > 1 ? strs[1] : string.Empty;
			txtL = (strs.Length > 2 && !string.IsNullOrEmpty(strs[2])) ? strs[2] : "确定";
			txtR = (strs.Length > 3 && !string.IsNullOrEmpty(strs[3])) ? strs[3] : "取消";
		}
	}

	public static void ShowAlert(string str, DelegateDlg delegateLeft, DelegateDlg delegateRight){
		// Uses the UICommon skin and CONFIRM style, and always bypasses the queue.
		Param param = new Param("UICommon", MB.CONFIRM, str, null, null, delegateLeft, null, null, delegateRight);
		Create("DynamicPrefabs/WindowPrefab/MessageBox", param, true);
	}

	public static void Show(MB style, string str, DelegateDlg delegateLeft, DelegateDlg delegateRight) {
		Show(style, str, null, null, delegateLeft, null, null, delegateRight);
	}

	public static void Show(MB style,
	                        string str,
	                        GameObject recvL = null,
	                        string funcL = null,
	                        object paramL = null,
	                        GameObject recvR = null,
	                        string funcR = null,
	                        object paramR = null) {
		Param param = new Param("UIGeneric", style, str, recvL, funcL, paramL, recvR, funcR, paramR);
		bool bChecked;
		// A YN box is skipped, and its left action runs at once, when cost alerts are off or its
		// title was remembered as checked.
		if(param.style == MB.YN  && ( !Setting.CostAlert ||( (dictWhether.TryGetValue(param.title, out bChecked)) && bChecked)))
		{
			if (param.goL != null && param.funcL != null)
				param.goL.SendMessage(param.funcL, param.paramL);
			else if (param.paramL is DelegateDlg)
				(param.paramL as DelegateDlg)();
		}
		else
		{
		Create("DynamicPrefabs/WindowPrefab/MessageBox", param, (int)param.style >= 5);
		}
	}

	public static void ShosLackDiamond(string str) {
		// ERR style hides the cancel button, so the only action sends OpenMasterWnd with
		// "WndCharge" to the main UI.
		Show(MB.ERR, str + "\0" + "您的钻石不足，是否进行充值？\0充值",
		     MainUI.Singleton.gameObject, "OpenMasterWnd", "WndCharge");
	}

	public static void ShosLackDiamond(int iLack) {
		ShosLackDiamond("缺少 " + iLack + "钻石");
	}
	
	public static void ShowLackPanel(ref LackRes[] reses) {
		// The requirement array travels as the left-button parameter; with no target or delegate,
		// the box only closes.
		Show(MB.LACK, "[FF0000]缺少以下条件[-]\0" + "[00FF00][-]",
		     null, null, reses);
	}

	public static bool CheckDiamond(int need) {
		// Returns false and prompts a recharge when diamonds are short. A plain OK box is used
		// when no main UI exists to open the charge window.
		if (TownMain.MasterInfo.iDiamond < need) {
			MainUI main = MainUI.Singleton;
			if (main != null)
				MessageBox.Show(MessageBox.MB.CONFIRM, "钻石不足\0您的钻石不足，是否进行充值？\0充值", main.gameObject, "OpenMasterWnd", "WndCharge");
			else
				MessageBox.Show(MessageBox.MB.OK, "钻石不足");
			return false;
		}
		return true;
	}
}
