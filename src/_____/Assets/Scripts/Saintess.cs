/*
 * Runs only the base task handling, then always returns true.
 */
using UnityEngine;

public class Saintess : NPCRole {

    protected override bool OnClick()
    {
        base.OnClick();
        return true;
    }
}
