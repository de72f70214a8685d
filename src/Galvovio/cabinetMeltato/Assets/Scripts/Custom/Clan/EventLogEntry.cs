// 战队事件日志的一条 (ClanViewEventLog 的列表条目): ClanData.EVENT 中的 CMD_G_FightTeamEventLog, 键为序号
using UnityEngine;

public class EventLogEntry : ClientEntry<CMD_G_FightTeamEventLog>
{
    // 条目大小: 代码里没有定出, 取与战队成员条目 (ClanMemberEntry.Size) 相同
    public static Vector2 Size = new Vector2(500, 50);

    public UILabel lbDate;
    public UILabel lbEvent;

    public void Init(ClientData client, int key, CMD_G_FightTeamEventLog data)
    {
        Init(client, ClanData.EVENT, key);

        lbDate.text = GlobalMethod.TotalSecondsToDateString(data.lDate);
        lbEvent.text = Parse(data.cEventDesc);
    }

    // 服务器发来的事件描述: 去掉结尾的 \0, 再像其他服务器消息 (广播、元素塔消息) 一样由 ChatBroadcast 展开 {n} 短语和 <类型:...> 关键字
    public static string Parse(string desc)
    {
        return ChatBroadcast.ParseTxt(Converter.RealTrim(desc));
    }
}
