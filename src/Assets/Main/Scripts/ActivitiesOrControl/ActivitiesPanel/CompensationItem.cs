/*
 * One row in the compensation list: it shows a present's item and count, and asks the server to
 * grant that present when its button is clicked. AssetBundleLoader.AddChild hands the
 * CMD_G_Present it is given to Ready, which stores the present and its index.
 */
using UnityEngine;

public class CompensationItem : MonoBehaviour
{
    public PropItem m_propItem;
    public GameObject m_btGet;

    private int m_iIndex;
    private CMD_G_Present m_present;
    public static void Create(GameObject parent, CMD_G_Present present)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Activities/CompensationItem", present);
    }

    void Ready(System.Object param)
    {
        Init((CMD_G_Present)param);
    }

    void Init(CMD_G_Present present)
    {
        m_present = present;
        m_iIndex = present.iIndex;
        G_NomalValue nomal;
        nomal = new G_NomalValue();
        nomal.iType = (int)ENUM_NOMAL_VALUE_TYPE.VALUE_TYPE_ITEM;
        nomal.iID = present.iP_ID;
        nomal.iCount = present.iP_Count;
        m_propItem.SetInfoNew(nomal, 0, 0, "x");
    }
    
    void Start()
    {
        GlobalMethod.RegistObjectMessage(m_btGet, gameObject, "ClickGet", UIButtonMessage.Trigger.OnClick);
    }

    void Update()
    {
    }

    void ClickGet()
    {
        // A dwUID of 0 is treated as already claimed, so no request is sent. Any other value sends
        // the stored index.
        if (m_present.dwUID == 0)
        {
            Toast.Show("你已经领取过该奖励了！");
        }
        else
        {
            ActivitiesNetMsg.SendPresentApply(m_iIndex);
        }
    }
}
