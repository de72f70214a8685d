/*
 * A slot for elm items in the elm/bag windows. Only under ElmWndPower does it get double-click
 * handling, and a long-press starts a drag. The static focusSlot marks the single slot in devour
 * mode; while it is set, long-press moves and double-click equips are refused. A drop on another
 * active ElmSlot sends an equip request to the server. A drop on another kind of ItemSlot copies
 * the item there and locks this slot to it, disabling this slot's collider until UnLockElm.
 * Clicking a disabled slot shows either the flag level that unlocks it (FlagSlot) or a diamond
 * offer to expand the bag.
 */
using UnityEngine;

public class ElmSlot : ItemSlot {
	
	protected const float ToastInterval = 5.0f;
	protected static float lastToastTime = 0;
	public int elmIndex;
	protected UICheckbox check;
	protected UISprite spLock;
	private ItemSlot lockSlot;
	/// <summary>
	/// At most one slot is focused at a time. Focus and UnFocus maintain it, and OnDestroy clears
	/// it.
	/// </summary>
	protected static ElmSlot focusSlot;

	public static ElmSlot FocusSlot{
		get{return focusSlot;}
	}

	public bool isChecked{
		get{return check.isChecked;}
		set{check.isChecked = value;}
	}

	public bool isCheckable{
		get{return check.gameObject.activeSelf;}
		set{check.gameObject.SetActive(value);}
	}

	public ItemSlot isLock{
		get{return lockSlot;}
		set{
			lockSlot = value;
			// A locked slot has its collider turned off, so it takes no clicks or drops until the
			// lock is cleared.
			GlobalMethod.SetColliderEnable(gameObject, null==lockSlot);
        }
	}


	void Awake () {
		dragObj = gameObject.AddComponent<UIDragObject>();
		if(MasterWnd.Wnd is ElmWndPower)
			gameObject.AddComponent<Doubleclick>();
		else
			MvToggle = MoveToggle.None;
		gameObject.AddComponent<Longpress>();
		UISwitchablePanel sPanel = cachedTransform.parent.GetComponent<UISwitchablePanel>();
		if(sPanel)
			gameObject.AddComponent<UISwitchPanelContants>().switchablePanel = sPanel;
		dragObj.dragEffect = UIDragObject.DragEffect.None;
		dragObj.momentumAmount = 0;
		// A zero drag scale keeps the object from following the pointer through UIDragObject
		// itself.
		dragObj.scale = Vector3.zero;
		MvToggle = MoveToggle.OnLongpressed;

		check = cachedTransform.Find("check").GetComponent<UICheckbox>();
		check.gameObject.SetActive(false);
		// The checkbox reports its state changes to this object, which arrive in OnActivate.
		check.eventReceiver = gameObject;
	}
	
	void Start () {
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		// This stops the static field from pointing at a destroyed slot.
		if(focusSlot == this)
			focusSlot = null;
	}

	private void EquipElmMarrow(ElmSlot elmSlot) {
		var wnd = MasterWnd.Wnd as ElmWndPower;
		if(wnd) {
			var type = wnd.getFlagType();
	        CMD_G_EquipElm packet = new CMD_G_EquipElm();
	        packet.dwUserID = PlayerData.MyData.UserID;
	        packet.iType = type;
	        // Both slot indices are encoded with the flag type of the current window before they
	        // are sent.
	        packet.iSlotFrom = ElmWndPower.EncodeElmIndex(type, elmIndex);
	        packet.iSlotTo = ElmWndPower.EncodeElmIndex(type, elmSlot.elmIndex);
	        ElmPowerEventSender.Sender.SendEquipElement(packet);
		}
	}
	
	private void EatElm(ElmSlot elmSlot) {
		var wnd = MasterWnd.Wnd as ElmWndPower;

		if(wnd) {
			var type = wnd.getFlagType();
			CMD_G_EatElm packet = new CMD_G_EatElm();
			packet.dwUserID = PlayerData.MyData.UserID;
			// This slot is the source of the devour and the target slot is the destination.
			packet.iIdxSrc = ElmWndPower.EncodeElmIndex(type, elmIndex);
			packet.iIdxDst = ElmWndPower.EncodeElmIndex(type, elmSlot.elmIndex);
			ElmPowerEventSender.Sender.SendEatElement(packet);
		}
	}
	
	private void LockElm(ItemSlot slot) {
		isLock = slot;
	}
	
	public void UnLockElm() {
		// This requires a current lock; it clears the copy held by the locking slot, then
		// re-enables this slot's collider.
		isLock.RemoveObj();
		isLock = null;
		BaseTip.Hide();
	}
	
	//Button receve event.
	private void OnActivate(bool bChecked) {
		isChecked = bChecked;
	}
	
	protected override void OnLongpress () {
		// Unity's bool conversion treats a destroyed focus slot as absent.
		if(!focusSlot) 
			base.OnLongpress();
		else {
			float nTime = Time.time;
			// This shares the static toast throttle with FlagSlot, so the two never toast within
			// five seconds of each other.
			if (lastToastTime + ToastInterval < nTime) {
				lastToastTime = nTime;
				
			Toast.Show("吞噬模式中，不允许移动纹章或微粒", null, "DynamicPrefabs/UIToast/Toast");
			}
		}
	}

	void ShowTips() {
		if(Obj != null){
			BaseTip.Hide();
			Obj.ToolTip(Unit.goTemp, cachedTransform, true);
		}
		GuideArrow.Continue();
	}
	
