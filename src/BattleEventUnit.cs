/*
 * Shows the monster of one fight event on a unit in the scene and turns a click on it into a
 * battle. SetEventId loads the monster art for a non-zero event id, or hides the unit for zero. A
 * click clears the event from BattleEventManager.m_Events, registers for three fighting-event
 * replies and sends an award-event request. HandleNetMsg stores each reply in BattleMain and sets
 * a flag. Once all three flags are set, CheckLoadBattle starts an Event battle. Entering the
 * "Battle" level unregisters the handlers.
 */
using UnityEngine;

public class BattleEventUnit : GameMsgHandler {
		
	public BuildingHeadState 	m_headState;
	
	/// <summary>
	/// Set by HandleNetMsg, one per reply. The battle loads only after all three are set, in
	/// whatever order the replies arrive.
	/// </summary>
	bool	m_bReceivedFight;
	bool	m_bReceivedMaster;
	bool	m_bReceivedMonster;
	/// <summary>
	/// Zero means no event. SetEventId hides the unit for zero, and OnClick resets this to zero
	/// after sending a request.
	/// </summary>
	int	m_iEventIndex;
	
	void Start(){
		
		// Clicks on the head state's object are routed to this object's OnClick.
		GlobalMethod.RegistObjectMessage(m_headState.gameObject,gameObject ,"OnClick", UIButtonMessage.Trigger.OnClick, true);
		
		
	}
	
	public void SetEventId( int iID ){
		
		Debug.Log("SetEventId" + gameObject.name + ":" + iID);
		
		m_iEventIndex = iID;
		
		Transform monsterSprite = transform.FindChild("moster/Sp");
		Transform monster = monsterSprite.parent;
		
		if( null != monsterSprite )
		{
			UISprite sp = monsterSprite.GetComponent<UISprite>();
			if( null != sp )
			{ 
				if( m_iEventIndex != 0 )
				{
					G_FightEventProbablity fep = new G_FightEventProbablity();
					// Fills fep with the monster face id and scale for this event.
					ScriptInfo.GetFightEvent( m_iEventIndex,ref fep );
					
					Debug.LogError( fep.iMosterFace+":"+fep.iIndex+":"+fep.fScale );
					
					// The atlas path repeats the face id, so face 12 gives
					// "DynamicPrefabs/BattleUnit/Monsters/12/mo12".
					AssetBundleLoader.LoadAtlas(
						"DynamicPrefabs/BattleUnit/Monsters/"+fep.iMosterFace+"/mo"+fep.iMosterFace
						,sp
						,(atlas, sprite)=>{
							sprite.MakePixelPerfect();
							monster.localScale = new Vector3(fep.fScale,fep.fScale,1f);
							
							Transform headState = m_headState.transform;
							Vector3 vPos = headState.localPosition;
							// Puts the head state at two-thirds of the scaled sprite height. A
							// sprite height of 90 with fScale 1.5 gives 90*1.5/3*2 = 90.
							vPos.y = sprite.transform.localScale.y * fep.fScale /3f*2f;
							headState.localPosition = vPos;
							
							UISpriteAnimation anim = sp.GetComponent<UISpriteAnimation>();
							
							anim.namePrefix = "daiji_1";
							anim.namePrefix = "daiji_";
					}
					 
					);
					
					
					// Activated at once, without waiting for the atlas callback.
					monster.gameObject.SetActive(true);

					m_headState.gameObject.SetActive(true);
				}
				else
				{
					monster.gameObject.SetActive(false);

					m_headState.gameObject.SetActive(false);
				}
			}
		}
	}
	
