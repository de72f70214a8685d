// The Player's scene and prefab tables for the shop, battle and dungeons: mall, black market, dungeon map, the Battle scene, team dungeon.
using System;
using UnityEngine;

public static partial class Program
{
    private static void FillShop()
    {
    }
}
