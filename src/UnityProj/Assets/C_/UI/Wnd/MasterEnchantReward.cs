/**
 * @file MasterEnchantReward.cs
 * @brief masterwnd 附魔界面 草原宝箱
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @class MasterEnchantReward
 * @brief 附魔奖励界面
 */
public class MasterEnchantReward : MasterWnd2
{
    /// <summary>
    /// Parent object under which a row is added for each listed reward.
    /// </summary>
    public GameObject m_objRewardList;

    /// <summary>
    /// Maps reward index to its row. It fills asynchronously as each row finishes loading, and
    /// UpdateDisplay looks rows up here.
    /// </summary>
    private XMap<int, object> m_rewardList = new XMap<int, object>();

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static void Create()
    {
        MasterWnd2.Create("UIUnit/MasterEnchantReward");
    }

    /// <summary>
    /// Reads up to 50 rewards and lists only those with iRewardType 2. They are counted first
    /// because rows load asynchronously. Each load callback adds its row, and the sort runs once
    /// the number of loaded rows reaches that count.
    /// </summary>
    protected override void Init(EventBlocker.EventBlockType blockType = EventBlocker.EventBlockType.Cancel)
    {
        base.Init(blockType);

        G_EnchantReward[] al = null;
        int iCount = 0;
        iCount = EnchantStructs.GetALLEnchantReward(ref al, 50);

        List<Transform> sortlist = new List<Transform>();
       
        int iWealthCount = 0; 
        for (int i = 0; i < iCount; i++)
        {
            if (al[i].iRewardType == 2)
            {
                iWealthCount++;
            }               
        }

        for (int i = 0; i < iCount; i++)
        {
            // Declared inside the loop, so each load callback captures its own reward index.
            int iRewardIndex = al[i].iIndex;          
            if (al[i].iRewardType == 2)
            {
                MasterEnchantRewardItem.Create(iRewardIndex, m_objRewardList, new CallBackFun(OnRewardGet), delegate(GameObject go)
                {
                    MasterEnchantRewardItem item = go.GetComponent<MasterEnchantRewardItem>();
                    m_rewardList.Add(iRewardIndex, item);                   
                    sortlist.Add(item.transform);

                    if (sortlist.Count >= iWealthCount)
                    {
                        SortChildren.Sort(sortlist, 100, 95, 100, 1, SortChildren.Side.Left, false);
                    }                                   
                });   
            }           
        }
    }

    /// <summary>
    /// obj must be an int reward index. A row that has not loaded yet, or is not listed, is
    /// skipped.
    /// </summary>
    public override void UpdateDisplay(object obj)
    {
        int iIndex = (int)obj;
        MasterEnchantRewardItem item = null;
        object o = null;
        m_rewardList.TryGetValue(iIndex, out o);
        item = (MasterEnchantRewardItem)o;
        if (item != null)
        {
            item.UpdateDis();
        }
    }

    private void OnRewardGet(object param)
    {
        int iRewardIndex = (int)param;

        SendEnchantReward(iRewardIndex);
    }

    /// <summary>
    /// A nonzero ENCHANTRWD value means the reward was already claimed. It checks claimed first,
    /// then eligibility, and returns true only when the request is sent.
    /// </summary>
    public static bool SendEnchantReward(int iIndex)
    {
        //已经领取
        if (PlayerData.MyData.GetData<int>(PlayerData.ENCHANTRWD, iIndex) != 0)
        {
            Toast.Show("您已经领取过该奖励" , null , "DynamicPrefabs/UIToast/Toast");
            return false;
        }

        //未达到领取条件
        if (EnchantEntry.CalRewardCanGet(iIndex) == false)
        {
            Toast.Show("还没有达到领取条件，继续努力吧", null, "DynamicPrefabs/UIToast/Toast");
            return false;
        }

        MasterMessage.Send("SendEnchantReward", iIndex);
        return true;
    }

    /// <summary>
    /// Returns true as soon as one type-2 reward is unclaimed and CalRewardCanGet accepts it.
    /// MasterEnchant uses the result to switch the chest animation.
    /// </summary>
    public static bool HasActiveReward()
    {
        G_EnchantReward[] al = null;
        int iCount = 0;
        int iRewardIndex = 0;
        iCount = EnchantStructs.GetALLEnchantReward(ref al, 50);
        for (int i = 0; i < iCount; i++)
        {
            iRewardIndex = al[i].iIndex;
            if (al[i].iRewardType == 2 &&
                PlayerData.MyData.GetData<int>(PlayerData.ENCHANTRWD, iRewardIndex) == 0 &&
                EnchantEntry.CalRewardCanGet(al[i]))
            {
                return true;
            }
        }
        return false;
    }
}
