/*
 * Scene picker for the team duplicate. Awake pauses the guide arrow. Start shows the remaining
 * reward count, range 1300's fMinVal minus fights done, clamped at 0. A coroutine then creates one
 * TeamSceneList per entry in TeamDuplicateData.mScenesInfo, waiting one frame before each.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WndTeamMap : WndBase
{
	public UILabel mLabelNum;
	public GameObject mGoSceneList;

	void Awake()
	{
		GuideArrow.Pause();
	}

	// Use this for initialization
	void Start()
	{
		G_ValueRange valueRange = new G_ValueRange();
		ScriptInfo.GetValueRange(1300, ref valueRange);
		CMD_G_MasterData data = TownMain.GetMasterInfo();
		int num = (int)valueRange.fMinVal - data.iTeamDuplicateFightingTimes;
		mLabelNum.text = "今日剩余奖励次数：" + (num > 0 ? num: 0) + "/" + valueRange.fMinVal;
		StartCoroutine(IterfaceInit());
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	IEnumerator IterfaceInit()
	{
		int i = 0;
		foreach (var pair in TeamDuplicateData.mScenesInfo)
		{
			yield return 1;
			TeamSceneList.Create(mGoSceneList, ((TeamDuplicateSceneData)pair.Value).mSceneInfo.iSceneID, 0, ((TeamDuplicateSceneData)pair.Value).mSceneInfo.iDifficulty, delegate(GameObject go)
			{
				go.name = ((TeamDuplicateSceneData)pair.Value).mSceneInfo.iSceneID.ToString();
				// i advances only when a creation callback runs, so scenes sit 233 apart in
				// callback order: x = -235, -2, 231.
				go.transform.localPosition = new Vector3(-235 + 233 * i, -25, 0);
				++i;
			});
		}
	}
}
