/*
 * Lists the talent groups the player has unlocked and shows their combined attribute text. The
 * group IDs and count come from the open MasterTalent window. A group is listed only when the
 * player's talent map (dictionary 4) holds the first entry's iPrevID. The first listed group
 * reuses the template row, and each later one is a clone placed 60 units lower.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TalentGroupDlg : BaseDlg {
	public GameObject goGroup;
	public UIButton btnClose;
	public UILabel lbStatus;
	
	// Use this for initialization
	void Start () {
		GlobalMethod.RegistObjectMessage(btnClose.gameObject, gameObject, "OnClose");

		MasterTalent wnd = MasterWnd.Wnd as MasterTalent;
		int[] talentGroup = wnd.TalentGroupIDs;
		int nGroup = wnd.nGroup;

		XMap<long, ValueType> dictMyTalents = PlayerData.MyData.GetDict(4);
		GameObject parent = goGroup.transform.parent.gameObject;
		List<int> lsGroup = new List<int>();
		for (int i = 0; i < nGroup; i++) {
			List<G_TalentGroup> sg = new List<G_TalentGroup>();
			ScriptInfo.GetTalentGroup(talentGroup[i], sg);
			// Assumes GetTalentGroup returns at least one entry for each ID, because only element
			// 0 is read.
			if (dictMyTalents.ContainsKey(sg[0].iPrevID)) {
				GameObject trans = null;
				// The row offset comes from the count of groups already listed, so skipped groups
				// leave no gap; for example, the third listed group sits at y = -120.
				if (lsGroup.Count > 0) {
					trans = NGUITools.AddChild(parent, goGroup);
					trans.transform.localPosition = new Vector3(0, -lsGroup.Count * 60, 0);
				} else {
					goGroup.SetActive(true);
					trans = goGroup;
				}
				trans.name = talentGroup[i].ToString();
				trans.GetComponentInChildren<UILabel>().text = Converter.Bytes2String(sg[0].strName);
				lsGroup.Add(talentGroup[i]);
			}
		}
		// Built only from the listed groups, so groups that are not unlocked add nothing to the
		// status text.
		lbStatus.text = MasterTalent.MakeGroupAttr(lsGroup.ToArray());
	}

	// Update is called once per frame
	void Update () {
	}

	public static void Show(GameObject parent) {
		AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIDialog/TalentGroupDlg");
	}
}
