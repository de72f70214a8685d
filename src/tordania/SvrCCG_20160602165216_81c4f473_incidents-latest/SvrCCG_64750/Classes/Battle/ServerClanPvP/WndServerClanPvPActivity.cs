/*
 * Shows the clan PvP activity screen: a schedule of stage descriptions colored by progress, the
 * reward items, and a reward button. The reward button is enabled only when a reward can be
 * collected. Start and UpdateDisplay both run the InitDisplay coroutine, which styles the reward
 * button and then fills the schedule labels and reward icons. The look, reward and race-review
 * buttons only send requests through ServerClanPvPMessage. The look request fires when the look
 * button's effect finishes.
 */
using UnityEngine;
using System.Collections;

public class WndServerClanPvPActivity : MasterWnd
{
    public Transform labelProcess;
    public GameObject goRewardList;
    public GameObject buttonLook;
    public GameObject buttonReward;
    public GameObject buttonRaceReview;
	public LookActivityButton buttonLookActivity;
    public IconValue[] iconValues;

    /// <summary>
    /// NGUI color tags put in front of schedule labels: yellow for the open current stage, gray for
    /// earlier stages.
    /// </summary>
    string colorYellow = "[FFFF00]";
    string colorGray = "[808080]";
    void Start()
    {
        GlobalMethod.RegistObjectMessage(buttonRaceReview, gameObject, "ButtonRaceReview");
		buttonLookActivity.SetEffectEndFunc(ButtonLook);
        UpdateDisplay(null);
    }

    void Update()
    {

    }
    protected override System.Collections.IEnumerator InitDisplay()
    {
        // Starts from the disabled gray state on every refresh, so a reward that can no longer be
        // collected falls back to gray.
        UIImageButton imageButton = buttonReward.GetComponent<UIImageButton>();
        imageButton.enabled = false;
        imageButton.normalSprite = "bt_hui";
        UISprite sp = buttonReward.GetComponentInChildren<UISprite>();
        sp.spriteName = "bt_hui";
        BoxCollider boxCol = buttonReward.GetComponent<BoxCollider>();
        boxCol.enabled = false;
        if (ServerClanPvPData.myData.CanGetReward())
        {
            imageButton.enabled = true;
            imageButton.normalSprite = "bt_lv";
            sp.spriteName = "bt_lv";
            boxCol.enabled = true;
            // Registered only when a reward can be collected, so this path gives the disabled
            // button no click handler.
            GlobalMethod.RegistObjectMessage(buttonReward, gameObject, "ButtonReward");
        }
        ProcessTxt();
        RewardItemInit();
        yield return 1;
    }

    public override void UpdateDisplay(object obj)
    {
        StartCoroutine(InitDisplay());
    }
    void ProcessTxt()
    {
        // Buffer for activity IDs; GetCSActivityList fills it and returns how many entries are
        // valid.
        int[] data = new int[100];
		ActivitiesData activeData=ActivitiesData.GetCurDataByType(38);  
		ActivitiesData activeDataTime=ActivitiesData.GetCurDataByType(39);

		int count = SCPvPStruct.GetCSActivityList(ref data);
        for (int i = 0; i < count; i++)
        {
            G_CSActivityInfo info = new G_CSActivityInfo();
            SCPvPStruct.GetCSActivityInfo(data[i],ref info);
            G_ActiveEventData activeInfo = new G_ActiveEventData();
            if (ScriptInfo.GetActiveEvent(info.iActiveID, ref activeInfo)<=0)
            {
                Debug.LogError("activeid = " + info.iActiveID + ", not found！");
                continue;
            }

            string color = string.Empty;
            // While the PvP state is Close, every label is left without a color tag.
            if (ServerClanPvPData.myData.GetState() != ServerClanPvPState.Close)
            {
                switch (activeInfo.iType)
				{
				case 38:
					if(activeData!=null){
						// For event type 38, stages with a lower ID than the current activity of
						// that type are grayed. The current stage is yellow only while its status
						// is open, and later stages stay uncolored. Type 39 follows the same rule
						// against its own current activity.
						if(activeInfo.iAEID<activeData.GetNetData().iActiveID){
							color= colorGray;
						}else if(activeInfo.iAEID==activeData.GetNetData().iActiveID){
							if( activeData.GetOpenStatus() == ActivityStatusControl.E_Status.eOpen){
								color= colorYellow;
							}
						}
					}
					break;
				case 39:
					if(activeDataTime!=null){
						if(activeInfo.iAEID< activeDataTime.GetNetData().iActiveID){
							color= colorGray;
						}else if(activeInfo.iAEID==activeDataTime.GetNetData().iActiveID){
							if(activeDataTime.GetOpenStatus()== ActivityStatusControl.E_Status.eOpen){
								color= colorYellow;
							}
						}
					}
					break;
				}
            }
			
            // Schedule labels are found by name, starting at "Label - 1", so the prefab needs one
            // label for each returned activity.
            labelProcess.FindChild("Label - " + (i + 1)).GetComponent<UILabel>().text = color + ChatInput.BytesToString(info.cDes);
        }
		if (activeData != null)
		{
			Debug.LogError("time = " + activeData.GetStatusTime()+", iActiveQuanity = "+activeData.GetNetData().iActiveQuanity
			               +","+activeData.GetNetData().iActiveStatus+",time="+activeData.GetNetData().iTime);
		}
    }

    void RewardItemInit()
    {
        if (ServerClanPvPData.myData.rewardList.Count > 0)
        {
            goRewardList.SetActive(true);

            int i = 0;
            foreach (var item in ServerClanPvPData.myData.rewardList)
            {
                if (i >= iconValues.Length)
                {
                    break;
                }
                iconValues[i].gameObject.SetActive(true);
                iconValues[i].Init((GuideLack.ELackType)item.iResType, item.iResID, item.iNum, string.Empty, null);
                i++;
            }
        }
        // Hides every icon past the reward count; when rewards outnumber icons, the loop above
        // drops the extra rewards and this loop does nothing.
        for (int i = ServerClanPvPData.myData.rewardList.Count; i < iconValues.Length; i++)
        {
            iconValues[i].gameObject.SetActive(false);
        }
    }
    #region 按钮
    void ButtonLook()
    {
        ServerClanPvPMessage.SendLookActive();
    }

    void ButtonReward(GameObject go)
    {
        ServerClanPvPMessage.SendRewardGet();
    }

    void ButtonRaceReview(GameObject go)
    {
        ServerClanPvPMessage.SendScheduleReview();
    }

    #endregion
	
	static AssetBundleLoader.DelegateAdded vq;
	public static void Create()
    {
		MasterWnd.Create("ServerClanPvP/WndSCPvPActivity", null, delegate(GameObject go)
		                         {
		});
    }
}
