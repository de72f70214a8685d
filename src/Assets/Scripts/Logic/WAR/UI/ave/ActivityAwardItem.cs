/*
 * Builds one row of the activity reward list: a condition text, up to a few reward icons, and one
 * of two buttons. CreateItem packs the row index and activity data into a Param and hands it to
 * AssetBundleLoader.AddChild with the prefab path; Ready later unpacks that same Param and calls
 * Init. Init sets the buttons, the text and the rewards in that order, then uses the reward count
 * that InitReward left in m_iAwardCount to decide the layout. Clicks come back through ClickDone
 * and ClickGet, which are wired up by message name and read the ActivitiesData kept in m_data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ActivityAwardItem : MonoBehaviour
{
	/// <summary>
	/// Carries the row index and its data through the loader as one object, because AddChild takes
	/// a single parameter.
	/// </summary>
	struct Param
	{
		public int iIndex;
		public ActivitiesData adata;
	};

    private const string PATH = "DynamicPrefabs/Activities/ActivityAwardItem";

    public GameObject m_btGet = null;
    public GameObject m_btDone = null;
    public GameObject m_line = null;
    public UILabel m_lbExplain = null;
    public UILabel m_lbBtDoneTip = null;
    public UILabel m_lbBtGetTip = null;

    /// <summary>
    /// Fixed reward slots, filled from index 0 upward; any slot left unused is hidden at the end of
    /// InitReward.
    /// </summary>
    public PropItem[] m_rewardItem = new PropItem[6];

    private const int WINDOWN_HEIGHT1 = 100;
    private const int WINDOWN_HEIGHT2 = 183;
    /// <summary>
    /// Number of reward slots filled by the last InitReward call. Init reads it to choose the
    /// layout.
    /// </summary>
    private int m_iAwardCount = 0;

    /// <summary>
    /// Activity shown by this row. Init sets it and both click handlers rely on it, so no click can
    /// be handled before Init has run.
    /// </summary>
    ActivitiesData m_data = null;

	// Use this for initialization
	void Start ()
    {
	
	}

	/// <summary>
	/// The Param built here must match the cast in Ready; changing one side means changing the
	/// other.
	/// </summary>
	public static void CreateItem(int iIndex, ActivitiesData data,GameObject parent,AssetBundleLoader.DelegateAdded onFinish)
    {
		Param param = new Param();
		param.iIndex = iIndex;
		param.adata = data;

        AssetBundleLoader.AddChild(parent, PATH, param, onFinish);
    }

    private void Ready(System.Object param)
    {
		Param pp = (Param)param;
        // The object is named after the activity ID, so each row can be told apart by its ID.
        name = pp.adata.GetID().ToString();
		Init( pp.iIndex, pp.adata );
    }


    private void Init(int iIndex,ActivitiesData data)
    {
        // The handlers are found by method name, so renaming ClickDone or ClickGet would silently
        // break the buttons.
        GlobalMethod.RegistObjectMessage(m_btDone, gameObject, "ClickDone", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(m_btGet, gameObject, "ClickGet", UIButtonMessage.Trigger.OnClick, true);

        m_data = data;

        SetButtonState(data.GetCompeleteState ());

		G_ActiveEventData baseVal = data.GetData();
        InitExplain(iIndex, baseVal.iType, baseVal.iProperty1, baseVal.fProperty2);
        InitReward(data);

        // This must run after InitReward, because m_iAwardCount is only correct after that call.
        // With three rewards or fewer, the buttons and the line move to fixed positions; otherwise
        // they stay where the prefab put them.
        if (m_iAwardCount <= 3)
        {
            m_btGet.transform.localPosition = new Vector3(264, -100, 0);
            m_btDone.transform.localPosition = new Vector3(264, -100, 0);
            m_line.transform.localPosition = new Vector3(155, -130, 0);
        }
    }

    /// <summary>
    /// Builds the condition text as the index, a separator, and a sentence chosen by iType, with
    /// fCount1 as the target amount or config ID. It also sets the caption of the Done button.
    /// fCount2 is not read by any branch.
    /// </summary>
    private void InitExplain(int iIndex, int iType, float fCount1, float fCount2)
    {
        string strExplain = iIndex + "、";
        // Types 1–8 and 11–15 print fCount1 cut to an int, so 1500.9 is shown as 1500. Types 9,
        // 10, 16 and 17 treat it as an ID and look up a name.
        switch (iType)
        {
            case 1:
                strExplain += "累计充值" + (int)fCount1 + "钻石 奖励";
                m_lbBtDoneTip.text = "马上充值";
                break;
            case 2:
                strExplain += "单笔充值" + (int)fCount1 + "钻石 奖励";
                m_lbBtDoneTip.text = "马上充值";
                break;
            case 3:
                strExplain += "累计充值" + (int)fCount1 + "钻石 奖励";
                m_lbBtDoneTip.text = "马上充值";
                break;
            case 4:
                strExplain += "单笔消费" + (int)fCount1 + "钻石 奖励";
                m_lbBtDoneTip.text = "马上充值";
                break;
            case 5:
                // Cases 5 and 12 assign the text instead of appending to it, so their text has no
                // index prefix.
                strExplain = "累计登陆" + (int)fCount1 + "天 奖励";
                m_lbBtDoneTip.text = "未完成";
                break;
            case 6:
                strExplain += "领主等级达到" + (int)fCount1 + "级 奖励";
                m_lbBtDoneTip.text = "未完成";
                break;
            case 7:
                strExplain += "宠物等级达到" + (int)fCount1 + "级 奖励";
                m_lbBtDoneTip.text = "未完成";
                break;
            case 8:
                strExplain += "军队等级达到" + (int)fCount1 + "级 奖励";
                m_lbBtDoneTip.text = "马上升级";
                break;
            case 9:
                {
                    G_PetBase tmpData = new G_PetBase();
                    // A return value of 1 means the pet was found. Any other value logs the ID and
                    // shows the fallback text, and the button caption is left as it was.
                    int iRet = ScriptInfo.GetPetBase((int)fCount1, ref tmpData);
                    if (iRet != 1)
                    {
                        Debug.LogError("error pet id = " + (int)fCount1);
                        strExplain = "配置错了，亲！";
                    }
                    else
                    {
                        // Names in the config are UTF‑8 byte arrays. They are decoded and then
                        // passed through RealTrim before display.
                        strExplain += "获得宠物" + Converter.RealTrim(Encoding.UTF8.GetString(tmpData.szName)) + " 奖励";
                        m_lbBtDoneTip.text = "马上升级";
                    }
                }
                break;
            case 10:
                {
                    G_Army tmpData = new G_Army();
                    bool bRet = ScriptInfo.GetArmyBase((int)fCount1, ref tmpData);
                    if (bRet == true)
                    {
                        strExplain += "获得军队" + Converter.RealTrim(Encoding.UTF8.GetString(tmpData.cArmyName)) + " 奖励";
                        m_lbBtDoneTip.text = "未完成";
                    }
                    else
                    {
                        Debug.LogError("error army id = " + (int)fCount1);
                        strExplain = "配置错了，亲！";
                    }
                }
                break;
            case 11:
                strExplain += "军衔等级达到" + (int)fCount1 + "级 奖励";
                m_lbBtDoneTip.text = "马上升级";
                break;
            case 12:
                strExplain = "竞技场排名达到第" + (int)fCount1 + "名 奖励";
                m_lbBtDoneTip.text = "马上战斗";
                break;
            case 13:
                strExplain += "累计金币达到" + (int)fCount1 + "  奖励";
                m_lbBtDoneTip.text = "未完成";
                break;
            case 14:
                strExplain += "累计食物达到" + (int)fCount1 + "  奖励";
                m_lbBtDoneTip.text = "未完成";
                break;
            case 15:
                strExplain += "累计文明度达到" + (int)fCount1 + "  奖励";
                m_lbBtDoneTip.text = "未完成";
                break;
            case 16:
                {
                    List<G_TalentStatus> tmpData = new List<G_TalentStatus>();
                    // Returns how many entries were put in the list. Only the first entry's name
                    // is used, and only when the count is positive.
                    int iRet = ScriptInfo.GetTalentStatus((int)fCount1, tmpData);
                    if (iRet > 0)
                    {
                        strExplain += "学会潜能" + Converter.RealTrim(Encoding.UTF8.GetString(tmpData[0].strName)) + " 奖励";
                        m_lbBtDoneTip.text = "未完成";
                    }
                    else
                    {
                        Debug.LogError("error telent id = " + (int)fCount1);
                        strExplain = "配置错了，亲！";
                    }
                }
                break;
            case 17:
                {
                    G_FightingScene tmpData = new G_FightingScene();
                    int i30Difficulty = 0;
                    int i20Group = 0;
                    int i8Scene = 0;
                    // Splits the packed dungeon ID into difficulty, group and scene. The lookup
                    // uses only group and scene, with 0 as its third argument.
                    TaskData.DecodeDuplicate((int)fCount1, ref i30Difficulty, ref i20Group, ref i8Scene);
                    int iRet = ScriptInfo.GetFightingScene(i20Group, i8Scene, 0, ref tmpData);
                    if (1 == iRet)
                    {
                        strExplain += "通关副本" + Converter.RealTrim(Encoding.UTF8.GetString(tmpData.cSceneName)) + " 奖励";
                        m_lbBtDoneTip.text = "进入副本";
                    }
                    else
                    {
                        Debug.LogError("error tduplicate id = " + (int)fCount1);
                        strExplain = "配置错了，亲！";
                    }
                }
                break;
            default:
                // An unknown type logs an error and keeps only the index prefix as the text.
                Debug.LogError("error type = " + iType);
                break;
        }

        // Every result, including the fallback text, is shown in the colour EE3C0C.
        m_lbExplain.text = GlobalMethod.SetStringColor(strExplain, "EE3C0C");
    }

    /// <summary>
    /// Fills the slots in a fixed order: gold, food, XP, talent, prestige, stamina, then props 1–4.
    /// A reward is added only if its amount is positive and a slot is still free. For example, with
    /// gold 500, XP 0 and prop 1 ×2, slot 0 shows gold, slot 1 shows the prop, slots 2–5 are
    /// hidden, and m_iAwardCount ends at 2.
    /// </summary>
    private void InitReward(ActivitiesData data)
    {
		G_ActiveEventReward reward = data.GetReward();
        PropItem tmpGoods = null;
		// One value object is reused for every slot; each block overwrites its type, ID and count
		// before calling SetInfoNew.
		G_NomalValue rp = new G_NomalValue();

        // Reset so that calling InitReward again starts filling from slot 0.
        m_iAwardCount = 0;

        if (reward.iGold > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            tmpGoods = m_rewardItem[m_iAwardCount];
            // Type 1 entries use fixed IDs for the basic resources: gold 1, food 4, XP 10, talent
            // 6, prestige 12, stamina 5. Type 2 entries use the prop ID from the reward.
            rp.iType = 1;
            rp.iID = 1;
            rp.iCount = reward.iGold;
            tmpGoods.SetInfoNew(rp, 0, 0, "*", true);
            m_iAwardCount++;
        }
        if (reward.iFood > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            tmpGoods = m_rewardItem[m_iAwardCount];
            rp.iType = 1;
            rp.iID = 4;
            rp.iCount = reward.iFood;
            tmpGoods.SetInfoNew(rp, 0, 0, "*", true);
            m_iAwardCount++;
        }
        if (reward.iXP > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            tmpGoods = m_rewardItem[m_iAwardCount];
            rp.iType = 1;
            rp.iID = 10;
            rp.iCount = reward.iXP;
            tmpGoods.SetInfoNew(rp, 0, 0, "*", true);
            m_iAwardCount++;
        }
        if (reward.iTalent > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            tmpGoods = m_rewardItem[m_iAwardCount];
            rp.iType = 1;
            rp.iID = 6;
            rp.iCount = reward.iTalent;
            tmpGoods.SetInfoNew(rp, 0, 0, "*", true);
            m_iAwardCount++;
        }
        if (reward.iPrestige > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            tmpGoods = m_rewardItem[m_iAwardCount];
            rp.iType = 1;
            rp.iID = 12;
            rp.iCount = reward.iPrestige;
            tmpGoods.SetInfoNew(rp, 0, 0, "*", true);
            m_iAwardCount++;
        }
        if (reward.iStamina > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            tmpGoods = m_rewardItem[m_iAwardCount];
            rp.iType = 1;
            rp.iID = 5;
            rp.iCount = reward.iStamina;
            tmpGoods.SetInfoNew(rp, 0, 0, "*", true);
            m_iAwardCount++;
        }
        if (reward.iPropNum1 > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            tmpGoods = m_rewardItem[m_iAwardCount];
            rp.iType = 2;
            rp.iID = reward.iPropID1;
            rp.iCount = reward.iPropNum1;
            tmpGoods.SetInfoNew(rp, 0, 0, "*", true);
            m_iAwardCount++;
        }
        if (reward.iPropNum2 > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            tmpGoods = m_rewardItem[m_iAwardCount];
            rp.iType = 2;
            rp.iID = reward.iPropID2;
            rp.iCount = reward.iPropNum2;
            tmpGoods.SetInfoNew(rp, 0, 0, "*", true);
            m_iAwardCount++;
        }
        if (reward.iPropNum3 > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            tmpGoods = m_rewardItem[m_iAwardCount];
            rp.iType = 2;
            rp.iID = reward.iPropID3;
            rp.iCount = reward.iPropNum3;
            tmpGoods.SetInfoNew(rp, 0, 0, "*", true);
            m_iAwardCount++;
        }
        if (reward.iPropNum4 > 0 && m_iAwardCount < m_rewardItem.Length)
        {
            tmpGoods = m_rewardItem[m_iAwardCount];
            rp.iType = 2;
            rp.iID = reward.iPropID4;
            rp.iCount = reward.iPropNum4;
            tmpGoods.SetInfoNew(rp, 0, 0, "*", true);
            m_iAwardCount++;
        }

		// Only the slots after the last filled one are hidden. This loop does not reactivate slots
		// hidden by an earlier call.
		for (int as1 = m_iAwardCount; as1 < m_rewardItem.Length; as1++)
        {
            m_rewardItem[as1].gameObject.SetActive(false);
        }
    }

    public int GetWindowHeight()
    {
        // Height of all NGUI widgets under this row, measured relative to its own transform and
        // cut to an int.
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(transform);
		return (int)bounds.size.y;
    }

    private void ClickDone()
    {
        // Read for every type but used only by the toasts that show how many days or levels are
        // left, printed in red.
        int iLeftTimes = m_data.GetLeftTimes();

        switch (m_data.GetActivityType())
        {
            // Types 1–4 open the charge window. Types 12–16 do nothing when clicked.
            case 1:
                {
                    ChargeWnd.Create();
                }
                break;
            case 2:
                {
                    ChargeWnd.Create();
                }
                break;
            case 3:
                {
                    ChargeWnd.Create();
                }
                break;
            case 4:
                {
                    ChargeWnd.Create();
                }
                break;
            case 5:
                {
                    Toast.Show("还需要登录 " + GlobalMethod.SetStringColor(iLeftTimes.ToString(), "ff0000") + " 天", null,
                        "DynamicPrefabs/UIToast/Toast");
                }
                break;
            case 6:
                {
                    Toast.Show("还需要升 " + GlobalMethod.SetStringColor(iLeftTimes.ToString(), "ff0000") + " 级", null,
                        "DynamicPrefabs/UIToast/Toast");
                }
                break;
            case 7:
                {
                    Toast.Show("还需要升 " + GlobalMethod.SetStringColor(iLeftTimes.ToString(), "ff0000") + " 级", null,
                        "DynamicPrefabs/UIToast/Toast");
                }
                break;
            case 8:
                {
                    Toast.Show("还需要升 " + GlobalMethod.SetStringColor(iLeftTimes.ToString(), "ff0000") + " 级", null,
                        "DynamicPrefabs/UIToast/Toast");
                }
                break;
            case 9:
                {
                    Toast.Show("还没有该宠物！", null, "DynamicPrefabs/UIToast/Toast");
                }
                break;
            case 10:
                {
                    Toast.Show("还没有该军队！", null, "DynamicPrefabs/UIToast/Toast");
                }
                break;
            case 11:
                {
                    Toast.Show("还需要升 " + GlobalMethod.SetStringColor(iLeftTimes.ToString(), "ff0000") + " 级", null,
                        "DynamicPrefabs/UIToast/Toast");
                }
                break;
            case 12:
                {
                }
                break;
            case 13:
                {
                }
                break;
            case 14:
                {
                }
                break;
            case 15:
                {
                }
                break;
            case 16:
                {
                }
                break;
            case 17:
                {
                    G_ActiveEventData baseVal = m_data.GetData();
                    int iDifficulty = 0;
                    int i20Group = 0;
                    int i8Sence = 0;
                    // Decodes the same packed ID used in InitExplain and guides the player to that
                    // group and scene. The last flag passed is true unless the difficulty is 1.
                    TaskData.DecodeDuplicate(baseVal.iProperty1, ref iDifficulty, ref i20Group, ref i8Sence);
                    GuideConfig.GuideDungeon( new GuideConfig.InfoDungeon( i20Group,i8Sence,false,iDifficulty != 1 ),false );
                }
                break;
            default:
                Debug.LogError("error activity tyep = " + m_data.GetActivityType());
                break;
        }
    }

    private void ClickGet()
    {
        // Only state 1 sends the claim request for this activity ID; every other state just shows
        // a toast.
        if (m_data.GetCompeleteState() == 1)
        {
            ActivitiesNetMsg.SendActiveRequest(m_data.GetID());
        }
        else
        {
            Toast.Show("没有达到领取条件！", null, "DynamicPrefabs/UIToast/Toast");
        }
    }

    private void SetUncompleteLable()
    {
        // Only an unknown activity type changes the Get caption and logs an error; every listed
        // type leaves it unchanged.
        switch (m_data.GetActivityType())
        {
            case 1:
                {
                }
                break;
            case 2:
                {
                }
                break;
            case 3:
                {
                }
                break;
            case 4:
                {
                }
                break;
            case 5:
                {
                }
                break;
            case 6:
                {
                }
                break;
            case 7:
                {
                }
                break;
            case 8:
                {
                }
                break;
            case 9:
                {
                }
                break;
            case 10:
                {
                }
                break;
            case 11:
                {
                }
                break;
            case 12:
                {
                }
                break;
            case 13:
                {
                }
                break;
            case 14:
                {
                }
                break;
            case 15:
                {
                }
                break;
            case 16:
                {
                }
                break;
            case 17:
                {
                }
                break;
            default:
                m_lbBtGetTip.text = "错误类型";
                Debug.LogError("error activity tyep = " + m_data.GetActivityType());
                break;
        }
    }

    /// <summary>
    /// Not started shows the Done button. Completed and already claimed both show the Get button,
    /// with different captions. Any other state hides both buttons and logs an error.
    /// </summary>
    public void SetButtonState(int iState)
    {
        switch (iState)
        {
            case (int)ENUM_ActiveStatus.ACTIVE_UNCOMPLETE:
                {
                    m_btDone.SetActive(true);
                    m_btGet.SetActive(false);
                    break;
                }
            case (int)ENUM_ActiveStatus.ACTIVE_COMPLETED:
                {
                    m_btDone.SetActive(false);
                    m_btGet.SetActive(true);
                    m_lbBtGetTip.text = "可领取";
                    break;
                }
            case (int)ENUM_ActiveStatus.ACTIVE_RECEVED:
                {
                    m_btDone.SetActive(false);
                    m_btGet.SetActive(true);
                    m_lbBtGetTip.text = "已领取";
                    break;
                }
            default:
                {
                    m_btGet.SetActive(false);
                    m_btDone.SetActive(false);
                    Debug.LogError("error state = " + iState);
                    break;
                }
        }
    }
}
