/*
 * Fills the character detail window once from the stored battle status. It sets the HP and MP
 * sliders, the attribute labels using NGUI colour markup, any positive VIP attribute bonuses, and
 * four fighting-power figures. Start registers three buttons. These open the smithing window, open
 * the elemental window, or show a toast when a requirement is not met. An intro panel toggles with
 * its button's selection. Values are set only in InitStatus, called once from Start.
 */
using UnityEngine;

public class MasterDetail : MasterWnd {
	public UISlider sldHP;
	public UISlider sldMP;

	public UILabel lbAttack;
	public UILabel lbDefence;
	public UILabel lbStrength;
	public UILabel lbPhysique;
	public UILabel lbSpirit;
	public UILabel lbWill;
	public UILabel lbCrit;
	public UILabel lbResilience;
	public UILabel lbHit;
	public UILabel lbDodge;
	public UILabel lbDmgInc;
	public UILabel lbDmgDec;

	public Number numCharPower;
	public Number numEquipPower;
	public Number numFlagPower;
	public Number numOtherPower;

	public UIImageButton btnRiseMaster;
	public UIImageButton btnRiseEquip;
	public UIImageButton btnRiseFlag;

	public UIImageButton btnIntro;
	public GameObject goIntro;

	// Use this for initialization
	void Start () {
		CheckMasterFunc();

		GlobalMethod.RegistObjectMessage(btnRiseMaster.gameObject, gameObject, "OnButtonRiseMaster", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnRiseEquip.gameObject, gameObject, "OnButtonRiseEquip", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnRiseFlag.gameObject, gameObject, "OnButtonRiseFlag", UIButtonMessage.Trigger.OnClick, true);

		UIEventListener e = UIEventListener.Get(btnIntro.gameObject);
		e.onSelect = new UIEventListener.BoolDelegate(OnIntroSelect);
		
		InitStatus();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnIntroSelect(GameObject go, bool bSelect) {
		goIntro.SetActive(bSelect);
	}

	void OnButtonRiseMaster() {
		Toast.Show("完成任务和征战副本可获得经验值。", null, "DynamicPrefabs/UIToast/Toast");
	}

	void OnButtonRiseEquip() {
		// A smithy grade above 0 counts as built.
		if(BuildingManager.GetBuildingData((int)E_BuildingID.铁匠铺).iBuildingGrade > 0) {
			MasterWnd.CreateNew("WndSmithing", null, null);
		}
		else {
			Toast.Show("需要铁匠铺", null, "DynamicPrefabs/UIToast/Toast");
		}
	}

	void OnButtonRiseFlag() {
		if (MainUI.GetFunc(MainUI.FUNC.ElmPower)) {
			MasterWnd.CreateNew("WndElmPower", null, null);
		}
		else {
			Toast.Show("该功能尚未开启", null, "DynamicPrefabs/UIToast/Toast");
		}
	}

	void InitStatus() {
		CMD_G_BattleStatusData stStatus = PlayerData.MyData.GetData<CMD_G_BattleStatusData>(PlayerData.BATTLE);

		// The HP slider is always full, and its label shows only the maximum.
		sldHP.sliderValue = 1f;
		sldHP.GetComponentInChildren<UILabel>().text = stStatus.iMaxHP.ToString();
		
		int[] skills = MasterData.getEquipedSkill();
		int nMP = 0;
		foreach(int id in skills) {
			var skill = new G_SkillMain();
			ScriptInfo.GetSkillMain(id, ref skill);
			// The MP cost of each equipped skill is negated and summed, giving the MP needed to
			// cast them all.
			nMP += -skill.iMpCost;
		}
		// The slider shows maximum MP divided by that total, or stays full if the total is not
		// positive. For example, iMaxMP 300 with costs -100 and -200 gives 300/300 = 1.0.
		sldMP.sliderValue = nMP > 0f ? (float)stStatus.iMaxMP / (float)nMP : 1f;
		sldMP.GetComponentInChildren<UILabel>().text = stStatus.iMaxMP.ToString() + "/" + nMP;
		
		lbAttack.text = "攻击：[A75301]" + stStatus.iAttack.ToString() + "[-]";
		lbDefence.text = "防御：[A75301]" + stStatus.iDefence.ToString() + "[-]";
		lbStrength.text = "力量：[A75301]" + stStatus.iStrenth.ToString() + "[-]";
		// Labels and fields pair as shown: the physique label uses iAgility, spirit uses
		// iIntellent, and will uses iSpirit.
		lbPhysique.text = "体质：[A75301]" + stStatus.iAgility.ToString() + "[-]";
		lbSpirit.text = "精神：[A75301]" + stStatus.iIntellent.ToString() + "[-]";
		lbWill.text = "意志：[A75301]" + stStatus.iSpirit.ToString() + "[-]";
		// Rates are scaled by 1000 and rounded, so 0.125 shows as "125".
		lbCrit.text = "暴击：[A75301]" + (stStatus.fCritRate*1000).ToString("0") + "[-]";
		lbResilience.text = "免爆：[A75301]" + (stStatus.fResilient*1000).ToString("0") + "[-]";
		lbHit.text = "命中：[A75301]" + (stStatus.fHitRate*1000).ToString("0") + "[-]";
		lbDodge.text = "闪避：[A75301]" + (stStatus.fDodgeRate*1000).ToString("0") + "[-]";
		// Damage modifiers are scaled by 100, so 0.15 shows as "+15%".
		lbDmgInc.text = "[0E7300]伤害：[-][692A00]+" + (stStatus.fDmgIncPercent*100).ToString("0") + "%[-]";
		lbDmgDec.text = "[0E7300]免伤：[-][692A00]+" + (stStatus.fDmgDecPercent*100).ToString("0") + "%[-]";

		// VIP增加属性
		G_VipPrivilege cf = VIPData.GetPrivilegeByType(E_VIP_Define.VIP_PRIVILEGE_ROLE);
		G_VipRoleAdd add = new G_VipRoleAdd();
		// A nonzero return means a bonus row was found. Only positive bonuses are appended, in
		// parentheses after the base value.
		if (ScriptInfo.GetVipRoleAdd(cf.iPriID, ref add) != 0) {
			string color = "[FFEEAC]";
			if (add.iStrength > 0) {
				lbStrength.text += color + "(" + add.iStrength + ")[-]";
			}
			if (add.iAgility > 0) {
				lbPhysique.text += color + "(" + add.iAgility + ")[-]";
			}
			if (add.iIntellect > 0) {
				lbSpirit.text += color + "(" + add.iIntellect + ")[-]";
			}
			if (add.iSpirit > 0) {
				lbWill.text += color + "(" + add.iSpirit + ")[-]";
			}
			if (add.fDamage > 0f) {
				lbDmgInc.text += color + "(" + (add.fDamage * 100).ToString("0") + "%)[-]";
			}
			if (add.fDamageReduce > 0f) {
				lbDmgDec.text += color + "(" + (add.fDamageReduce * 100).ToString("0") + "%)[-]";
			}
		}

		numCharPower.SetValue(MasterData.CalcRoleFightingPower().ToString());
		numEquipPower.SetValue(MasterData.CalcAllEquipmentFightingPower().ToString());
		numFlagPower.SetValue(MasterData.CalcAllElmMarrowFightingPower(TownMain.GetMasterInfo().iOccupation).ToString());
		numOtherPower.SetValue(MasterData.CalcOtherFightingPower().ToString());
	}
}
