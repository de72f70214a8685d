/*
 * Upgrades a battle flag of type flagType to level LevelTo, showing the gain and the item cost.
 * Show sets both fields in the load callback. Start builds the display from them, so they must be
 * set before Start runs.
 */
using UnityEngine;

public class DlgBattleFlagUpgrade : BaseDlg
{
	public GameObject goNeed;              // 升级所需
	public UILabel lbUpgrade;             // 升级可以提高
	public UILabel lbEffect;              // 纹章增加和提升
	public UIImageButton btnUpgrade;              // 升级
	public UIImageButton btnCancel;              // 取消

	void Start()
	{
		GlobalMethod.RegistObjectMessage(btnUpgrade.gameObject, gameObject, "OnButtonUpgrade", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btnCancel.gameObject, gameObject, "OnButtonCancel", UIButtonMessage.Trigger.OnClick, true);
		
		InitDisplay();
	}
	
	void Update()
	{
	}
	
	// 响应按钮消息ButtonUpgrade_OnClick
	void OnButtonUpgrade()
	{
		G_BattleFlag stFlag = ElmPowerStructs.GetBattleFlag(LevelTo);
		// Cost counts are stored as negative numbers, so the required amount is negated into a
		// positive one.
		LackRes[] res = new LackRes[] { new LackRes() { iType = 3, iID = (int)stFlag.iCostItemID, iCount = (int)(-stFlag.iCostItemCnt) },//这是要触发升级战旗的人要有的资源
		};
		// An iLevel of 0 means no table row exists for LevelTo, which is treated as the maximum
		// level.
		if (stFlag.iLevel  > 0)
		{
			CMD_G_MasterData master = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
			// The free case skips the resource check completely. Otherwise CalcLackResource must
			// return true before the upgrade is sent.
			if ((flagType == master.iOccupation && LevelTo == 1) // 第一次士官或祭司创建纹章是免费的
				|| MasterData.CalcLackResource(ref res, true) )
			{
				ElmPowerEventSender.Sender.SendBattleFlagUpgrade(flagType);
				OnClose();
			}
		}
		else
		{
			Toast.Show("战旗已达到最高等级！");
		}
	}
	
	void OnButtonCancel()
	{
		OnClose();
	}
	
	// 刷新显示
	void InitDisplay()
	{
		G_BattleFlag stFlag = ElmPowerStructs.GetBattleFlag(LevelTo);
		lbUpgrade.text = string.Format("升至{0}级可获得", LevelTo);
		// fSlotFator is a fraction, so 0.05 shows as 5%.
		lbEffect.text = string.Format("解锁第{0}个纹章位\n纹章加成提升{1}%", stFlag.nSlot, stFlag.fSlotFator * 100);

		CMD_G_MasterData m = PlayerData.MyData.GetData<CMD_G_MasterData>(PlayerData.BASE);
		if (flagType == m.iOccupation && LevelTo == 1)	// 第一次士官或祭司创建纹章是免费的
		{
			// For the free creation no cost slot is built.
			return;
		}

		ItemSlot.Create(goNeed, 0, stFlag.iCostItemID, -(int)stFlag.iCostItemCnt, 
			(MSlot s)=>{
			ItemSlot item = s as ItemSlot;
			// Shows owned/needed for the item, in red when owned is below needed, for example 2/5
			// in red.
			int uCnt = MasterItem.GetItemCount((int)stFlag.iCostItemID);
			int cnt = (int)(-stFlag.iCostItemCnt);
			item.Obj.lbCnt.text = string.Format("{0}/{1}", uCnt, cnt);
			if (uCnt < cnt) item.Obj.lbCnt.color = Color.red;
			else item.Obj.lbCnt.color = Color.green;
		});
	}

	private int flagType;
	private int LevelTo;

	public static void Show(GameObject parent, int flagType, int level)
	{
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/DlgBattleFlagUpgrade", (GameObject go) =>
		{
			DlgBattleFlagUpgrade flagDlg = go.GetComponent<DlgBattleFlagUpgrade>();
			flagDlg.flagType = flagType;
			flagDlg.LevelTo = level;
		});
	}
}
