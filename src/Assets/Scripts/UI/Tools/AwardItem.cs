/*
 * Spawns and drives reward pickups in the city scene. CreateManyAwardItems plays a food or money
 * sound and calls CreateOneAwardItem 12 to 14 times; each call adds one AwardItem prefab per
 * positive reward field under City/CityEvent, and the loaded item's Init picks its sprite, the HUD
 * object it flies to and its text, then StartCreate adds a GoldsSpray. In the FallOn state a click
 * or the timer set by FallGroud runs StartDisappear, which plays a sound and uses CurveMove to fly
 * the item to its destination; MoveEnd destroys it when that flight ends.
 */
using UnityEngine;

public class AwardItem : MonoBehaviour
{
    public UISprite m_typeSprite;
    private float m_fSpeedX;
    private float m_fSpeedY;

    private AwardType m_eAwardType;
    /// <summary>
    /// Tracks the pickup's phase; StartDisappear only acts in FallOn and then switches to Moving,
    /// so a second click or the delayed Invoke after a click does nothing.
    /// </summary>
    private MoveState m_moveState = MoveState.Creating1;
    private int m_iAwardCount;

    private CurveMove m_curveMove;

    private E_DropDirection m_dorpDirection;
    
    /// <summary>
    /// Seconds an item lies on the ground before flying off by itself, and seconds the flight
    /// takes.
    /// </summary>
    private float m_fLastTime = 5.0f;
    private float m_fMoveTime = 1.0f;
    private float m_xySize;
    
    private float m_power;

	public UIAtlas m_propAtlas;

    private GameObject m_destination;

    private string m_strText = string.Empty;
   
    void Start()
    {
    }
    
    void OnClick()
    {
        if (m_moveState == MoveState.FallOn)
        {
            StartDisappear();
        }
    }

    void Update()
    {

    
    }
    

    static AudioClip m_audioFly = null;

