/*
 * Holds seat-fight state: eight position values, a cooldown timer and the clans' ready entries.
 */
using UnityEngine;
using System.Collections.Generic;


public class SeatFightInfo
{
    public int[] iPos = new int[8];
    public TimeCount coolTime = new TimeCount();
    public List<CMD_G_CSSeatFightReady> clanData = new List<CMD_G_CSSeatFightReady>();
}
