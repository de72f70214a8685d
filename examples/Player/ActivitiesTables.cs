// The Player's scene and prefab tables for resource grab, element tower, world boss and the activities.
using System;
using UnityEngine;

public static partial class Program
{
    private static void FillActivities()
    {
    }
}
