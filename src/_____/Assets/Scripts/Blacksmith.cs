/*
 * Runs base task handling, shows a fixed toast, returns true.
 */
using UnityEngine;

public class Blacksmith : NPCRole {

    protected override bool OnClick()
    {
        base.OnClick();
        Toast.Show("我是一个快乐的铁匠！", null, "DynamicPrefabs/UIToast/Toast");
        return true;
    }
}
