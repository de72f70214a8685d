/// <summary>
/// Enumerations of game states, error codes and categories as int values. Several start at 1, leave
/// gaps or repeat values, so default(T), ToString and numeric ordering need care for each one.
/// </summary>
public enum LordsProfession
{
    eNon = 0,
    Barbarians = 1,
    FirePriest = 2,
    Hunter = 3,
    Assassin = 4,
}

public enum MARKET_FAIL
{
    MARKET_BAG_FULL = 0,
    MAEKET_DIAMOD_LACK = 1,
}

public enum MoveState
{
    Non = 0,
    Creating1 = 1,
    Creating2 = 2,
    Creating3 = 3,
    FallOn = 4,
    Moving = 5,
    End = 6,
}

internal enum NdErrorCode
{
    ND_COM_PLATFORM_SUCCESS = 0,
    ND_COM_PLATFORM_ERROR_CANCEL = -12,
}

public enum NetState
{
    NSConnecting = 0,
    NSConnected = 1,
    NSNetError = 2,
    NSNetClose = 3,
    NSNetInvalid = 4,
    /// <summary>
    /// Implicit values continue from NSNetInvalid = 4: Break is 5, Success 6, Socket_Close 7 and
    /// NSNull 8, so inserting a member above them shifts all four.
    /// </summary>
    Break,      //断开
    Success,    //成功
    Socket_Close,//网络已断开,需要重连
    NSNull,         //尚未连接
}

public enum PET_EVENT_TYPE
{
    /// <summary>
    /// Names from different groups share values: five names equal 1, four equal 2 and two equal 0.
    /// A switch cannot hold case labels for two names with the same value, and ToString may return
    /// any of the matching names.
    /// </summary>
    PET_BORN_TYPE_NORMAL = 1,
    PET_BORN_TYPE_PAY = 2,
    PET_STATUS_IDLE = 0,
    PET_STATUS_INCUBATION = 1,
    PET_STATUS_TRAIN = 2,
    PET_FIGHT_OFF = 0,
    PET_FIGHT_ON = 1,
    PET_REBORN_NORMAL = 1,
    PET_REBORN_ADVANCE = 2,
    PET_FEED_NORMAL = 1,
    PET_FEED_ADVANCE = 2,
}

public enum PVPERROR
{
    /// <summary>
    /// No member is 0, so an unset PVPERROR holds a value that matches no name; the same holds for
    /// RecordPos and SacrificeType.
    /// </summary>
    SLOT_FULL = 1,
    PAY_FIGHTING = 2,
    FIGHTING_MAX = 3,
    NO_POWER = 4,
    NO_GOODS = 5,
    NO_FIGHTING = 6,
    PVP_ERROR = 7,
    PVP_CHESTNUM = 8,
}

public enum RecordLook
{
    NO = 0,
    YES = 1,
    NOButBattle = 2,
}

public enum RecordPos
{
    Left = 1,
    right = 2,
}

public enum SacrificeInterfaceType
{
    NULL = 0,
    MAIN = 1,
    SUB = 2,
}

public enum SacrificeType
{
    FengShouNvShen = 1,
    ZhiHuiNvShen = 2,
    XinYunNvShen = 3,
}

// 副本难度: 下标同 ChangeDifficulty.listName {"Normal", "Hard"}
public enum ScensEnterDifficult
{
    SCENE_DIFFICULT_NORMAL = 0,     // 普通
    SCENE_DIFFICULT_HARD = 1,       // 精英
    SCENE_DIFFICULT_MAX = CMD_BATTLE.SCENE_DIFFICULTY,  // 难度数，同服务端
}

public enum SeatState
{
    Empty = 0,
    /// <summary>
    /// MyOccupy (1) is declared after Occupy (2), so ordering by value puts MyOccupy first.
    /// </summary>
    Occupy = 2,
    MyOccupy = 1,
}

public enum ServerClanPvPState
{
    Final_Eight = 0,
    Final_Four = 1,
    Final_Two = 2,
    Final_One = 3,
    Seat_Fight = 4,
    Seat_Fight_Before = 5,
    Close = 255,
    Waiting = 256,
    Last = 257,
}

public enum SocialType
{
    Friend = 0,
    BlackList = 1,
    FriendRequest = 2,
    Team = 3,
    FriendPush = 4,
    Social = 5,
    // 以下 6~9 的值是猜的: 代码里没有定出(不发给服务器), UserList、PopupButtons 的按钮表只要它们互不相同, 取 Social 之后空着的号
    WorldChat = 6,          // 世界聊天里的玩家
    /// <summary>
    /// WORLD is an alias of WorldChat, so both names hold 6 and compare equal.
    /// </summary>
    WORLD = WorldChat,
    Plaza = 7,              // 广场(陌生玩家列表)
    ROOM_LIST = 8,          // 战队副本房间里的玩家
    ROOM_WORLD_LIST = 9,    // 战队副本房间列表里的玩家
    InviteFriendFighting = 22,
    InviteTeamFighting = 23,
    InviteAuto = 27,
    TeamUserOnwer = 28,
    TeamUser = 29,
    NULL = 30,
}

public enum SpritControl
{
    eNon = 0,
    eFrame = 1,
    eTime = 2,
    eDestination = 3,
}

public enum TeamRoomEnum
{
    /// <summary>
    /// NULL is 5 here, not 0, so default(TeamRoomEnum) is CREATE.
    /// </summary>
    CREATE = 0,
    JOIN = 1,
    POSITION = 2,
    SCENE_CHANGE = 3,
    IN_ROOM = 4,
    NULL = 5,
}

public enum TeamWindowEnum
{
    NULL = 0,
    RoomList = 1,
    Room = 2,
}