    public static void CreateManyAwardItems(Vector3 localPosition, AwardItemsInfo awardInfo)
    {
        // Random.Range with ints excludes the upper bound, so 12, 13 or 14 copies are created.
        int count = Random.Range(12, 15);
        // The sound is chosen once for the whole burst: the food sound when iFood is non-zero,
        // otherwise the money sound.
        if (awardInfo.iFood != 0)
        {
            AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_FOOD, AudioMain.STYLE.New);
        }
        else
        {
            AudioMain.PlaySoundAudio(AudioMain.AUDIO_NAME_MONEY, AudioMain.STYLE.New);
        }
        for (int i = 0; i < count; i++)
        {
            CreateOneAwardItem(localPosition, awardInfo);
        }
    }
    
    /// <summary>
    /// Every call spawns a full set, one item per reward kind with a positive amount and one per
    /// prop with a non-zero ID and positive count, each carrying the whole amount.
    /// </summary>
    static void CreateOneAwardItem(Vector3 localPosition, AwardItemsInfo awardInfo)
    {
        // localPosition is a struct copy, so forcing z to -400 affects only the items spawned in
        // this call.
        localPosition.z = -400.0f;
        m_audioFly = null;

        if (awardInfo.iCivi > 0)
        {
            CreateAward(localPosition, AwardType.eCivilization, awardInfo.iCivi);
        }
        if (awardInfo.iFood > 0)
        {
           CreateAward(localPosition, AwardType.eFood, awardInfo.iFood);

        }
        if (awardInfo.iGold > 0)
        {
            CreateAward(localPosition, AwardType.eMoney, awardInfo.iGold);

        }
        if (awardInfo.iProp1 != 0 && awardInfo.iPropNum1 > 0)
        {
            CreatePropItem(localPosition, awardInfo.iProp1, awardInfo.iPropNum1);
        }
        if (awardInfo.iProp2 != 0 && awardInfo.iPropNum2 > 0)
        {
            CreatePropItem(localPosition, awardInfo.iProp2, awardInfo.iPropNum2);
        }
        if (awardInfo.iXp > 0)
        {
            CreateAward(localPosition, AwardType.eXP, awardInfo.iXp);
            
        }
    }
    static void CreateAward(Vector3 centorPosition, AwardType eMoney, int num)
    {
        // The prefab loads asynchronously; position, scale and Init are applied in the callback
        // once the object exists.
        AssetBundleLoader.AddChild(GameObject.Find("City/CityEvent"), "DynamicPrefabs/Worker/AwardItem", null
            , delegate(GameObject go)
            { 
                Transform go_trans = go.transform;
                go_trans.localPosition = new Vector3(centorPosition.x, centorPosition.y, centorPosition.z);
                go_trans.localScale = Vector3.one;
                go.GetComponent<AwardItem>().Init(eMoney, num);
            });
    }
    static void CreatePropItem(Vector3 centorPosition, int propID, int count)
    {
        AssetBundleLoader.AddChild(GameObject.Find("City/CityEvent"), "DynamicPrefabs/Worker/AwardItem", null
           , delegate (GameObject go)
           {
               Transform go_trans = go.transform;
               go_trans.localPosition = new Vector3(centorPosition.x, centorPosition.y, centorPosition.z);
               go_trans.localScale = Vector3.one;
               go.GetComponent<AwardItem>().Init(propID,count);
           });
    }
    
    /// <summary>
    /// Prop rewards use the prop atlas and the icon and name decoded from the item's fixed-size
    /// UTF-8 buffers, and fly to the Button - Item object.
    /// </summary>
    void Init(int iPropID, int iCount)
    {
        m_eAwardType = AwardType.eProp;
        m_iAwardCount = iCount;
       
        m_curveMove = gameObject.AddComponent<CurveMove>();

        m_typeSprite.atlas = m_propAtlas;

        G_ItemBase itemInfo = new G_ItemBase();
       
        ScriptInfo.GetItemBase(iPropID, ref itemInfo);

        m_typeSprite.spriteName = System.Text.Encoding.UTF8.GetString(itemInfo.szIcon).TrimEnd('\0');
        
        if (m_eAwardType == AwardType.eProp)
        {
            m_destination = GameObject.Find("Button - Item");
            m_strText = System.Text.Encoding.UTF8.GetString(itemInfo.szName).TrimEnd('\0') + "  +  " + m_iAwardCount;
        }
        StartCreate();
    }
    void Init(AwardType awardType, int count)
    {
        m_eAwardType = awardType;
        m_iAwardCount = count;



        m_curveMove = gameObject.AddComponent<CurveMove>();

        if (awardType != AwardType.eProp)
        {
            // The sprite name is indexed by the award type's integer value, so the enum order must
            // match the m_noIDIcon array.
            m_typeSprite.spriteName = CityResourceInfo.m_noIDIcon[(int)awardType];

            switch (m_eAwardType)
            {
                case AwardType.eCivilization:
                    m_destination = GameObject.Find("Civili/Icon");
                    m_strText = "文明" + "  +  " + m_iAwardCount;
                    break;

                case AwardType.eFood:
                    m_destination = GameObject.Find("Food/Icon");
                    m_strText = "食物" + "  +  " + m_iAwardCount;
                    break;
                case AwardType.eMoney:
                    m_destination = GameObject.Find("Gold/Icon");
                    m_strText = "金币" + "  +  " + m_iAwardCount;
                    break;
                case AwardType.eXP:
                    m_destination = GameObject.Find("Gold/Icon");
                    m_strText = "经验" + "  +  " + m_iAwardCount;
                    break;

                default:
                    Debug.LogError("err");
                    break;
            }
        }
        else
        {
            Debug.LogError(awardType);
        }
        
        StartCreate();
    }

    void StartCreate()
    {
        m_moveState = MoveState.Creating1;
        // GoldsSpray is given this item's sprite, already resized to its pixel size.
        GoldsSpray spray = gameObject.AddComponent<GoldsSpray>();

        spray.m_sprite = m_typeSprite;
        spray.m_sprite.MakePixelPerfect();
    }
    void SetInfo()
    {
        
    }
    
    void FallGroud()
    {
        AddLight();
        Invoke("StartDisappear", m_fLastTime);
        m_moveState = MoveState.FallOn;
    }
    
    /// <summary>
    /// Completion callback handed to CurveMove; after the flight (Moving) the item is destroyed,
    /// and in FallOn it schedules StartDisappear after m_fLastTime.
    /// </summary>
    void MoveEnd()
    {
        switch (m_moveState)
        {
            case MoveState.Creating1:
               
                break;
            case MoveState.FallOn:
                AddLight();
                Invoke("StartDisappear", m_fLastTime);
                break;
            case MoveState.Moving:
                Destroy(gameObject);
                break;
            default:
                break;
        }
    }
    void AddLight()
    {

    }
    void StartDisappear()
    {
        if (m_moveState != MoveState.FallOn)
        {
            return;
        }

        m_audioFly = AssetBundleLoader.LoadAudio(AudioMain.AUDIO_NAME_MONEY);

        AudioMain.PlaySoundAudio(m_audioFly, 0);

        // The flight target takes x and y from the destination's world position but keeps this
        // item's own z.
        m_curveMove.StartMove(new Vector3(m_destination.transform.position.x, m_destination.transform.position.y, transform.position.z), m_fMoveTime, 100.0f, new MoveEndMsg(MoveEnd));
        m_moveState = MoveState.Moving;
    }
}
