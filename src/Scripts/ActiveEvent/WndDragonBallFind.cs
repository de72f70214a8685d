/*
 * Find window that shows the cost of the next dragon ball and sends a find request. The static
 * mIntance is set on Start and cleared on OnDestroy, so WndDBFindResult can close this window only
 * while it exists. Create opens the window and places it at z = 40.
 */
using UnityEngine;
using System.Collections.Generic;

public class WndDragonBallFind : BaseWnd {

    public static WndDragonBallFind mIntance;
    public GameObject buttonExit;
    public GameObject buttonFind;
    public IconValue[] costIcons;

    private static AssetBundleLoader.DelegateAdded onWndAdded;

	void Start () {
        mIntance = this;

        GlobalMethod.RegistObjectMessage(buttonFind, this.gameObject, "ButtonFind", UIButtonMessage.Trigger.OnClick, true);		
		GlobalMethod.RegistObjectMessage(buttonExit, this.gameObject, "ButtonExit", UIButtonMessage.Trigger.OnClick, true);	

        InitDisplay(null);
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnDestroy()
    {
        mIntance = null;
    }
    protected override void InitDisplay(object obj)
    {
        base.InitDisplay(obj);
        // The next ball is one more than the current count. Starting from 0 balls, it shows the
        // cost of row 1.
        int value = DragonBallData.myData.GetBallNum() + 1;
        G_DragonBall data_ex = new G_DragonBall();
        Debug.LogError(value);
        if (ScriptInfo.GetDragonBall(value, ref data_ex) > 0)
        {
            Debug.LogError(data_ex.iCostID);
            List<G_Resource> listRes = new List<G_Resource>();
            List<G_Resource> listItem = new List<G_Resource>();
            GlobalMethod.PickCostReward(data_ex.iCostID, listRes, listItem);
            int index = 0;
            foreach (G_Resource item in listRes)
            {
                if (index >= costIcons.Length) break;
                costIcons[index].gameObject.SetActive(true);
                // Mathf.Abs shows the cost amount as a positive number whatever its sign in the
                // table.
                costIcons[index].Init(GuideLack.ELackType.ELT_RES, item.iID, Mathf.Abs(item.iCount));
                Debug.LogError(item.iID + "..." + item.iCount);
                ++index;
            }

            foreach (G_Resource item in listItem)
            {
                if (index >= costIcons.Length) break;
                costIcons[index].gameObject.SetActive(true);
                costIcons[index].Init(GuideLack.ELackType.ELT_ITEM, item.iID, Mathf.Abs(item.iCount));
                ++index;
            }
            Debug.LogError(index);
        }
    }

    void ButtonExit(GameObject go)
    {
        Destroy(gameObject);
    }

    void ButtonFind(GameObject go)
    {
        
        G_DragonBall info = new G_DragonBall();
        ScriptInfo.GetDragonBall(DragonBallData.myData.GetBallNum() + 1, ref info);
        // When CalcLackResource returns false, no request is sent.
        if (!GlobalMethod.CalcLackResource(info.iCostID, true))
        {
            return;
        }

        CMD_G_DragonBallFind temp = new CMD_G_DragonBallFind();
        temp.dwUID = PlayerInfo.m_dwGameID;
        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(temp), CMD_GAME.MAIN_G_ACTIVE_EVENT_CITY, CMD_GAME.SUB_G_DRAGONBALL);
    }

    public static void Create(GameObject parent)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/DragonBall/WndDragonBallFind", null, delegate(GameObject go)
        {
            // OnOpen runs after the prefab has loaded and before it is positioned.
            go.GetComponent<WndDragonBallFind>().OnOpen();
            go.transform.localPosition = new Vector3(0, 0, 40);
        });
    }
}
