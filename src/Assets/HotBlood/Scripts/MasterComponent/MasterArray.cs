/*
 * Runs the formation window. It lists the player's armies as slots in a clipped panel, places the
 * fielded armies into the numbered formation slots, and shows the fielded count and fighting
 * power. When the window closes, it sends the formation to the server if it changed. InitDisplay
 * builds one ArmySlot per army, skipping the master's own occupation army. It then either requests
 * data key 9 or calls UpdateDisplay at once. UpdateDisplay fills slotArray by 1-based key and can
 * animate a pending autoEmbattle army into the first slot. The guide arrow is paused in Awake and
 * resumed from UpdateDisplay or OnAutoEmbattle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MasterArray : MasterWnd {
	public UIPanel pnClip;
	public ArraySlot[] slotArray;
	public UILabel lbInfo;
	public UILabel lbPowerType;
	public UILabel lbPowerValue;

	public InfoTipArray pnDetail;
	public UIImageButton btnDetail;
	public GameObject goArray;

	public const int MaxEmbattle = 3;

	// Use this for initialization
	void Awake() {
		// When autoEmbattle is set, the guide stays paused until the tween ends in OnAutoEmbattle;
		// otherwise UpdateDisplay resumes it.
		GuideArrow.Pause(); // 停止播放引导
	}
	void Start () {
		lbInfo.text = string.Empty;
		lbPowerType.text = string.Empty;
		lbPowerValue.text = string.Empty;

		UIEventListener e;
		e = UIEventListener.Get(btnDetail.gameObject);
		// The detail panel stays visible only while the button is selected.
		e.onSelect = new UIEventListener.BoolDelegate(OnDetailSelect);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDetailSelect(GameObject go, bool bSelected) {
		pnDetail.gameObject.SetActive(bSelected);
	}

	/// <summary>
	/// Army ID to slide into the first formation slot on the next UpdateDisplay; 0 means none, and
	/// it is reset to 0 once used.
	/// </summary>
	public static int autoEmbattle = 0;
	void OnAutoEmbattle(UITweener tw) {
		GuideArrow.Continue();
		UnityEngine.Object.Destroy(tw);
	}

	protected override IEnumerator InitDisplay() {
		yield return 1;
		// 初始化已上阵武将显示
		int nDelay = 0;
		XMap<long, ValueType> fmtArmy = PlayerData.MyData.GetDict(PlayerData.ARMY);
		var iter = fmtArmy.Values.GetEnumerator();
		while(iter.MoveNext()) {
			var army = (CMD_G_ArmyInfo)iter.Current;
			if (army.iArmyID != TownMain.GetMasterInfo().iOccupation) {
				// The callback captures nDelay, so the slots stack 100 units apart in creation
				// order (y 0, -100, -200). Each slot is named by army ID so UpdateDisplay can find
				// it by name.
				Slot<Army, CMD_G_ArmyInfo>.Create<ArmySlot>(pnClip.gameObject, army, "DynamicPrefabs/UIUnit/ArmySlot",
				(MSlot s) => {
					var slot = s as ArmySlot;
					slot.name = army.iArmyID.ToString();
					slot.transform.localPosition = new Vector3(slot.transform.localPosition.x, -nDelay*100, slot.transform.localPosition.z);
					nDelay++;
					listArmy.Add(slot);
				});
			}
		}

		// Without stored data under key 9 the formation is requested first; otherwise the slots
		// are filled at once.
		if (PlayerData.MyData.hasData(9) == false) {
			MasterMessage.Send("SendRequestArray", null);
		}
		else {
			UpdateDisplay(null);
		}
	}
	
	public override void OnButtonExit(UnityEngine.GameObject go) {
		// Reads the slot contents before the base class handles the exit.
		SendArrayInfo();
		base.OnButtonExit(go);
	}

	// 出战阵容改变了同步到服务器
	void SendArrayInfo() {
		// Five entries are sent, with 0 for empty slots, so slotArray must hold at least five
		// slots.
		int[] array = new int[5];
		bool bChanged = false;
		for(int i=0; i<5; i++) {
			var army = (slotArray[i].GetComponentInChildren<Army>() as Army);
			if(army != null) {
				array[i] = army.Data.iArmyID;
			}
			// 检查是否有变动
			if(PlayerData.MyData.GetData<int>(PlayerData.ARRAY, i+1) != array[i]) {
				bChanged = true;
			}
		}
		// X-Logic
		if(bChanged)
			MasterMessage.Send("SendArrayInfo", array);
	}
	
	/// <summary>
	/// Puts the on-screen formation under key 9 just long enough for CalcAllArrayFightingPower to
	/// read it, then restores the stored map. For example, if slot 1 holds army 1203 and the rest
	/// are empty, the temporary map is {1:1203, 2:0, …}.
	/// </summary>
	int CalcArrayFightingPower() {
		XMap<long, ValueType> real = PlayerData.MyData.GetDict(9);
		XMap<long, ValueType> array = new XMap<long, ValueType>();
		for (int i = 0; i < slotArray.Length; i++) {
			if (slotArray[i].Obj) {
				array.Add(i + 1, slotArray[i].Obj.Data.iArmyID);
			} else {
				array.Add(i + 1, 0);
			}
		}
		PlayerData.MyData[9] = array;
		int power = MasterData.CalcAllArrayFightingPower();
		PlayerData.MyData[9] = real;

		return power;
	}

	void UpdateFightingPower(Army army = null) {
		// With no army given, the army inside the last pressed ArmySlot is used.
		if (!army && ArmySlot.goPressed is ArmySlot) {
			army = (ArmySlot.goPressed as ArmySlot).GetComponentInChildren<Army>();
		}

		if (army) {
			var array = army.Base;
			// Two lines: the whole formation's power, then the chosen army's own power, matched
			// line for line in lbPowerValue.
			lbPowerType.text = string.Format("出阵队伍战斗力：\n{0}战斗力：", Converter.Bytes2String(array.cArmyName));

			var data = army.Data;
			lbPowerValue.text = string.Format("{0}\n{1}", CalcArrayFightingPower(), MasterData.CalcArmyFinalFightingPower(ref data));
		}
		else {
			lbPowerType.text = "出阵队伍战斗力：";
			lbPowerValue.text = CalcArrayFightingPower().ToString();
		}
	}
	
	public override void UpdateDisplay(object obj) {
		if(autoEmbattle == 0) {
			GuideArrow.Continue(); // 继续播放引导
		}
		// 同步武将数据
		XMap<long, ValueType> array = PlayerData.MyData.GetDict(9);
		XMap<long, ValueType> armies = PlayerData.MyData.GetDict(8);
		foreach(KeyValuePair<long, ValueType> kvp in array) {
			int id = (int)kvp.Value;
			int idx = (int)kvp.Key;
			// 已上阵武将显示
			if(id!=0 && armies.ContainsKey(id)) {
				// Formation keys are 1-based, so key 1 fills slotArray[0].
				slotArray[idx-1].AddObj((CMD_G_ArmyInfo)armies[id], null);

				// The master's occupation army has no list slot (InitDisplay skips it), so only
				// other armies are looked up by name.
				if (id != TownMain.GetMasterInfo().iOccupation) {
					pnClip.transform.FindChild(id.ToString()).GetComponent<ArmySlot>().InArray = true;
				}
				this.ShowItemTip(slotArray[idx-1]);
			}
		}

		if (autoEmbattle != 0) {
			// Finds the list slot by its army-ID name, moves its army into slot 0 over one second,
			// and marks it fielded.
			var army = pnClip.transform.Find(autoEmbattle.ToString()).GetComponent<ArmySlot>();
			slotArray[0].TweenDuration = 1.0f;
			slotArray[0].MoveObj(army.Obj, army.Obj.Data, army.Obj.Data, OnAutoEmbattle);
			army.InArray = true;
			autoEmbattle = 0;
		}

		// 显示出战人数
		getEmbattleArmies();
	}

	public override void ShowItemTip(object obj) {
		UpdateFightingPower(obj as Army);
	}

	List<ArmySlot> listArmy = new List<ArmySlot>();
	//获取出战将士数量
	public int getEmbattleArmies() {
		// The count starts at 1 for the master's army, which is not in listArmy; two fielded list
		// entries give "3/3".
		int battleNum = 1;
		foreach(var army in listArmy) {
			if(army.InArray)
				battleNum++;
		}
		lbInfo.text = "出战人数：[0E7300]" + battleNum.ToString() + "/" + MaxEmbattle.ToString() + "[-]";

		UpdateFightingPower(null);
		
		return battleNum;
	}
}
