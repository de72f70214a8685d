/*
 * Click handler for a battle-end button that clears multiplayer battle data and leaves for a scene
 * chosen by battle type. Duplicate and replay battles go back into the duplicate flow unless the
 * town is open and no duplicate task is pending.
 */
using UnityEngine;

public class BtBackToDuplicate : MonoBehaviour
{
	void OnClick ()
	{
		BattleMultiplayer.ClearData();
		Debug.Log("[Dungone] >> BattleType: " + BattleMain.m_BattleType + ", Town: " + DuplicateData.mTownOpen);
		switch (BattleMain.m_BattleType)
		{
			case BattleMain.BattleType.PVP:
			case BattleMain.BattleType.Watch:
				Loading.LoadLevel("Town");
				if (!BattleMain.m_bMultiplayerBattle)
				{
					// Single-player PVP flags the PVP window to reopen in town.
					BtPvp.m_bReopenWndPvp = true;
				}
				break;
			case BattleMain.BattleType.Event:
				Loading.LoadLevel("Town");
				break;
			case BattleMain.BattleType.Duplicate:
			case BattleMain.BattleType.Replay:
				if (DuplicateData.mTownOpen && !DuplicateScenario.CheckDuplicateTask())
					Loading.LoadLevel("Town");
				else
					DuplicateScenario.Create();
				break;
			default :
				Loading.LoadLevel("Town");
				break;
		}
		// Clears the replay flag so the next result screen no longer skips its countdown on that
		// account.
		BtBackToTown.m_bReplay = false;
	}
}