	protected override void OnClick()
	{
		if(bActivate) {
			Toggle(true);
			if(Obj){
				BaseTip.Hide();
				GuideArrow.Pause();
				// Delaying the tip by 0.2 s lets OnDoubleclick cancel it with CancelInvoke when
				// the click turns out to be a double click.
				Invoke("ShowTips", 0.2f);
			}
		}
		else if(this is FlagSlot) {
			// The loop walks the flag levels from 1 until the lookup returns 0 and reports the
			// first level whose nSlot matches this hole.
			for(int idx = 1; ; idx++) {
				G_BattleFlag bflag = new G_BattleFlag();
				if(ElmPowerStructs.G_GetBattleFlag(idx, ref bflag) == 0)
					break;
				if(bflag.nSlot == elmIndex) {
					Toast.Show(string.Format("解锁该孔位需要战旗提升至{0}级", bflag.iLevel),null,"DynamicPrefabs/UIToast/Toast");
					break;
				}
			}
		}else{
			var cmmd = PlayerData.MyData.GetData<CMD_G_MasterData>(1);
			G_ValueRange costRange = new G_ValueRange(), val = new G_ValueRange();
			ScriptInfo.GetValueRange(101, ref val);
			ScriptInfo.GetValueRange(1014, ref costRange);
			// The second argument is the expansion step, counted in groups of four slots. With a
			// base of 20 and 28 current slots it is (28-20)/4+1 = 3.
			int cost = ScriptMethod.G_CalcBagExpandCost((int)costRange.fMinVal,(cmmd.iElmSlot-(int)val.fMinVal)/4+1);
			// Cost is a negative diamond change; here it is kept no lower than costRange.fMaxVal.
			if(cost < (int)costRange.fMaxVal)
				cost = (int)costRange.fMaxVal;
			// Adding the negative cost to the diamond balance gives the balance after paying;
			// below zero means there are not enough diamonds.
			if(cmmd.iDiamond + cost<0){
				MessageBox.ShosLackDiamond("钻石不足");
			}else{
				string t = string.Format("扩展背包\0需要消耗{0}钻石, 确认扩展吗？\n" + 
				                         "[00ff00]本次扩充可增加{1}个背包格子[-]", 
				                          "[FF0000]" + (-cost) + "[-]", 4);
				MessageBox.Show(MessageBox.MB.CONFIRM,
				            t, MasterMessage.Instance.gameObject, "SendIncElmSlot");
			}
		}
		
		// This runs after every branch above, including for disabled slots.
		MasterWnd.ShowItemTip<ElmWndPower>(Obj);
	}

	private void OnDoubleclick() {
		CancelInvoke("ShowTips");
		BaseTip.Hide();
		var itm = Obj;
		if (itm != null) {
            G_ItemBase gb = itm.Base;
            // Only items of type 9 can be equipped by double click.
            if (gb.iTID == 9) {
                var wnd = MasterWnd.Wnd as ElmWndPower;
                if (wnd) {
					try{
					if(focusSlot)
						throw new ToastException("吞噬模式下不能进行该操作");
                    ElmSlot elmSlot = wnd.FindSlotToSwap(this);
                    if (elmSlot) {
                        EquipElmMarrow(elmSlot);
                    } else {
						Toast.Error(GSTR.dictErrorInfo, 30);
					}
					}catch(ToastException ex) {
						ex.Handle();
					}
				}
            }
        }
	}
	
	//Called by Unit, when put an Unit to its collider
	protected override void ReleaseItem(Item obj, Collider col) {
		var go = null == col ? null : col.gameObject;
		var slot = null == go ? null : go.GetComponent<ItemSlot>();
		var elmSlot = slot as ElmSlot;
		
		if(elmSlot){
			if(elmSlot!=this && elmSlot.bActivate) {
				EquipElmMarrow(elmSlot);
                // The dragged copy is destroyed and this slot is not refilled here.
                Destroy(obj.gameObject);
				return;
			}
		} else if(slot){
			// Equipped flag emblems cannot be locked, so they just return.
			if(this is FlagSlot)
				Toast.Show("不能锁定已装备的纹章", null, "DynamicPrefabs/UIToast/Toast");
			else {
				// The item is recreated in this slot, the dragged object moves into the target,
				// and then this slot is locked to that target.
				AddObj(obj.Data);
				slot.PutObj(obj);
				LockElm(slot);
				return;
			}
		}

        PutObj(obj);
	}
	public override void Enable (bool bEnable) {
		bActivate = bEnable;
		// The lock sprite is created once, on the first disable; later calls only show or hide it.
		if(!bEnable && !spLock) {
			spLock = NGUITools.AddSprite(gameObject, null, "win_suo");
			AssetBundleLoader.LoadAtlas("Atlas/UI/UIItemBorder", spLock, (UIAtlas atlas, UISprite sp)=>{
				sp.MakePixelPerfect();
				// z = -1 draws the lock in front of the slot contents.
				sp.cachedTransform.localPosition = new Vector3(0, 0, -1);
			});
		}
		if(spLock) {
			spLock.gameObject.SetActive(!bEnable);
		}
	}

	public void Focus (){
		if(focusSlot != this){
			// The previous focus's effect is removed before this slot takes over.
			UnFocus();
		}
		focusSlot = this;
		GlobalMethod.CreateEffectAnimation(gameObject, "DynamicPrefabs/UIEffects/ui_5026", "5026_", false, 1, "_UniqueAnimation");
	}
	public static void UnFocus() {
		if(focusSlot != null){
			GlobalMethod.DeleteEffectAnimation(focusSlot.gameObject);
			focusSlot = null;
		}
	}


}
