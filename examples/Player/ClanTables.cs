// The Player's scene and prefab tables for arena, leaderboards, clan and the cross-server clan fight.
using System;
using UnityEngine;

public static partial class Program
{
    private static void FillClan()
    {
    }
}
