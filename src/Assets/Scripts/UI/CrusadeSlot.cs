/*
 * A battle-roster slot holding one clan member, draggable only by the clan leader. In a
 * ClanWndView whose user is not the leader, movement is turned off and the drag scale is zero. A
 * drag attempted without permission shows a toast, at most once every five seconds across all
 * instances. ReleaseItem picks a result by what the drop landed on: another CrusadeSlot swaps the
 * two members; a queue slot or the drag panel sends the member back to their queue slot; anything
 * else returns the member here. The leader (boss) cannot be sent back to the queue.
 */
using UnityEngine;

public class CrusadeSlot : Slot<ClanMember, CLI_ClanMember> {
	public UILabel lbName;
	public UILabel lbPower;
	
	void Awake() {
		dragObj = gameObject.AddComponent<UIDragObject>();
		dragObj.dragEffect = UIDragObject.DragEffect.None;
		dragObj.momentumAmount = 0;
		dragObj.scale = Vector3.one;
		// This offset positions the member object inside the slot.
		ObjPosition = new Vector3(0, 40, 0);
		
		var wndOne = MasterWnd.Wnd as ClanWndView;
		// In any other window type wndOne is null, so the defaults above stay and dragging remains
		// enabled.
		if(wndOne && !wndOne.IsClanLeader) 
		{
			MvToggle = MoveToggle.None;
			dragObj.scale = Vector3.zero;
		}
	}
	const float ToastInterval = 5.0f;
	/// <summary>
	/// This is static, so one throttle covers every CrusadeSlot. With a toast at time 10.0, the
	/// next one can only appear once Time.time passes 15.0.
	/// </summary>
	private static float lastToastTime = 0;
	
	void Start () {
		lbName.text = string.Empty;
		lbPower.text = string.Empty;
	}
	
	void Update () {
	}
	
	protected override void OnDrag(Vector2 delta) {
		float nTime = Time.time;
		if (lastToastTime + ToastInterval < nTime && MvToggle == MoveToggle.None) {
			lastToastTime = nTime;
			
			Toast.Show("你不是队长，无法进行出战操作", null, "DynamicPrefabs/UIToast/Toast");
		}
		
		base.OnDrag(delta);
		// If the base drag left the slot empty, the member was taken out, so the labels are
		// cleared to match.
		if(Obj==null) {
			lbName.text = string.Empty;
			lbPower.text = string.Empty;
		}
	}
	
	//Slots should not be disabled.
	public override void Toggle(bool bToggle) {
	}

	//获取物品资源字串
	public override string strObj {
		get {
			return "DynamicPrefabs/UIUnit/ClanMember";
		}
	}
	
	//Called by Unit, when put an Unit to its collider
	protected override void ReleaseItem(ClanMember obj, Collider col) {
		GameObject go = null == col ? null : col.gameObject;
		var slot = null == go ? null : go.GetComponent<CrusadeSlot>();
		var mslot = null == go ? null : go.GetComponent<ClanMemberSlot>();
		var dragPanel = null == go ? null : go.GetComponent<UIDragPanelContents>();

		// 两个出战槽位的交换
		if(null != slot) {
			// To swap, the target's current member (if any) is moved here first, and then the
			// dragged member is placed in the target.
			if ( slot.Obj)
				PutObj(slot.Obj);
			
			slot.PutObj(obj);
		}
		// 出战槽移到队列槽
		else if (null != mslot) {
			var data = ClanData.GetInstance(obj.Data.ClanID);
			var fightTeamBase = data.GetData<CMD_G_FightTeamBase>(2);
			
			// Any member other than the clan boss may leave the roster. The boss is bounced back
			// into this slot with a toast.
			if(fightTeamBase.dwBossUID != obj.Data.UserID) {
				
				var wndOne = MasterWnd.Wnd as ClanViewCrusade;
				if(wndOne) {
					// The member goes to their own queue slot, found by user ID, not to the queue
					// slot they were dropped on.
					mslot = wndOne.FindSlot(obj.Data.UserID);
					if(mslot)
						mslot.PutObj(obj);
				}
			} else {
				Toast.Show("队长必须出战", null, "DynamicPrefabs/UIToast/Toast");
				PutObj(obj);
			}
		}
		// 出战槽的上、下移动
		else if(null != dragPanel) {
			var wndOne = MasterWnd.Wnd as ClanViewCrusade;
			if(wndOne) {
				mslot = wndOne.FindSlot(obj.Data.UserID);
				if(mslot)
					mslot.PutObj(obj);
			}
		}
		else
			PutObj(obj);
	}
	
	public override void AddObj(CLI_ClanMember data, GameObject parent = null) {
		base.AddObj(data, parent);
		CMD_G_FightTeamMember member = ClanData.GetInstance(data.ClanID).GetData<CMD_G_FightTeamMember>(
		6, (long)data.UserID);
		// The brackets are NGUI colour codes: the name is drawn in one colour, and the power label
		// and its value in two others.
		lbName.text =  "[FFEEAC]" + member.cNickName + "[-]";
		lbPower.text = "[692A00]战斗力：[-][0E7300]" + member.iFightingPower + "[-]";
	}
}
