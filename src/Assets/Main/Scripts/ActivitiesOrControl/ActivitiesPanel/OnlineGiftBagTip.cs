/*
 * A small tip window for an online gift bag. It shows the time left until the activity completes
 * and the activity's rewards. The creation callback stores the data and draws it once; later
 * refreshes need an explicit UpdateDisplay call.
 */
using UnityEngine;

public class OnlineGiftBagTip : MasterWnd
{
    public CityTime m_time;
    public GameObject m_objReward;
    private ActivitiesData m_data;
    void Start()
    {

    }


    public static void Show(ActivitiesData onlineData)
    {
        MasterWnd.Create("Activities/OnlineGiftBagTip", null, delegate(GameObject go)
        {
            OnlineGiftBagTip tip = go.GetComponent<OnlineGiftBagTip>();
            tip.Init(onlineData);
        });
    }

    void Init(ActivitiesData onlineData)
    {
        m_data = onlineData;
        UpdateDisplay();
    }

    public void UpdateDisplay()
    {
        m_time.SetTime(m_data.GetCompeletLeftTime(), false, null);
        m_data.SetReward(m_objReward);
    }
}
