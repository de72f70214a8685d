// The Player's scene and prefab tables for the start's edges: patch, channel log-ins, settings, a new player's master, guide and story, charging.
using System;
using UnityEngine;

public static partial class Program
{
    private static void FillLaunch()
    {
    }
}
