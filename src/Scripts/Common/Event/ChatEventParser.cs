/*
 * Declares which chat messages this parser handles, the main chat ID with the announcement-update
 * sub ID, and hands that message on to MasterMessage.Parse as an enter-environment announcement.
 */
using System.Collections.Generic;

public class ChatEventParser : EventParser {

	public override CMD_GAME MainMessage {
		get {
			return CMD_GAME.MAIN_G_CHAT_CITY;
		}
	}
	
	public override List<CMD_GAME> listSubMessages {
		get {
			// A new list is built on every read of the property.
			List<CMD_GAME> list = new List<CMD_GAME>();
			
			list.Add(CMD_GAME.SUB_G_ANNOUNCEMENT_UPDATA);
			
			return list;
		}
	}
	
	void Start() {

	}
	
	void Update() {

	}
	
	//公告更新
	private void SUB_G_ANNOUNCEMENT_UPDATA(CMD_Net_Mes nm) {
		MasterMessage.Parse(CMD_GAME.MAIN_G_ENTER_ENV, CMD_GAME.SUB_G_ANNOUNCEMENT, nm);
	}
}
