/*
 * Resolves the clan that the view windows show and checks whether the player leads it. It also
 * shows the count of pending requests on the frame's third button.
 */
using UnityEngine;
using System;

public class ClanWndView : ClanWndBase
{
	/// <summary>
	/// Filled in lazily from ClanData.MyData on first access through CurrentClan.
	/// </summary>
	private ClanData mClan;
	public ClanData CurrentClan
	{
		get
		{
			if (mClan == null)
			{
				mClan = ClanData.MyData;	
			}
			
			return mClan;
		}
	}
	
	public bool IsClanLeader
	{
		get 
		{ 
			return CurrentClan.IsClanLeader(PlayerInfo.m_dwGameID);
		}
	}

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
		ButtonWnd b1 = cachedTransform.Find("ClanViewFrame/Button3").GetComponent<ButtonWnd>();
		XMap<long, ValueType> dict = CurrentClan.GetDict((int)ClanData.REQUEST);
		int n = dict != null ? dict.Count : 0;
		// A single space rather than an empty string hides the count when there are no requests.
		b1.Tip = n == 0 ? " " : n.ToString();

	}
}
