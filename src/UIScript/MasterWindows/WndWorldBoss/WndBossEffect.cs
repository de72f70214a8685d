/*
 * Popup that shows the buff applied to all players after a world boss fight. CheckBossBuff scans
 * incoming buffs for the two IDs held in value range 4004, stores the first match in the shared
 * WorldBossData and raises a prompt; Create later shows that stored buff and clears the flag. Init
 * looks up the buff and its item, and picks the win or loss text and colour from the sign of the
 * buff's first attribute.
 */
using UnityEngine;

public class WndBossEffect : PopupWnd
{
	public UILabel labelInfo;
	public UILabel labelEffect;
	public GameObject buttonConfirm;
	public GameObject buttonExit;
	public IconValue icon;

	// Use this for initialization
	void Start ()
	{
		GlobalMethod.RegistObjectMessage(buttonConfirm, gameObject, "ButtonExit", UIButtonMessage.Trigger.OnClick, true);
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	protected override void Init (object param)
	{
		Unit.CreateSubPanel(gameObject);
		Unit.goTemp.transform.position = new Vector3(0f, 0f, -1.6f);
		base.Init (param);
		
		CMD_G_BuffData buffData = (CMD_G_BuffData)param;
		
		G_ItemBuff buff = new G_ItemBuff();
		ScriptInfo.GetItemBuff(buffData.iID, ref buff);
		
		G_ItemBase itemBase = new G_ItemBase();
		ScriptInfo.GetItemBase(buff.iID, ref itemBase);
		
		icon.Init(GuideLack.ELackType.ELT_ITEM, buff.iID, 0, string.Empty);
		
		bool bGood = false;
		
		// A positive first attribute counts as a good buff and draws green; zero or negative draws
		// red.
		if(buff.Attr[0].fValue > 0)
		{
			bGood = true;
		}
		
		if(bGood)
		{
			labelInfo.text = "经过众多玩家的努力，最终击败BOSS。所有玩家的生产建筑都会受到如下影响。";
			labelEffect.text = "[00ff00]" + ChatInput.BytesToString(itemBase.szDesc);
		}
		else
		{
			labelInfo.text = "经过众多玩家的努力，最终未能击败BOSS。所有玩家的生产建筑都会受到如下影响。";
			labelEffect.text = "[ff0000]" + ChatInput.BytesToString(itemBase.szDesc);
		}
	}
	
	public static void Show(CMD_G_BuffData buffData)
	{
		Create("DynamicPrefabs/WorldBoss/WndBossEffect", buffData);
	}
	
	void ButtonExit(GameObject go)
	{
		// Dequeue runs only when a GameObject is passed; the window closes either way.
		if(go)
		{
			Dequeue();
		}	
		OnClose();
	}

	public static void CheckBossBuff(CMD_G_BuffData[] bufData)
	{
		G_ValueRange valueRange = new G_ValueRange();
		ScriptInfo.GetValueRange(4004, ref valueRange);
		
		WorldBossMessage.WorldBossDataInit();
		foreach(CMD_G_BuffData data in bufData)
		{
			// The range stores buff IDs as floats, cast to int here; break keeps only the first
			// match.
			if(data.iID == (int)valueRange.fMinVal || data.iID == (int)valueRange.fMaxVal)
			{
				WorldBossData bossData = (WorldBossData)PlayerData.GlobalData[PlayerData.WorldBoss];
				bossData.buffData = data;
				bossData.bBuffer = true;
				GuidePrompt.PromptBossBuff();
				break;
			}	
			
		}
		
	}
	
	public static void Create()
	{
		WorldBossData bossData = (WorldBossData)PlayerData.GlobalData[PlayerData.WorldBoss];
		if(bossData != null)
		{
			Show(bossData.buffData);
			// Clears the pending flag so the stored effect is shown once.
			bossData.bBuffer = false;	
		}
	}
}
