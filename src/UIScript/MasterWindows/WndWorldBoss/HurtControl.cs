/*
 * Splits one damage figure into several smaller floating numbers. RandHurtValue picks a piece
 * count from the damage size through GetDivideNum, takes that row of fractions from DividePercent,
 * and for each piece starts a coroutine that waits a random 0 to 2 seconds before spawning a
 * HurtAnimation at a random spot on a grid near the origin.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HurtControl : MonoBehaviour 
{
	public UISprite spBlock;
	public int hurtTotal;
	
	/// <summary>
	/// Row N holds the fractions of the total used when the damage is split into N pieces.
	/// </summary>
	private XMap<int, List<ValueType>> DividePercent = new XMap<int, List<ValueType>>() {
		{ 1, new List<ValueType>() { 1f } },
		{ 2, new List<ValueType>() { 0.4f, 0.6f } },
		{ 3, new List<ValueType>() { 0.2f, 0.4f, 0.5f } },
		{ 4, new List<ValueType>() { 0.15f, 0.25f, 0.28f, 0.3f } },
		{ 5, new List<ValueType>() { 0.1f, 0.15f, 0.2f, 0.21f, 0.34f } },
		{ 6, new List<ValueType>() { 0.1f, 0.12f, 0.18f, 0.2f, 0.28f, 0.12f } },
		{ 7, new List<ValueType>() { 0.1f, 0.12f, 0.13f, 0.2f, 0.28f, 0.12f, 0.1f } },
		{ 8, new List<ValueType>() { 0.08f, 0.09f, 0.11f, 0.12f, 0.15f, 0.2f, 0.1f, 0.15f } }
	};
	
	private delegate IEnumerator DelegateFinish();
	
	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	int GetDivideNum(int hurt)
	{
		int num = 0;
		if(hurt <= 10000)
		{
			num = 1;
		}
		else if(hurt <= 50000)
		{
			num = 2;
		}
		else if(hurt <= 100000)
		{
			num = 3;
		}
		else if(hurt <= 200000)
		{
			num = 4;
		}
		else
		{
			// Above 200000 the count is damage over a random 50000 to 99999, so 600000 gives 6 to
			// 12 before the cap.
			num = hurt / UnityEngine.Random.Range(50000, 100000);
		}
		
		// Caps the count at the table size minus one, which is 7.
		if(num >= DividePercent.Count - 1)
		{
			num = DividePercent.Count - 1;
		}
		
		return num;
	}
	
	
	public void RandHurtValue(int hurt)
	{
		// Zero or negative damage spawns nothing.
		if(hurt <= 0)
		{
			return;
		}
		
		int num = GetDivideNum(hurt);
		
		for(int i=0; i<num; ++i)
		{
			int hurtValue = (int)(hurt * (float)DividePercent[num][i]);
			int randNum = UnityEngine.Random.Range(0, 100);
			
			// The random 0 to 99 is split into tens and units to pick a column and a row, each
			// step 18 to 22 units from -100.
			Vector3 pos = new Vector3((-100 + (randNum / 10) * (UnityEngine.Random.Range(18, 23))), (-100 + (randNum % 10) * UnityEngine.Random.Range(18, 23)), 0f);
			StartCoroutine(WaitForCreate(gameObject, -hurtValue, pos));
		}
	}
	
	IEnumerator WaitForCreate(GameObject go,int hurtValue, Vector3 pos)
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f, 2.0f));
		HurtAnimation.Create(go, hurtValue, pos);
	}
}
