/*
 * A slot that shows one clan member: their name, grade and fighting power, plus a mark when their
 * user ID is in the player's own clan's elite list. Awake caches the mark, join button and label
 * and hides or clears them. AddObj fills them from clan data, and RemoveObj clears them again.
 * Create builds the slot prefab and, when given a non-zero user ID, fills it with that member of
 * the player's own clan. The dragging and pressed records are static, so all ClanRelicSlot
 * instances share them, separately from other Slot classes.
 */
using UnityEngine;

public class ClanRelicSlot : Slot<ClanMember, CLI_ClanMember> {
	// 目前点击拖拽Unit
	private static GameObject mDragging;
	/// <summary>
	/// The override below routes the base class's drag bookkeeping into this shared static field
	/// instead of per-instance state.
	/// </summary>
	public static GameObject goDragging {
		get{ return mDragging;}
		protected set{ mDragging = value;}
	}
	public override GameObject GetDragging {
		get{ return goDragging;}
		protected set{ goDragging = value;}
	}
	// 目前滑动中的物件
	private static Unit mPressed;
	public static Unit goPressed {
		get{ return mPressed;}
		protected set{ mPressed = value;}
	}
	public override Unit GetPressed {
		get{ return goPressed;}
		protected set{ goPressed = value;}
	}
	
	private GameObject goMark;
	private UIImageButton btnJoin;
	private UILabel lbName;
	public int index;
	
	void Awake() {
		MvToggle = MoveToggle.None;
		
		goMark = cachedTransform.Find("GOMark").gameObject;
		btnJoin = GetComponentInChildren<UIImageButton>();
		lbName = cachedTransform.Find("GOInfo/Label").GetComponent<UILabel>();
		
		// Clicks on the child join button are sent as an "OnButtonJoin" message to this slot's own
		// GameObject.
		GlobalMethod.RegistObjectMessage(btnJoin.gameObject, this.gameObject, "OnButtonJoin", 
			UIButtonMessage.Trigger.OnClick, true);
		
		goMark.SetActive(false);
		btnJoin.gameObject.SetActive(false);
		lbName.text = string.Empty;
	}
	
	void Start(){
	}
	
	void Update () {
	}
	
	private void OnButtonJoin() {
	}
	
	//获取物品资源字串
	public override string strObj {
		get {
			return "DynamicPrefabs/UIUnit/ClanMember";
		}
	}
	
	public override void AddObj(CLI_ClanMember data, GameObject parent = null) {
		base.AddObj(data, parent);
		// Member details come from the record of the member's own clan (data key 6, looked up by
		// user ID).
		CMD_G_FightTeamMember member = ClanData.GetInstance(data.ClanID).GetData<CMD_G_FightTeamMember>(
			6, (long)data.UserID);
		lbName.text = string.Format("{0} lv.{1}\n[00FF00]战：{2}[-]", member.cNickName, member.iGrade, member.iFightingPower);
		
		// The elite list is read from the player's own clan record (data key 2), not from
		// data.ClanID.
		var clanBase = ClanData.MyData.GetData<CMD_G_FightTeamBase>(2);
		// The mark is reset before the search so a reused slot does not keep the previous member's
		// mark.
		goMark.SetActive(false);
		foreach(var uid in clanBase.dwElite)
		{
			if(data.UserID == uid) {
				goMark.SetActive(true);
				break;
			}
		}
	}
	
	public override void RemoveObj(GameObject parent = null) {
		base.RemoveObj(parent);
		
		lbName.text = string.Empty;
		goMark.SetActive(false);
	}
	
	public static void Create(GameObject parent, uint uid = 0, MSlot.DelegateCreated onCreated = null) {
		
		Create<ClanRelicSlot>(parent, "DynamicPrefabs/UIUnit/ClanRelicSlot", (s)=>{
			var slot = s as ClanRelicSlot;
			// A uid of 0 creates an empty slot. The callback runs after filling, and only when the
			// created slot exists.
			if(uid != 0)
			slot.AddObj(new CLI_ClanMember(){ClanID=ClanData.MyData.ClanID, UserID=uid});
			if(s && onCreated != null) onCreated(s);
		});
	}
}
