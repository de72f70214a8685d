/*
 * Holds up to three fight events in static slots that survive scene changes, and shows them on the
 * units under BattleEventManager/Slot1..Slot3. New-event and timeout messages arriving while the
 * next level is not "Town" are queued. OnLevelWasLoaded replays them once Town loads, then redraws
 * the slots and shows any pending reward. Start redraws from the static array, because a new
 * instance does not hold the earlier events.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BattleEventManager : GameMsgHandler
{
	/// <summary>
	/// Events whose monster face equals this id are placed in slot 0.
	/// </summary>
	public const int NIAN_ID = 626;
	
	public const int MAX_EVENT_NUM = 3;
	/// <summary>
	/// Zero marks a free slot. Index i is shown on the object "Slot" + (i+1).
	/// </summary>
	public static int [] m_Events = new int[3];
	public static AwardItemsInfo m_AwardItem = new AwardItemsInfo();
	
	public static bool m_bReceivedReward = false;
	
	void Start()
	{
		ParseEvents();
		RNE();
		PumpRewards();
	}
	
	private void PumpRewards()
	{
		// The flag is cleared before the items are created, so the reward shows once.
		if (m_bReceivedReward)
		{
			m_bReceivedReward = false;
			AwardItem.CreateManyAwardItems( GameObject.Find("BattleEventManager/Slot2").transform.localPosition, m_AwardItem);
		}
	}
	
	void OnClick()
	{
	}
	
	private void RNE()
	{
		RegisterNetEvent(CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_EVENT);
		RegisterNetEvent(CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_TIMEOUT_EVENT);
	}
	
	public override void HandleNetMsg(CMD_Net_Mes netData)
	{
		if (netData.dwMainID != (uint)CMD_GAME.MAIN_G_EVENT_CITY)
		{
			Debug.LogError("xx");
			return ;
		}
		
		switch (netData.dwSubID)
		{
		case (uint)CMD_GAME.SUB_G_EVENT:
			{
				CMD_G_Event cge = Converter.Bytes2Struct<CMD_G_Event>(netData.byteData);
				if (cge.et != ENUM_EventType.EVENT_FIGHT) break;
				
				// Queued messages are replayed from OnLevelWasLoaded.
				if (Loading.NextLevelName != "Town")
				{
					m_savedMsg.Add(netData);
					break;
				}
				
				Debug.Log("fight event id:"+cge.iIndex);
				
				G_FightEventProbablity tFb = new G_FightEventProbablity();
				ScriptInfo.GetFightEvent(cge.iIndex, ref tFb);
				
				// An event with a NIAN_ID monster face is stored in slot 0 once any slot is found
				// free. Any other event takes the first free slot among 1 and 2, and is dropped if
				// both are full.
				for (int i=0; i<MAX_EVENT_NUM; i++)
				{
				
				if (m_Events[i] != 0) continue;
				
			    if (tFb.iMosterFace == NIAN_ID)
				{
					i = 0;
				}
				else if (i == 0)
				{
					continue;
				}
					
				m_Events[i] = cge.iIndex;
				
				GameObject go = GameObject.Find("BattleEventManager/Slot" + (i+1).ToString());
				if (null != go)
				{
					BattleEventUnit u = go.GetComponent<BattleEventUnit>();
					if (null != u)
					{
						u.SetEventId(cge.iIndex);
						GuidePrompt.PromptFightEvent(i);
					}
				}
				
				// Ends the loop so the event fills only one slot.
				break;
				
				}
			}
			break;
		case (uint)CMD_GAME.SUB_G_TIMEOUT_EVENT:
			{
				CMD_G_EventTimeOut cget = Converter.Bytes2Struct<CMD_G_EventTimeOut>(netData.byteData);
				
				if (cget.et != ENUM_EventType.EVENT_FIGHT) break;
				
				if (Loading.NextLevelName != "Town")
				{
					m_savedMsg.Add(netData);
					break;
				}
				
				// Only the first slot holding the timed-out index has its unit reset to id 0.
				for (int i=0; i<MAX_EVENT_NUM; i++)
				{
					if (m_Events[i] == cget.iIndex)
					{
						GameObject go = GameObject.Find("BattleEventManager/Slot" + (i + 1).ToString());
						if (null != go)
						{
							BattleEventUnit u = go.GetComponent<BattleEventUnit>();
							if (null != u)
							{
								u.SetEventId(0);
								GuidePrompt.RefreshPrompt("战斗事件", i);
							}
						}
						
						break;
					}
				}
			}
			break;
		default:
			break;
		}
	}
	
	private void ParseEvents()
	{
		for(int i=0; i<MAX_EVENT_NUM; i++)
		{
			if (m_Events[i] != 0 )
			{
				GameObject go = GameObject.Find("BattleEventManager/Slot" + (i+1).ToString());
				if (null != go)
				{
					BattleEventUnit u = go.GetComponent<BattleEventUnit>();
					if (null != u)
					{
						u.SetEventId(m_Events[i]);
						GuidePrompt.PromptFightEvent(i);
					}
				}
			}
		}
	}
	
	public static BattleEventUnit GetEventEvent(int iEventID)
	{
		GameObject parent = GameObject.Find("BattleEventManager");
		
		BattleEventUnit [] aou = parent.GetComponentsInChildren<BattleEventUnit>();
		foreach (BattleEventUnit u in aou)
		{
			if (u.iEventID == iEventID) return u;
		}
		
		return null;
	}
	/// <summary>
	/// Handled messages are not queued again because the next level is now Town. The queue is
	/// cleared only after the replay, the slot redraw and the rewards.
	/// </summary>
	void OnLevelWasLoaded(int iLevel)
	{
		if(Loading.NextLevelName == "Town")
		{
			foreach (CMD_Net_Mes msg in m_savedMsg)
			{
				HandleNetMsg(msg);
			}
			ParseEvents();
			PumpRewards();
			m_savedMsg.Clear();
		}
	}
	
	/// <summary>
	/// Per instance, unlike m_Events, so it is emptied when this object is destroyed.
	/// </summary>
	private List<CMD_Net_Mes> m_savedMsg = new List<CMD_Net_Mes>();
	
	void OnDestroy()
	{
		// Stops network messages from reaching a destroyed handler.
		UnregisterNetEventSelf();
		m_savedMsg.Clear();
	}
}
