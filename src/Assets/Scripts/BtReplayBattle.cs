/*
 * Replays the finished battle: PVP is rerun as Watch, the result panel is destroyed, the Battle
 * scene reloads, and m_bReplay lets BtBackToTown skip its countdown.
 */
using UnityEngine;

public class BtReplayBattle : MonoBehaviour
{
	void OnClick ()
	{
		switch(BattleMain.m_BattleType)
		{
			case BattleMain.BattleType.Duplicate:
			case BattleMain.BattleType.Event:
			break;
			case BattleMain.BattleType.PVP:
				BattleMain.m_BattleType = BattleMain.BattleType.Watch;
			break;
		}
		Destroy(transform.parent.gameObject);
		Application.LoadLevel("Battle");
		BtBackToTown.m_bReplay = true;
	}
}
