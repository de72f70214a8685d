/*
 * Adds nothing to BtRankPlayerInfo and only gives it a separate type name.
 */
using UnityEngine;

public class BtBattleSavePlayerInfo : BtRankPlayerInfo 
{
}
