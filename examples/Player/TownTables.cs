// The Player's scene and prefab tables for the town's buildings: the Town scene's buildings and city objects, the building windows.
using System;
using UnityEngine;

public static partial class Program
{
    private static void FillTown()
    {
    }
}