	void OnClick(){
		
		Debug.Log("clicked unit");
		
		// With no event, a click only hides the monster and the head state.
		if( m_iEventIndex == 0 )
		{
			Transform monsterSprite = transform.FindChild("moster/Sp");
			if( null != monsterSprite )
			{
				UISprite sp = monsterSprite.GetComponent<UISprite>();
				if( null != sp )
				{
					Transform monster = monsterSprite.parent;
					monster.gameObject.SetActive(false);
					m_headState.gameObject.SetActive(false);
				}
			}

			return;
		}
		
		GuidePrompt.RefreshPrompt("战斗事件",m_iEventIndex);

		// Reads the first three slots, so m_Events must hold at least three entries.
		for( int i=0; i<3; ++i ){
			if( m_iEventIndex == BattleEventManager.m_Events[i] ){
				BattleEventManager.m_Events[i] = 0;
			}
		}
			print("Load Fight Event");
			CMD_G_ApplyAwardEvent tempCMD = new CMD_G_ApplyAwardEvent();
			tempCMD.dwUserID = PlayerInfo.m_dwGameID;
			tempCMD.iIndex = m_iEventIndex;
			tempCMD.et = ENUM_EventType.EVENT_FIGHT;
			
			// Handlers are registered before the request is sent so the three replies reach
			// HandleNetMsg.
			RNE();
			HandleGameNetMessage.SendNetData(Converter.Struct2Bytes<CMD_G_ApplyAwardEvent>(tempCMD),
				CMD_GAME.MAIN_G_EVENT_CITY,
				CMD_GAME.SUB_G_APPLY_AWARD_EVENT
				);
				
				// Cleared so that a second click takes the empty-event path and sends nothing.
				m_iEventIndex = 0;
	}
	
	void CheckLoadBattle(){
		
		if( m_bReceivedFight && m_bReceivedMaster && m_bReceivedMonster )
		{
			// Flags are reset so the next event must again collect all three replies.
			m_bReceivedFight 	= false;
			m_bReceivedMonster 	= false;
			m_bReceivedMaster 	= false;
			
			BattleMain.m_BattleType = BattleMain.BattleType.Event;
			
			DuplicateMessage.LoadBattle();
		}
	}
	
	void OnLevelWasLoaded(int level ){
		if( Loading.NextLevelName == "Battle" )
		{
			// Stops this unit from handling fighting-event messages once the battle level is next.
			UNRNE();
		}
	}
	
	void RNE(){
		
		RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT,CMD_GAME.SUB_G_FIGHTING_INFO_EVENT);
		RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT,CMD_GAME.SUB_G_MOSTER_INFO);
		RegisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT,CMD_GAME.SUB_G_FIGHTING_MASTER);
	}
	
	void UNRNE(){
		
		UnregisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT,CMD_GAME.SUB_G_FIGHTING_INFO_EVENT);
		UnregisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT,CMD_GAME.SUB_G_MOSTER_INFO);
		UnregisterNetEvent(CMD_GAME.MAIN_G_FIGHTING_EVENT,CMD_GAME.SUB_G_FIGHTING_MASTER);
	}
	
	public override void HandleNetMsg(CMD_Net_Mes netData)
	{
		// A sub id not listed below sets no flag but still reaches CheckLoadBattle.
		if( netData.dwMainID != (int)CMD_GAME.MAIN_G_FIGHTING_EVENT )return;

		switch( (CMD_GAME)netData.dwSubID )
        {
		case CMD_GAME.SUB_G_FIGHTING_INFO_EVENT:
			{
				// The integer upper bound is exclusive, so the background is 1 to 5.
				BattleMain.m_iSceneBg = Random.Range(1,6);
				BattleMain.SetFightData(netData);
				m_bReceivedFight = true;
				break;
			}
		case CMD_GAME.SUB_G_MOSTER_INFO:
			{
				BattleMain.SetMonsterData(netData);
				m_bReceivedMonster = true;
				break;
			}
		case CMD_GAME.SUB_G_FIGHTING_MASTER:
			{
				BattleMain.SetMasterData(netData);
				m_bReceivedMaster = true;
				break;
			}
		}

		CheckLoadBattle();
    }
	
	public int iEventID { get {return m_iEventIndex;} }
	
}
