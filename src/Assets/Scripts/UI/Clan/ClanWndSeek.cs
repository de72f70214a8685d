/*
 * Shows the count of global clan invites as a tip on the frame's second button, and shows a blank
 * tip when there are none.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ClanWndSeek : ClanWndBase
{
	protected int          nEntry = 0;
	
	protected List<Unit> listEntry  = new List<Unit>();

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	protected void CalcStatus()
	{               
		ButtonWnd b1 = cachedTransform.Find("ClanFrame/Button2").GetComponent<ButtonWnd>();
		XMap<long, ValueType> dict = ClanData.GlobalData.GetDict((int)ClanData.G_INVITE);
		int n = dict != null ? dict.Count : 0;
		b1.Tip = n == 0 ? " " : n.ToString();
	}
}
