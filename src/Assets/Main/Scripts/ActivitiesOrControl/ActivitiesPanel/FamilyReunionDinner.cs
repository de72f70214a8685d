/*
 * Keeps at most one dinner table object in the town that reflects the state of activity type 31.
 * UpdateDinner is the entry point. It destroys the table when the activity has no data. Otherwise
 * it loads the prefab under "City/TownItem" the first time, or re-initialises the table if it
 * already exists. The static m_hInstance is assigned only in the load callback and cleared in
 * OnDestroy, so it tracks the live table. Init sets the sprite and toggles the effect from the
 * activity status. OnClick repeats the same checks before sending the claim request.
 */
using UnityEngine;

public class FamilyReunionDinner : MonoBehaviour
{
    static FamilyReunionDinner m_hInstance = null;

    
    public UISprite m_spDesk;
    public GameObject m_effect;

    private ActivitiesData m_activityData;

    public static FamilyReunionDinner Instance
    {
        get
        {
            return m_hInstance;
        }
    }

	void Start () {
	    
	}
	
	void Update () {
	
	}

    static void Create(GameObject parent, Vector3 position)
    {
    }
    public static void UpdateDinner()
    {
        // Local position of the table under its parent; CityMap.AdjustZ is applied to it once the
        // prefab has loaded.
        Vector3 positionIndexs = new Vector3(-453.6f, 56.2f);

        ActivitiesData data = ActivitiesData.GetFirstDataByType(31);
        if (data == null)
        {   //活动没有开启
            if (m_hInstance != null)
            {
                GameObject.Destroy(m_hInstance.gameObject);
            }
            return;
        }

        if (m_hInstance == null)
        {
            // If the parent object is not found, nothing is created and m_hInstance stays null
            // until a later call.
            GameObject parent = GameObject.Find("City/TownItem");
            if (parent != null)
            {
                AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Activities/FamilyReunionDinner", null, delegate(GameObject go)
                {
                    m_hInstance = go.GetComponent<FamilyReunionDinner>();
                    m_hInstance.Init(data);
                    go.transform.localPosition = CityMap.AdjustZ(positionIndexs);
                });
            }
        }
        else
        {
            m_hInstance.Init(data);
        }
    }

    /// <summary>
    /// Sent by NGUI when the table's collider is clicked. Both guards must pass before the claim
    /// request goes out.
    /// </summary>
    void OnClick()
    {
        if (m_activityData == null || m_activityData.GetOpenStatus() != ActivityStatusControl.E_Status.eOpen)
        {
            Toast.Show("现在还不是开饭时间！");
            return;
        }

        if (m_activityData.GetLeftTimes() <= 0 || m_activityData.GetCompeleteState() != (int)ENUM_ActiveStatus.ACTIVE_COMPLETED)
        {
            Toast.Show("大餐已经领取完了！");
            return;
        }
        ActivitiesNetMsg.SendActiveRequest(m_activityData.GetID());
    }
    void Init(ActivitiesData data)
    {
        m_activityData = data;
        
        // The effect is switched on only when the activity is open, times remain and the state is
        // ACTIVE_COMPLETED. Any status other than eWeit, eClose or eOpen leaves the sprite and
        // effect unchanged.
        if (data.GetOpenStatus() == ActivityStatusControl.E_Status.eWeit || data.GetOpenStatus() == ActivityStatusControl.E_Status.eClose)
        {
            m_spDesk.spriteName = "canzhuo3";
            m_effect.SetActive(false);
        }
        else if (data.GetOpenStatus() == ActivityStatusControl.E_Status.eOpen)
        {
            if (data.GetLeftTimes() <= 0 || data.GetCompeleteState() != (int)ENUM_ActiveStatus.ACTIVE_COMPLETED)
            {
                m_spDesk.spriteName = "canzhuo3";
                m_effect.SetActive(false);
            }
            else
            {
                m_spDesk.spriteName = "canzhuo3";
                m_effect.SetActive(true);
            }
        }
        m_spDesk.MakePixelPerfect();
    }

    void OnDestroy()
    {
        m_hInstance = null;
    }
}
