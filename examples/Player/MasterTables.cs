// The Player's scene and prefab tables for the master's windows: details, bag, equipment, smithing, skills, talents, battle array, element power.
using System;
using UnityEngine;

public static partial class Program
{
    private static void FillMaster()
    {
    }
}
