/*
 * Map marker for one resource spot. Create adds the prefab under a parent with the spot data,
 * Ready names the object after the spot key, and Init runs. Init caches the slider and team-name
 * parent objects and hides the optional parts, then UpdateItem draws the monster, own-team or
 * other-team state and turns the burst effect on or off. The Set* helpers rely on Init having
 * cached those parents. Clicking harvests an own spot holding resources and otherwise opens
 * ResourceSpotPanel.
 */
using UnityEngine;

public class SpotItem : MonoBehaviour {
    public const string PATH = "DynamicPrefabs/ResourceGrab/SpotItem";
    /// <summary>
    /// Effect IDs keyed by spot section. GetEffectName adds the path prefix and falls back to the
    /// entry under key 1 for unlisted types.
    /// </summary>
    static readonly XMap<int, string> m_strEffectName = new XMap<int, string>{
        {(int)ENUM_RESOURCE_SPOT_SECTION.GOLD, "5027"},
        {(int)ENUM_RESOURCE_SPOT_SECTION.PASSMINERAL, "5029"},
        {(int)ENUM_RESOURCE_SPOT_SECTION.SKILLMINERAL, "5030"},
        {(int)ENUM_RESOURCE_SPOT_SECTION.MAGICMINERAL, "5031"}
    };

    public UILabel m_lbTeamName;
    public UILabel m_lbSpotName;
    public UISlider m_goldSlider;
    public BuildingHeadState m_headStatus;
    public GameObject m_star;
    public UISprite m_spSpotIcon;
    public PropItem m_propRes;
    public PropItem m_propTip;

    GameObject m_objProductSlider;
    GameObject m_objTeamName;
    UISpriteAnimationEx m_effect;

    ResourceSpotData m_spotData;

	void Start () {
	
	}
	
	void Update () {
	
	}

    static public void Create(GameObject parent, ResourceSpotData spotData, AssetBundleLoader.DelegateAdded onFinish) {
        AssetBundleLoader.AddChild(parent, PATH, spotData, onFinish);
    }

    public void Ready(object param) {
        ResourceSpotData spotData = (ResourceSpotData)param;
        name = spotData.GetKey().ToString();
        Init(spotData);
    }

    /// <summary>
    /// The Init* calls must run before UpdateItem, because the Set* helpers use the parent objects
    /// they cache.
    /// </summary>
    public void Init(ResourceSpotData spotData) {
        m_spotData = spotData;

        InitHeadStatus();
        InitProductSlider();
        InitTeamName();
        InitStar();

        UpdateItem();
    }

    /// <summary>
    /// Can be called again to refresh after the spot data changes. The effect is shown while the
    /// spot is not normal.
    /// </summary>
    public void UpdateItem() {
        m_spSpotIcon.spriteName = m_spotData.GetIconName();
        m_spSpotIcon.MakePixelPerfect();

        if (m_spotData.IsMonster()) {
            SetMonsterStatus();
        } else if (m_spotData.IsMine()) {
            SetMyTeamStatus();
        } else {
            SetOtherTeamStatus();
        }
        SetEffect(!m_spotData.IsNomal());
    }

    /// <summary>
    /// Own spot with resources gives a harvest request. Anything else, including an own spot with 0
    /// resources, opens the detail panel.
    /// </summary>
    void OnClick() {
        if (m_spotData.IsMine() && m_spotData.GetResCountCur() > 0) {
            CMD_G_ResSpotInfo spotInfo = m_spotData.GetSpotInfo();
            ResourceGrabNetMsg.SendHarvestApply(spotInfo.teamInfo.dwTeamID, spotInfo.iScenceID, spotInfo.iSpotID);
        } else {
            ResourceSpotPanel.Create(m_spotData);
        }
    }

    void InitHeadStatus() {
        // The head-status icon routes its clicks to this item's OnClick, the same as the marker.
        GlobalMethod.RegistObjectMessage(m_headStatus.gameObject, gameObject, "OnClick", UIButtonMessage.Trigger.OnClick, true);
        SetHeadStatus(false);
    }
    void SetHeadStatus(bool bActive) {
        if (m_headStatus.gameObject.activeSelf != bActive) {
            m_headStatus.gameObject.SetActive(bActive);
        }
        if (bActive) {
            m_headStatus.Init("icon_shiqu", false);
        }
    }

    void InitStar() {
        SetStar(false);
    }

    void SetStar(bool bActive) {
        if (m_star.activeSelf != bActive) {
            m_star.SetActive(bActive);
        }
    }

    void InitProductSlider() {
        m_objProductSlider = m_goldSlider.transform.parent.gameObject;
        SetProductSlider(false);
    }

