/*
 * Shows the hurt, experience and gold from a world boss battle reward, each written as plain text
 * by InterfaceInit; Start moves the window to z -30.
 */
using UnityEngine;

public class WndBossBattleResult : MonoBehaviour 
{
	public UILabel labelHurt;
	public UILabel labelExp;
	public UILabel labelGold;

	void Start () 
	{
		transform.localPosition = new Vector3(0f, 0f, -30f);
	}
	
	void Update () 
	{

	}
	
	public void InterfaceInit(CMD_G_WorldBossBattleReward wbr)
	{
		Debug.LogError(wbr.iHurt +".." +wbr.iCurrentExp + ".." + wbr.iGold);
		labelHurt.text = wbr.iHurt.ToString();
		labelExp.text = wbr.iCurrentExp.ToString();
		labelGold.text = wbr.iGold.ToString();
	}
}
