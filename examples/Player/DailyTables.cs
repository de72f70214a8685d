// The Player's scene and prefab tables for daily sign-in and quests, tasks, chat, friends, feedback, pets, sacrifice, VIP.
using System;
using UnityEngine;

public static partial class Program
{
    private static void FillDaily()
    {
    }
}
