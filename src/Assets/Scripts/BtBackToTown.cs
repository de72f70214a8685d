/*
 * Gates the battle-result button: unless this is a replay, a watched battle or the VIP check
 * allows it, the result unlocks after a 10-second countdown or as soon as the battle ends. A click
 * before then only shows a toast with the seconds left.
 */
using UnityEngine;

public class BtBackToTown : MonoBehaviour
{
	public const int TIME_MAX = 10;
		
	public Number m_numTime = null;
	public GameObject m_spCheck = null;
		
	private float m_fLeftTime;
	private bool m_bCanCheck;
		
	public static bool m_bReplay = false;
	
	void Start()
	{
		m_fLeftTime = (float)TIME_MAX;
		if(m_bReplay || VIPMain.CanCheckRetNow() || BattleMain.m_BattleType == BattleMain.BattleType.Watch)
		{
			m_bCanCheck = true;
			m_numTime.gameObject.SetActive(false);
		}
		else
		{
			m_bCanCheck = false;
			m_spCheck.SetActive(false);
		}
	}
		
	void Update()
	{
		if(!m_bCanCheck && m_fLeftTime > 0 && BattleMain.GetActionState != BattleMain.ActionState.BattleEnd)
		{
			m_fLeftTime -= Time.deltaTime;
			// Shows whole seconds by adding 1 after truncating: 9.3 left reads 10, and 0.2 reads
			// 1.
			m_numTime.SetValue(((int)m_fLeftTime + 1).ToString());
		}
		else
		{
			// Reached once time runs out or the battle ends; it then runs every frame and just
			// keeps the unlocked state.
			m_numTime.gameObject.SetActive(false);
			m_spCheck.SetActive(true);
			m_bCanCheck = true;
		}
	}
		
	void OnClick()
	{
		Debug.Log("click battle end button");
		if(m_bCanCheck)
		{
		    GameObject.Find("BattleMain").GetComponent<BattleMain>().UserEndBattle();
		}
		else
		{
			Toast.ShowForce("   [ff0000]" + (int)(m_fLeftTime+1) + "[-]秒后可查看\nVIP可以直接查看");
		}
	}
}