    /// <summary>
    /// The default arguments are only meaningful when hiding. The fill is iCur / iTotal, so 30 of
    /// 120 gives 0.25, and a total of 0 shows a full bar.
    /// </summary>
    void SetProductSlider(bool bActive, int iType = 1, int iID = 0, int iCur = 1, int iTotal = 1) {
        if (m_objProductSlider.activeSelf != bActive) {
            m_objProductSlider.SetActive(bActive);
        }

        if (bActive ) {
            G_NomalValue gNoValue;
            gNoValue = new G_NomalValue();
            gNoValue.iType = iType;
            gNoValue.iID = iID;
            gNoValue.iCount = iCur;
            m_propRes.SetInfoNew(gNoValue, 30, 30);

            if (iTotal == 0) {
                m_goldSlider.sliderValue = 1f;
            } else {
                m_goldSlider.sliderValue = (float)iCur / iTotal;
            }
        }
    }

    void InitTeamName() {
        m_objTeamName = m_lbTeamName.transform.parent.gameObject;
        SetTeamName(false);
    }

    void SetTeamName(bool bActive, string str = "") {
        if (bActive != m_objTeamName.activeSelf) {
            m_objTeamName.SetActive(bActive);
        }

        if (bActive) {
            m_lbTeamName.text = str;
        }
    }

    /// <summary>
    /// Only the name is shown. The tip appears only while the spot is not normal, with its count
    /// set to 0.
    /// </summary>
    void SetMonsterStatus() {
        m_lbSpotName.text = m_spotData.GetSpotName();

        SetStar(false);
        SetTeamName(false);
        SetHeadStatus(false);
        SetProductSlider(false);

        G_NomalValue gNoValue = m_spotData.GetProductValue();
        gNoValue.iCount = 0;
        SetProductTip(!m_spotData.IsNomal(), gNoValue);
    }

    void SetOtherTeamStatus() {
        m_lbSpotName.text = m_spotData.GetSpotName();

        SetStar(false);
        SetTeamName(true, "[ffc001]" + m_spotData.GetTeamName() + "[-]");
        SetHeadStatus(false);
        SetProductSlider(false);

        G_NomalValue gNoValue = m_spotData.GetProductValue();
        gNoValue.iCount = 0;
        SetProductTip(!m_spotData.IsNomal(), gNoValue);
    }

    /// <summary>
    /// The tip is always hidden for own spots. FULL shows the head-status icon, IDLE the star, and
    /// PRODUCTING the slider with current product against GetResCountTotal. Other statuses leave
    /// the star, slider and icon as they were.
    /// </summary>
    void SetMyTeamStatus() {
        m_lbSpotName.text = m_spotData.GetSpotName();

        SetTeamName(true, "[0000ff]" + m_spotData.GetTeamName() + "[-]");
        CMD_G_ResSpotInfo spotInfo = m_spotData.GetSpotInfo();

        G_NomalValue gNoValue = new G_NomalValue();
        SetProductTip(false, gNoValue);

        switch (spotInfo.iStatuts) {
            case ENUM_RES_SPOT_STATUS.SPOT_FULL:
                SetStar(false);
                SetProductSlider(false);
                SetHeadStatus(true);
                break;
            case ENUM_RES_SPOT_STATUS.SPOT_IDLE:
                SetStar(true);
                SetProductSlider(false);
                SetHeadStatus(false);
                break;
            case ENUM_RES_SPOT_STATUS.SPOT_PRODUCTING:
                SetStar(false);

                gNoValue = m_spotData.GetProductValue();
                SetProductSlider(true, gNoValue.iType, gNoValue.iID, gNoValue.iCount, m_spotData.GetResCountTotal());
                SetHeadStatus(false);
                break;
        }
    }

    void DestroyEffect() {
        if (m_effect != null) {
            Destroy(m_effect.transform.parent.gameObject);
            m_effect = null;
        }
    }

    /// <summary>
    /// The effect is created on or deleted from this marker's object by GlobalMethod.
    /// </summary>
    void SetEffect(bool bActive) {
        if (bActive) {
            GlobalMethod.CreateEffectAnimation(gameObject, GetEffectName(m_spotData.GetEffectType()), string.Empty, false, 1f, "_UniqueAnimation");
        } else {
            GlobalMethod.DeleteEffectAnimation(gameObject);
        }
    }

    /// <summary>
    /// Type 2 values have their ID replaced by a fixed item ID before display.
    /// </summary>
    void SetProductTip(bool bActive, G_NomalValue gNValue) {
        m_propTip.gameObject.SetActive(bActive);
        if (bActive) {
            if (gNValue.iType == 2) {
                gNValue.iID = 19312;
            }
            m_propTip.SetInfoNew(gNValue, 30, 30);
        }
    }

    /// <summary>
    /// For example, the GOLD section gives "DynamicPrefabs/UIEffects/ui_5027".
    /// </summary>
    static string GetEffectName(int iType) {
        Debug.LogError(iType);
        if(!m_strEffectName.TryGetValue(iType, out var value))
        {
            value = m_strEffectName[1];
        }
        value = "DynamicPrefabs/UIEffects/ui_" + value;
        return value;
    }

}
