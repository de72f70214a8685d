/*
 * Holds a fixed table of game commands, and IsPushMsg checks whether an incoming main/sub command
 * pair is in it. Each entry matches on the main command alone, the sub command alone, or both, as
 * its TYPE selects. The static constructor fills the table once before the class is first used,
 * and IsPushMsg only reads it, so the set can change only by editing that constructor.
 */
using System.Collections.Generic;

class CmdPushMsg
{
    /// <summary>
    /// Selects which field of an entry IsPushMsg compares. The field not named is ignored, which is
    /// why entries fill it with default(CMD_GAME).
    /// </summary>
    public enum TYPE
    {
        BOTH = 0, //同时判断主command和子command
        MAIN = 1, //判断主command
        SUB  = 2 //判断子command
    }

    TYPE type;
    CMD_GAME main;
    CMD_GAME sub;

    public CMD_GAME Main
    {
        get { return main; }
    }

    public CMD_GAME Sub
    {
        get { return sub; }
    }

    /// <summary>
    /// Shared by all callers of IsPushMsg. It is assigned as a whole at the end of the static
    /// constructor.
    /// </summary>
    static List<CmdPushMsg> PushList;

    public CmdPushMsg(TYPE t, CMD_GAME m, CMD_GAME s)
    {
        type = t;
        main = m;
        sub = s;
    }

    /// <summary>
    /// Builds the list in a local variable and assigns PushList only after every entry is added.
    /// Entries fall into three groups: main-only (heartbeat and city chat), sub-only, and
    /// main-plus-sub pairs for task, timeout and fight-team events.
    /// </summary>
    static CmdPushMsg()
    {
        List<CmdPushMsg> cmds_list = new List<CmdPushMsg>();
        cmds_list.Add(new CmdPushMsg(TYPE.MAIN, CMD_GAME.MAIN_G_HEART_BEAT, default(CMD_GAME)));
        cmds_list.Add(new CmdPushMsg(TYPE.MAIN, CMD_GAME.MAIN_G_CHAT_CITY, default(CMD_GAME)));

        //判断command的
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_GM_MESSAGE));
        // A SUB entry matches its sub code under any main code, so these codes count as pushes
        // wherever they arrive.
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_EVENT));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_USE_ITEM_LOSE_BUFF));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_USE_ITEM_BROADCAST));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_MARKET_PUSH_MALL));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_MARKET_PUSH_BLACK));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_MARKET_REFRESH));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_MARKET_REFRESH_BLACK));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_UPGRADE_BUILD_FINISH));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_BUILDING_PRODUCT_CAN_HARVEST));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_FRIEND_REQUEST));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_FRIEND_ACCEPT));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_FRIEND_REJECT));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_FRIEND_DELETE));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_TEAMDUPLICATE_UPDATROOMINFO));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_TEAMDUPLICATE_ROOMINFO));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_TEAMDUPLICATE_INVITEINFO));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_TEAMDUPLICATE_REFUSE));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_TEAMDUPLICATE_LEAVEINFO));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_WORLD_BOSS_ENCOURAGE_COOL));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_WORLD_BOSS_REVIVE));
        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_WORLD_BOSS_CURR_INFO));

        cmds_list.Add(new CmdPushMsg(TYPE.SUB, default(CMD_GAME), CMD_GAME.SUB_G_CS_FIGHT_RECORD));

        //判断main和sub的
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_TASK_EVENT_CITY, CMD_GAME.SUB_G_TASK_UPDATE));
        // A BOTH entry matches only its exact pair: SUB_G_TIMEOUT_EVENT under any main code other
        // than MAIN_G_EVENT_CITY is not a push unless another entry matches it.
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_EVENT_CITY, CMD_GAME.SUB_G_TIMEOUT_EVENT));

        // Fifteen fight-team sub codes, each counted as a push only under MAIN_G_FIGHTTEAM_EVENT.
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_INVITE));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_AGREE));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_DISAGREE));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_TRANSFER));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_DISBAND));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_ADD));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_DEL));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_REQUEST));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_FIRE));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_ACCEPT));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_CONTRIBUTE));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_LOOKEVENT));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_SET_DESC));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_GUARD));        
        cmds_list.Add(new CmdPushMsg(TYPE.BOTH, CMD_GAME.MAIN_G_FIGHTTEAM_EVENT, CMD_GAME.SUB_G_FIGHTTEAM_MEMBER_LINE));        
        PushList = cmds_list;
    }

    /// <summary>
    /// Scans the table in order and returns true at the first matching entry, or false if none
    /// matches. Entry order changes only how soon the scan stops, not the answer. Example:
    /// (uint)MAIN_G_HEART_BEAT with any sub code returns true at the first entry, while
    /// MAIN_G_FIGHTTEAM_EVENT with SUB_G_FIGHTTEAM_INVITE returns true only at its BOTH entry.
    /// </summary>
    public static bool IsPushMsg(uint m, uint s)
    {
        foreach (CmdPushMsg i in PushList)
        {
            bool ret = false;
            switch(i.type)
            {
                case TYPE.MAIN:
                    // The enum values are cast to uint so they can be compared with the raw
                    // command numbers passed in.
                    ret = (m == (uint)i.main);
                    break;
                case TYPE.SUB:
                    ret = (s == (uint)i.sub);
                    break;
                case TYPE.BOTH: 
                    ret = (m == (uint)i.main && s == (uint)i.sub);
                    break;
            }

            if (ret == true) return true;
        }
        return false;
    }
}
