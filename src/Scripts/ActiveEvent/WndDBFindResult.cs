/*
 * Result popup shown after a ball is found. The label shows dragonID, and the icons show the
 * reward for the player's current ball count. If a wish is not yet possible, the tip shows the
 * reward for the next count instead. OK closes this popup and any open find window.
 */
using UnityEngine;

public class WndDBFindResult : MonoBehaviour {

    public GameObject buttonOK;
    public UILabel labelInfo;
    public IconValue[] iconValues;
    public UILabel labelTips;
    public IconValue[] tipsIconValues;

	// Use this for initialization
	void Start () {
        GlobalMethod.RegistObjectMessage(buttonOK, this.gameObject, "ButtonOK", UIButtonMessage.Trigger.OnClick, true);		
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void UpdateDisplay(int dragonID, int iMultiple)
    {
        // [FFFF00]…[-] is NGUI colour markup that shows the dragonID argument in yellow.
        string infoStr = "幸运的您获得了一颗[FFFF00]{0}[-]星龙珠，及";
        labelInfo.text = string.Format(infoStr, dragonID, iMultiple);

        G_DragonBall data = new G_DragonBall();
        int value = DragonBallData.myData.GetBallNum();
        // The reward shown is for the player's current ball count, read from DragonBallData, not
        // from dragonID.
        if (ScriptInfo.GetDragonBall(value, ref data) > 0)
        {
            Debug.LogError("reward = " + data.iRewardID+",num = "+value);
            GlobalMethod.CostRewardToIconValue(data.iRewardID,iconValues);            
        }
        if (DragonBallData.myData.CanWising())
        {
            labelTips.gameObject.SetActive(false);
        }
        else
        {
            // The tip appears only when the next count has a table row.
            if (ScriptInfo.GetDragonBall(value + 1, ref data) > 0)
            {
                labelTips.gameObject.SetActive(true);
                  GlobalMethod.CostRewardToIconValue(data.iRewardID, tipsIconValues);        
            }
        }
    }

    void ButtonOK(GameObject go)
    {
        Destroy(gameObject);
        if(WndDragonBallFind.mIntance != null)
        {
            Destroy(WndDragonBallFind.mIntance.gameObject);
        }
    }

    public static void Create(GameObject parent, int dragonID, int iMultiple = 0)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/DragonBall/WndDBFindResult", null, delegate(GameObject go)
        {
            go.transform.localPosition = new Vector3(0, 0, -15);
            go.GetComponent<WndDBFindResult>().UpdateDisplay(dragonID, iMultiple);
        });
    }
}
