/*
 * Runs the opening phase of each battle stage: it pulls ten units' "SpObj" children back to their
 * origin, shows a round number in multiplayer, and after one second either ends the step or, in
 * Scene battles, waits on an opening dialog. Init must run first to cache the ten transforms that
 * Progress reads every frame. Reset adds the current battle's length to the global frame total
 * and, in multiplayer, loads the round label through a callback that also counts the stage up.
 */
using System;
using UnityEngine;

public class BattleProgressStageStart : BattleProgressBase
{
	/// <summary>
	/// Read and cleared by ProcessStartBattleDialog; nothing in this class sets it, so the Scene
	/// path waits until other code sets it true.
	/// </summary>
	public static bool m_bOpeningStoryFirstEnd = false;
	
	/// <summary>
	/// Only Init zeroes this, so each multiplayer Reset counts up: the first label shows 1, the
	/// next 2, and so on.
	/// </summary>
	private int m_iStageNum;
	private GameObject m_goRoundTxt;
	private Transform[] m_tSpObjs = new Transform[10];
	/// <summary>
	/// Never cleared once set, so each instance opens the dialog at most once.
	/// </summary>
	private bool m_bInitStartBattleDialog;
	
	public BattleProgressStageStart(){}
	
	public void Init()
	{
		m_fTimer = 0.0f;
		m_iStageNum = 0;
		for (int i = 0; i < 10; i++)
			m_tSpObjs[i] = BattleMain.m_goBattleUnit[i].transform.FindChild("SpObj");
	}
	
	public void Reset()
	{
		m_bProgressEnd = false;
		m_fTimer = 0.0f;
		// Adds the current battle's frame length to the running total before this stage starts.
		BattleMain.m_iNextBattleFrameSum += BattleMultiplayer.m_iLengths[BattleMain.m_iCurrentBattleIndex];
		if (BattleMain.m_bMultiplayerBattle == true)
		{
 			AssetBundleLoader.AddChild(GameObject.Find("AnchorCenter/PanelUI"),"DynamicPrefabs/BattleText/BtTx_Round", null, delegate(GameObject go) {
				m_iStageNum++;
				m_goRoundTxt = go;
				m_goRoundTxt.transform.localPosition = new Vector3(0,20,-2);
				m_goRoundTxt.transform.FindChild("Number").GetComponent<ArtDigits>().SetValue(m_iStageNum, ArtDigits.EAlign.Left);
			});
		}
	}
	
	public void Progress()
	{
		m_fTimer += Time.deltaTime;
		
		for (int i = 0; i < 10; i++)
			m_tSpObjs[i].localPosition += (Vector3.zero - m_tSpObjs[i].localPosition) / 2.0f;
		
		if (m_fTimer > 1.0f)
        {
			for (int i = 0; i < 10; i++)
				m_tSpObjs[i].localPosition = Vector3.zero;
			if (BattleMain.m_BattleType != BattleMain.BattleType.Scene)
			{
				EndProgress();
				
				// The round label is destroyed only on the non-Scene path, after the step ends.
				if (null != m_goRoundTxt)
				{
					UnityEngine.GameObject.Destroy(m_goRoundTxt);
					m_goRoundTxt = null;
				}
			}
			else
			{
				// The first frame past one second opens story 1; later frames poll the flag until
				// it is set.
				if (!m_bInitStartBattleDialog)
				{
					m_bInitStartBattleDialog = true;
					InitStartBattleDialog();
				}
				else
				{
					ProcessStartBattleDialog();
				}
				
			}
			
        }
 	}
	
	private void InitStartBattleDialog()
	{
		int iStoryNum = 1;
		GuideStory.OpeningDialog(iStoryNum);
	}
	
	private void ProcessStartBattleDialog()
	{
		if (m_bOpeningStoryFirstEnd)
		{
			m_bOpeningStoryFirstEnd = false;
			EndProgress();
		}
	}
}
