/*
 * Lose screen for monster battles: on Start it hides the Smithing, Talent and Array portal objects
 * whose features MainUI reports as not enabled. Portal1 to Portal3 each store a window name in
 * MasterWnd.lastWindow and then load the Town scene.
 */
using System;
using UnityEngine;

public class WndBrMobLose : MonoBehaviour
{
	public GameObject[] m_SmithingPortal;
	public GameObject[] m_TalentPortal;
	public GameObject[] m_ArrayPortal;
		
	public WndBrMobLose()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
		Debug.Log("WndBrMobLose");
		if (MainUI.GetFunc(MainUI.FUNC.Smithing) == false)
		{
			for(int i = 0; i < m_SmithingPortal.Length; ++i)
				m_SmithingPortal[i].SetActive(false);
		}
		if (MainUI.GetFunc(MainUI.FUNC.Talent) == false)
		{
			for(int i = 0; i < m_TalentPortal.Length; ++i)
				m_TalentPortal[i].SetActive(false);
		}
		if (MainUI.GetFunc(MainUI.FUNC.Array) == false)
		{
			for(int i = 0; i < m_ArrayPortal.Length; ++i)
				m_ArrayPortal[i].SetActive(false);
		}
	}
		
	void Update ()
	{
	}
	
	public void SetData(CMD_G_FightingReward fr)
	{
	}
	
	void Portal1()
	{
		MasterWnd.lastWindow = "WndSmithing";
		Loading.LoadLevel ("Town");
	}
	
	void Portal2()
	{
		MasterWnd.lastWindow = "WndTalent";
		Loading.LoadLevel ("Town");
	}
	
	void Portal3()
	{
		MasterWnd.lastWindow = "WndArmyTrain";
		Loading.LoadLevel ("Town");
	}
	
	void Portal4()
	{
	}
}
