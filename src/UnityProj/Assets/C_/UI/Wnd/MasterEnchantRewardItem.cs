/*
 * Shows one row of the enchant reward list. Create passes a Param holding the reward index and
 * callback to AssetBundleLoader.AddChild. Ready unpacks that Param, names the object after the
 * index and fills in the description and reward item. UpdateDis sets the get button to claimed,
 * claimable or not reached, and a click forwards the reward index to the stored callback.
 */
using UnityEngine;

public class MasterEnchantRewardItem : MonoBehaviour 
{
    public UILabel m_lbDesc;
    public ItemSlot m_itemSlot;

    public EffectButton m_btGet;

    private int m_iRewardIndex = 0;

    private CallBackFun m_callBackFun = null;

    /// <summary>
    /// Carries the reward index and callback through AddChild into Ready.
    /// </summary>
    public struct Param
    {
        public int iIndex;
        public CallBackFun callBack;
    };

	// Use this for initialization
    void Start()
    {

        GlobalMethod.RegistObjectMessage(m_btGet.gameObject, gameObject, "OnGet", UIButtonMessage.Trigger.OnClick);
    }
	
	// Update is called once per frame
	void Update () 
    {	
	}

    public static void Create(int iIndex, GameObject parent, CallBackFun callBack = null, AssetBundleLoader.DelegateAdded onFinish = null)
    {
        Param param = new Param();
        param.iIndex = iIndex;
        param.callBack = callBack;
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/UIUnit/MasterEnchantRewardItem", param, onFinish);
    }

    private void Ready(object param)
    {
        Param p = (Param)param;
        // The index is padded to five digits, so 42 becomes "00042". String order of the names
        // then matches numeric order for indices of up to five digits.
        name = p.iIndex.ToString().PadLeft(5, '0');
        Init(p.iIndex, p.callBack);
    }

    private void Init(int iIndex, CallBackFun callBack)
    {
        m_callBackFun = callBack;
        m_iRewardIndex = iIndex;

        G_EnchantReward stEnchantReward = new G_EnchantReward();
        EnchantStructs.GetEnchantReward(iIndex, ref stEnchantReward);

        m_lbDesc.text = Converter.RealTrim(stEnchantReward.cDes);
        TeamItem eq = TowerMethod.GetOneItem(stEnchantReward.iRewardID);

        // The slot is cleared before the reward item is added, so re-initialising does not stack
        // items.
        m_itemSlot.RemoveObj(null);
        CMD_G_ItemData it = new CMD_G_ItemData();
        it.iID = eq.iID;
        it.iCount = eq.iNum;
        m_itemSlot.AddObj(it, null);

        UpdateDis();
    }


    /// <summary>
    /// A nonzero ENCHANTRWD value shows claimed, with the button disabled. Otherwise
    /// CalRewardCanGet chooses between an enabled, highlighted button and a disabled "not reached"
    /// one.
    /// </summary>
    public void UpdateDis()
    {
        if (PlayerData.MyData.GetData<int>(PlayerData.ENCHANTRWD, m_iRewardIndex) != 0)
        {
            m_btGet.SetEnabled(false);
            m_btGet.SetNomalEffect(false);
            m_btGet.GetComponentInChildren<UILabel>().text = "已领取";
        }
        else if (EnchantEntry.CalRewardCanGet(m_iRewardIndex))
        {
            m_btGet.SetEnabled(true);
            m_btGet.SetNomalEffect(true);
            m_btGet.GetComponentInChildren<UILabel>().text = "未领取";
        }
        else
        {
            m_btGet.SetEnabled(false);
            m_btGet.SetNomalEffect(false);
            m_btGet.GetComponentInChildren<UILabel>().text = "未达成";
        }
    }

    /// <summary>
    /// Forwards this row's reward index to the callback. With no callback, a click does nothing.
    /// </summary>
    void OnGet()
    {
        if (m_callBackFun != null)
        {
            m_callBackFun((object)m_iRewardIndex);
        }
    }

    private void SetEffectButton()
    {
    }
}
