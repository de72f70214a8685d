/*
 * Handles the fighting main command. All three listed sub-messages put the master into battle
 * status. A boss summon also passes the message to BattleMultiplayer.SetTeamBossPVE and only then
 * loads the battle, so the boss data is set before loading starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightingEventParser : EventParser
{
    public override CMD_GAME MainMessage
    {
        get { return CMD_GAME.MAIN_G_FIGHTING_EVENT; }
    }

    public override List<CMD_GAME> listSubMessages
    {
        get
        {
            List<CMD_GAME> list = new List<CMD_GAME>();
            list.Add(CMD_GAME.SUB_G_FIGHTING_MASTER);
            list.Add(CMD_GAME.SUB_G_TEAMDUPLICATE_FIGHTING);
            list.Add(CMD_GAME.SUB_G_FT_SUMMON_BOSS);
            return list;
        }
    }

    void Start() { }

    void Update() { }

    void SUB_G_FIGHTING_MASTER(CMD_Net_Mes nm)
    {
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
    }

    void SUB_G_TEAMDUPLICATE_FIGHTING(CMD_Net_Mes nm)
    {
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
    }

    void SUB_G_FT_SUMMON_BOSS(CMD_Net_Mes nm)
    {
        MasterData.Status = MasterData.MasterStatus.STAT_BATTLE;
        BattleMultiplayer.SetTeamBossPVE(nm);
        DuplicateMessage.LoadBattle();
    }
}
