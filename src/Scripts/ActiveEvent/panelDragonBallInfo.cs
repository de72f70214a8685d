/*
 * Info panel that shows item rewards of dragon ball rows 101 and 102. It uses two icons per row,
 * and its button opens the WndDBInfo prefab under Unit.goTemp. Resource rewards are not shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelDragonBallInfo : MonoBehaviour {

    public GameObject buttonInfo;
    public IconValue [] iconValues;    


	// Use this for initialization
	void Start () {
        GlobalMethod.RegistObjectMessage(buttonInfo, this.gameObject, "ButtonInfo", UIButtonMessage.Trigger.OnClick, true);	
        InitDisplay();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void InitDisplay()
    {
        for (int i = 0; i < 2; i++)
        {
            G_DragonBall data = new G_DragonBall();
            if (ScriptInfo.GetDragonBall(101 + i, ref data) > 0)
            {
                List<G_Resource> listRes = new List<G_Resource>();
                List<G_Resource> listItem = new List<G_Resource>();
                GlobalMethod.PickCostReward(data.iRewardID, listRes, listItem);
                int index = 0;
                foreach (G_Resource item in listItem)
                {
                    if (index >= 2)
                    {
                        break;
                    }
                    // Row 101 fills icons 0 and 1, and row 102 fills icons 2 and 3. Any item past
                    // the second in a row is skipped.
                    iconValues[i * 2 + index].gameObject.SetActive(true);
                    iconValues[i * 2 + index].Init(GuideLack.ELackType.ELT_ITEM, item.iID);
                    ++index;
                }
            }
        }

    }

    void ButtonInfo(GameObject go)
    {
        AssetBundleLoader.AddChild(Unit.goTemp, "DynamicPrefabs/DragonBall/WndDBInfo");
    }
}
