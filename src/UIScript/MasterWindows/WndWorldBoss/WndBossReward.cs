/*
 * Popup showing a player's world boss rewards, read from the reward stored in the shared
 * WorldBossData. Init writes the last-hit text and, when someone landed it, shows the last-hit
 * prize; then it states damage and share and lays out one slot per reward with a positive prop ID.
 * ButtonGet sends a reward request with the player's game ID, and ReShow opens the window once
 * when the data's popup flag is set.
 */
using UnityEngine;

public class WndBossReward : PopupWnd 
{
	public UILabel labelLastStraw;
	public UILabel labelBattleInfo;
	public GameObject btGet;
	public GameObject btExit;
	public GameObject goLastStraw;
	public GameObject goReward;
	public GameObject goTipsPanel;
	
	CMD_G_WorldBossUserInfo userInfo;

	void Start () 
	{
		GlobalMethod.RegistObjectMessage(btGet, gameObject, "ButtonGet", UIButtonMessage.Trigger.OnClick, true);
		GlobalMethod.RegistObjectMessage(btExit, gameObject, "ButtonExit", UIButtonMessage.Trigger.OnClick, true);
	}
	
	void Update () 
	{

	}
	
	protected override void Init (object param)
	{
		base.Init (param);
		
		WorldBossData bossData = (WorldBossData)PlayerData.GlobalData[PlayerData.WorldBoss];
		CMD_G_WorldBossActiveReward sReward = bossData.reward;
		
		// A last UID of 0 means nobody landed the final hit, so a wider label explains that no
		// last-hit reward is given.
		if(sReward.dwLastUID == 0)
		{
			labelLastStraw.lineWidth = 380;
			labelLastStraw.text = "    很遗憾本次战斗未能击败BOSS，无法获得最后一击奖励。";
		}
		else
		{
			labelLastStraw.text = "本次战斗[00FF00]" + sReward.cLastNickName + "[-]对Boss造成了最后一击。\n他的战队所有成员获得了最后一击奖励:";
			G_BossReward bossReward = new G_BossReward();
			WorldBossStruct.GetBossReward(E_BossRank.L_AUTO, 0, ref bossReward);
			WndItemSlot.Create(goLastStraw, 0, bossReward.iPropID, bossReward.iPropNum);
		}
		
		labelBattleInfo.text = "本次战斗共造成" + sReward.iHurtValue +"点伤害。\n对Boss总输出[00FF00]" + (sReward.fHurtPercent * 100.0f).ToString("0.00") +"%[-]\n鉴于你勇敢的战斗你获得了如下奖励：";
		int index = 0;
		int count = 0;
		// Counted first so the second pass can centre the row of slots.
		for(int i=0; i<sReward.reward.Length; ++i)
		{
			if(sReward.reward[i].iPropID > 0)
			{
				count++;
			}
		}
		
		for(int i=0; i<sReward.reward.Length; ++i)
		{
			Debug.Log("prop id = " + sReward.reward[i].iPropID);
			if(sReward.reward[i].iPropID <= 0)
			{
				continue;
			}
			
			index ++;
			// Copied so each callback keeps its own position.
			int tmpInt = index;
			WndItemSlot.Create(goReward, 0, sReward.reward[i].iPropID, sReward.reward[i].iPropNum, delegate(MSlot slot)
			{
				slot.gameObject.GetComponent<WndItemSlot>().goPanel = goTipsPanel;
				// Centres slots 80 units apart: with 3 rewards, slots 1 to 3 sit at -80, 0 and 80.
				slot.transform.localPosition = new Vector3((tmpInt - (count + 1) / 2f) * 80f, 0f, 0f);
			});
		}
		
	}
	
	void ButtonGet()
	{
		CMD_G_BossARG bossArgs = new CMD_G_BossARG();
		bossArgs.dwUserID = PlayerInfo.m_dwGameID;
		byte[] buf = Converter.Struct2Bytes(bossArgs);
		HandleGameNetMessage.SendNetData(buf, CMD_GAME.MAIN_G_WORLD_BOSS, CMD_GAME.SUB_G_WORLD_BOSS_REWARD);
	}
	
	public static void Show (Object obj = null)
	{
		Create("DynamicPrefabs/WorldBoss/WndBossReward", obj);
	}
	
	public static void ReShow ()
	{
		WorldBossData bossData = (WorldBossData)PlayerData.GlobalData[PlayerData.WorldBoss];
		if(bossData != null && bossData.bPopupRewardWnd)
		{
			// Cleared before Show so one set flag opens the window only once.
			bossData.bPopupRewardWnd = false;
			Show();
		}
	}
	
	public void HideButton()
	{
		btGet.SetActive(false);
	}
	
	void ButtonExit(GameObject go)
	{
		if(go)
		{
			Dequeue();
		}	
		OnClose();
	}
}
