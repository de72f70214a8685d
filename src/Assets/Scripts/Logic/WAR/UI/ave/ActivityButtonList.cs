/*
 * Owns the pull‑down bar of activity buttons. Once the player has logged in, Update builds the
 * buttons once and slides the bar into position. UpdateButton loads or refreshes one button per
 * type in m_iShowButtonList. CalCanGet drops buttons that have nothing to show. OnLoadFinish lays
 * the rest out in a grid, resizes the background and turns the glow on if anything can be claimed.
 * A static instance lets ActivityButton and other code refresh or hide the bar, and Update copies
 * one button's countdown into lbOnlineTime every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityButtonList : MonoBehaviour
{
    private const int BUTTON_COUNT_PER_LINE = 5;
    private const int BUTTON_SIZE = 92;

    public Transform m_objDragItem = null;
    public UISprite m_spBg = null;
    public UILabel   lbOnlineTime = null;

    private bool m_bInit = false;
    /// <summary>
    /// Y position of the drag area when the bar is hidden; 0 is the shown position.
    /// </summary>
    public int m_iHideY = 210;
    /// <summary>
    /// The order of this array is the order in which buttons are created and refreshed.
    /// </summary>
    private int[] m_iShowButtonList = new int[] 
    {
        (int)ENUM_ActiveType.ACTIVE_ONLINEGIFT,
        (int)ENUM_ActiveType.ACTIVE_CDKEY,
        (int)ENUM_ActiveType.ACTIVE_PHONEV,

        (int)ENUM_ActiveType.ACTIVE_VIP,

        (int)ENUM_ActiveType.ACTIVE_LOTTERY,

        (int)ENUM_ActiveType.ACTIVE_DAILY_LOGIN,
        (int)ENUM_ActiveType.ACTIVE_CHARGE,
        (int)ENUM_ActiveType.ACTIVE_SINGLECHARGE,

        (int)ENUM_ActiveType.ACTIVE_LIMITGIFT,
        (int)ENUM_ActiveType.ACTIVE_SERVER_PVE,
        (int)ENUM_ActiveType.ACTIVE_WISHING
    };
    /// <summary>
    /// Maps activity type to its ActivityButton. CalCanGet removes entries and the load callbacks
    /// add them.
    /// </summary>
    public XMap<int,System.Object> m_btList = new XMap<int,System.Object>();
    private TweenPosition m_tp = null;
    private bool m_bHide = true;
    private UISpriteAnimationEx m_effect = null;
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so the static helpers do nothing while no bar exists.
    /// </summary>
    private static ActivityButtonList m_hInstance;
    public static ActivityButtonList GetInstance
    {
        get { return m_hInstance; }
    }

    void Start()
    {
        m_hInstance = this;
        Vector3 vec3 = m_objDragItem.parent.localPosition;
        // Moves the drag area's parent to this object's x position and keeps its own y and z.
        m_objDragItem.parent.localPosition = new Vector3(transform.localPosition.x, vec3.y, vec3.z);
    }

    void OnDestroy()
    {
        m_hInstance = null;
    }

    public static void UpdateDisplay()
    {
        if (m_hInstance != null)
        {
            m_hInstance.UpdateButton();
        }
    }

    public static void ForcusHideButtons()
    {
        if (m_hInstance != null)
        {
            m_hInstance.HideButtons();
        }
    }

    void Update()
    {
        // Initialisation waits for login and happens only once; later refreshes come through
        // UpdateDisplay.
        if (false == m_bInit)
        {
            if (CityMain.HasLogined())
            {
                m_bInit = true;
                InitButton();
            }
        }

        ActivityButton btLotty = null;
        System.Object obj = null;
        // Follows the button stored under key 21. While its countdown label is visible, the label
        // text is copied here, or a claimable caption once the timer is done. Otherwise the text
        // is cleared.
        m_btList.TryGetValue(21,out obj);
        btLotty = obj as ActivityButton;
        if (btLotty && btLotty.m_time.m_labelTime.gameObject.activeSelf)
        {
            if (btLotty.m_time.IsDone())
            {
                lbOnlineTime.text = "可领取";
            }
            else
            {
                lbOnlineTime.text = btLotty.m_time.m_labelTime.text;
            }
        }
        else
        {
            lbOnlineTime.text = string.Empty;
        }
    }

    private void OnSelect(bool bSelect)
    {
        if (false == bSelect)
        {
            BoxCollider boxCollider = UICamera.lastHit.collider as BoxCollider;
            if (boxCollider)
            {
                Transform objTarget = boxCollider.transform;
                if (MasterWnd.Wnd is OnlineGiftBagTip
                    || objTarget == m_objDragItem
                    || objTarget.parent == m_objDragItem)
                {
                    return;
                }
            }
            HideButtons();
        }
    }

    private void UpdateButton()
    {
        bool bCanGet = false;
        ActivityButton tmp = null;
        System.Object obj = null;
        List<Transform> listBt = new List<Transform>();
        bool bLoadNew = false;
        int iStep = 0;
        // Buttons that already exist are refreshed straight away. Missing ones are loaded, and
        // their callback adds them to m_btList and runs CalCanGet.
        foreach (int indexBT in m_iShowButtonList )
        {
            iStep ++;

            if (m_btList.TryGetValue(indexBT, out obj))
            {
                tmp = obj as ActivityButton;
                tmp.InitButton(indexBT);
                if ( CalCanGet( tmp,listBt))
                {
                    bCanGet = true;
                }
                continue;
            }

            bLoadNew = true;
            ActivityButton.Create(m_objDragItem.gameObject, indexBT, (GameObject go) =>
                {
                    ActivityButton bt = go.GetComponent<ActivityButton>();
                    m_btList.Add(indexBT, bt);
                    if (CalCanGet(bt, listBt))
                    {
                        bCanGet = true;
                    }

                    // The callback finishes the layout once iStep has reached the length of the
                    // list. When nothing needed loading, OnLoadFinish runs directly below instead.
                    if (iStep >= m_iShowButtonList.Length)
                    {
                        OnLoadFinish( bCanGet,listBt );
                    }
                });
        }

        if (bLoadNew == true)
        {
            return;
        }

        OnLoadFinish(bCanGet, listBt);
    }

    private bool CalCanGet(ActivityButton indexBT,List<Transform> listBt )
    {
        bool bRet = false;
        ActivitiesData data = indexBT.GetData();
        // A button is removed and destroyed when it has no current data, when it is a limited gift
        // in state 2, or when it is the wishing activity and DragonBallData reports the wish as
        // finished. Every other button is kept for layout and counts as claimable in state 1.
        if (data == null || ( ( data.GetCompeleteState() == 2 && data.GetActivityType() == (int)ENUM_ActiveType.ACTIVE_LIMITGIFT)
          ||( data.GetActivityType() == (int)ENUM_ActiveType.ACTIVE_WISHING && DragonBallData.myData.WisingFinish()) ) )
        {
            GameObject.Destroy(indexBT.gameObject);
            m_btList.Remove(indexBT.GetActType());
        }
        else
        {
            listBt.Add(indexBT.transform);
            if (data.GetCompeleteState() == 1)
            {
                bRet = true;
            }
        }
        return bRet;
    }

    void OnLoadFinish(bool bCanGet,List<Transform> listBt)
    {
        SetEffect(bCanGet);

        // Rows hold at most five buttons of 92 units. For 7 buttons, iButtonCount is 5 and
        // lineCount is 2, so the background becomes 470 × 194 (92·5+10 by 92·2+10).
        SortChildren.Sort(listBt, BUTTON_SIZE, BUTTON_SIZE, BUTTON_COUNT_PER_LINE, BUTTON_COUNT_PER_LINE, SortChildren.Side.Right);
        Vector3 scale = m_spBg.transform.localScale;
        int iButtonCount = listBt.Count > BUTTON_COUNT_PER_LINE ? BUTTON_COUNT_PER_LINE : listBt.Count;
        int iLeftCount = listBt.Count % BUTTON_COUNT_PER_LINE;
        int lineCount = listBt.Count / BUTTON_COUNT_PER_LINE;
        if (iLeftCount != 0)
        {
            lineCount++;
        }
        scale.x = BUTTON_SIZE * iButtonCount + 10;
        scale.y = BUTTON_SIZE * lineCount + 10;
        m_spBg.transform.localScale = scale;
    }

    private void InitButton()
    {
        UpdateButton();
        Move();
    }

    private void Move()
    {
        Vector3 vTo = m_objDragItem.localPosition;
        if (m_bHide)
        {
            vTo.y = m_iHideY;
        }
        else
        {
            vTo.y = 0;
        }
        // Each move adds a new 0.3 s TweenPosition from the current position. MoveEnd destroys
        // that tween when it finishes.
        m_tp = m_objDragItem.gameObject.AddComponent<TweenPosition>();
        m_tp.from = m_objDragItem.localPosition;
        m_tp.to = vTo;
        m_tp.onFinished = this.MoveEnd;
        m_tp.duration = 0.3f;
    }

    private void OnClick()
    {
        // Clicking the bar itself switches between shown and hidden.
        m_bHide = !m_bHide;
        Move();
    }

    private void MoveEnd(UITweener tween)
    {
        Destroy(tween);
    }

    public void HideButtons()
    {
        m_bHide = true;
        Move();
    }

    private void SetEffect(bool bActivc)
    {
        if (bActivc)
        {
            GlobalMethod.CreateEffectAnimation(gameObject, "DynamicPrefabs/UIEffects/ui_5026", "5026_");
        }
        else
        {
            GlobalMethod.DeleteEffectAnimation(gameObject);
        }
    }
}
