/*
 * Room seat for one team member. It shows the member's labels and status badge and lets the player
 * drag members between seats to reorder the team. Awake sets up drag handling so that a drag
 * starts only after a long press. OnLongpress records the dragged member, and ReleaseItem turns a
 * drop onto another active seat into a position swap request to the server. The static selectID,
 * mSrcID and mDstID are shared by every seat and are reset whenever any seat runs Awake. A plain
 * click on another member's seat opens the social popup instead.
 */
using UnityEngine;

public class TeamUserSlot : Slot<TeamUser, TeamUserStruct>
{
    protected const float clickDuration = 0.2f;
    public UILabel mLabelName;
    public UISprite mSpriteHead;
    public UILabel mLabelGrade;
    public UILabel mLabelPowerValue;
    public GameObject mGoStatus;
    public GameObject mGoUserInfo;
    protected bool bClicked;
    protected float clickTime;

    readonly string[] statusSprites = new string[] { "win_hongtiao", "win_lantiao" };
    static public int selectID = -1;

    static public uint mDstID;
    static public uint mSrcID;
    void Awake()
    {//进行拖曳的处理
        // The drag component is stored in dragObj and set up so that moving stops as soon as input
        // stops. MvToggle ties the start of a drag to the long press.
        dragObj = gameObject.AddComponent<UIDragObject>();
        gameObject.AddComponent<Longpress>();
        dragObj.dragEffect = UIDragObject.DragEffect.None;
        dragObj.momentumAmount = 0;     //拖曳动量为0，拖曳及时停止
        // In NGUI a zero drag scale lets the object move along no axis; ReleaseItem sets it back
        // to zero after each drop.
        dragObj.scale = Vector3.zero;
        MvToggle = MoveToggle.OnLongpressed;
        ObjPosition = new Vector3(-13, 11, 0);
        selectID = -1;
        mDstID = 33;
        mSrcID = 33;
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Reset()
    {
        // Clearing GetDragging drops any reference to an item dragged from this seat.
        GetDragging = null;
    }

    public void InterfaceInit(TeamUserStruct data)
    {
        mLabelName.text = "[FFECAC]" + data.cUserName + "[-]";
        mLabelGrade.text = "[692A00]" + data.iGrade + "[-]";
        mLabelPowerValue.text = "[692A00]战斗力:[-][0E7300]" + data.iFightingPower + "[-]";

        ReadyInit();
    }

    public void ReadyInit()
    {
        // The room owner always gets the red owner badge, whatever their status. Other members
        // show the blue ready badge only when their status is READY; otherwise the badge is
        // hidden.
        TeamUserStruct userInfo = Obj.Data;
        UISprite sprite = mGoStatus.transform.FindChild("Background").GetComponent<UISprite>();
        UILabel statusLabel = mGoStatus.transform.FindChild("Label").GetComponent<UILabel>();

        if (userInfo.isRoomOnwer)
        {
            mGoStatus.SetActive(true);
            sprite.spriteName = statusSprites[0];
            statusLabel.text = "房主";
        }
        else if (Obj.Data.status != (int)ENUM_TeamDuplicate.TEAMDUPLICATE_STATUS_READY)
        {
            mGoStatus.SetActive(false);
        }
        else
        {
            mGoStatus.SetActive(true);
            sprite.spriteName = statusSprites[1];
            statusLabel.text = "准备";
        }
    }

    public void SetReady(int order)
    {
        // The status for this seat is read from the room info's iStatus array at the given seat
        // order.
        ENUM_TeamDuplicate roomStatus =
            (ENUM_TeamDuplicate)TeamDuplicateData.mTeamRoomData.mRoomInfo.iStatus[order];
        TeamUserStruct userData;
        TeamUser comp = new TeamUser();
        if (Obj != null)
            comp = Obj;
        else if (Unit.goTemp != null)
        {
            // With no member in this seat, the TeamUser is taken from Unit.goTemp. If that object
            // has none, nothing is updated.
            comp = Unit.goTemp.GetComponentInChildren<TeamUser>();
            if (comp == null)
                return;
        }

        userData = comp.Data;
        userData.status = (int)roomStatus;
        // The new status is written back through Init, which also reloads the head atlas and
        // animation.
        comp.Init(userData);
    }

    protected override void OnClick()
    {
        // Empty seats and the player's own seat open no popup.
        if (Obj == null)
            return;
        if (Obj.Data.dwUserID == PlayerInfo.m_dwGameID)
            return;

        CMD_G_FriendData data = new CMD_G_FriendData();
        data.dwUserID = PlayerInfo.m_dwGameID;

        data.dwF_UID = Obj.Data.dwUserID;
        data.cF_NickName = Obj.Data.cUserName;
        data.iF_Grade = Obj.Data.iGrade;
        data.iF_Occupation = Obj.Data.iOccupation;

        // The room owner gets the owner variant of the popup, and other members get the plain one.
        if (TeamDuplicateData.mTeamRoomData.mIsRoomOnwer)
            PopupButtons.Show(SocialType.TeamUserOnwer, data, gameObject);
        else
            PopupButtons.Show(SocialType.TeamUser, data, gameObject);
    }
    public override string strObj
    {
        get
        {
            return "DynamicPrefabs/TeamDuplicate/TeamUser";
        }
    }

    protected override void OnLongpress()
    {
        // An empty seat records user id 0, and selectID takes that user's seat order from the room
        // data.
        mSrcID = Obj == null ? 0 : Obj.Data.dwUserID;
        selectID = TeamDuplicateData.mTeamRoomData.GetPositionOrder(mSrcID);
        base.OnLongpress();
    }

    protected override void ReleaseItem(TeamUser myIt, Collider col)
	{
        gameObject.GetComponent<UIDragObject>().scale = Vector3.zero;
        // A drop counts as a swap only on another seat that is active. A drop anywhere else goes
        // to the base handling.
        GameObject go = col == null ? null : col.gameObject;
		TeamUserSlot slot = go == null ? null : go.GetComponent<TeamUserSlot>();
        if (slot != null && slot != this && slot.bActivate)
        {
            // The dragged copy is destroyed and only a request is sent; this code does not change
            // the local seat layout.
            Destroy(myIt.gameObject);

            TeamDuplicateData.mRoomState = TeamRoomEnum.POSITION;

            int dstOrder;
            // The target order comes from the target seat's GameObject name, so seats must be
            // named "0", "1" and "2". If parsing fails, TryParse leaves 0.
            int.TryParse(go.name, out dstOrder);
            int srcOrder = TeamDuplicateData.mTeamRoomData.GetPositionOrder(myIt.Data.dwUserID);
            // An identity order with the two seats swapped. For example, source 0 and target 2
            // give {2,1,0}, so the request lists the users from seats 2, 1 and 0 in that order.
            int[] posOrders = new int[]{0, 1, 2};
            posOrders[dstOrder] = srcOrder;
            posOrders[srcOrder] = dstOrder;

            // From here on mSrcID and mDstID hold seat orders, whereas OnLongpress stored a user
            // id in mSrcID.
            mDstID = (uint)dstOrder;
            mSrcID = (uint)srcOrder;
            Debug.Log("交换位置：" + srcOrder + "---"+ dstOrder);

            CMD_G_TeamDuplicatePos rs = new CMD_G_TeamDuplicatePos();
            rs.dwUserID = PlayerInfo.m_dwGameID;
            rs.dwUserPos = new uint[3];
            for (int i=0; i<3; i++)
            {
                Debug.Log(TeamDuplicateData.mTeamRoomData.mRoomInfo.UserInfo[posOrders[i]].dwUserID);
                rs.dwUserPos[i] = TeamDuplicateData.mTeamRoomData.mRoomInfo.UserInfo[posOrders[i]].dwUserID;
            }
            rs.iRoomID = TeamDuplicateData.mTeamRoomData.mRoomInfo.iRoomID;
            byte[] array = Converter.Struct2Bytes(rs);
            HandleGameNetMessage.SendNetData(array, CMD_GAME.MAIN_G_TEAM_DUPLICATE, CMD_GAME.SUB_G_TEAMDUPLICATE_POS);
        }
        else
        {
            base.ReleaseItem(myIt, col);
        }
	}

    public override void AddObj(TeamUserStruct data, GameObject parent = null)
    {
        base.AddObj(data, parent);
        // The labels are refreshed only when the object is placed into this seat itself, not under
        // some other parent.
        if (parent == null || parent == gameObject)
            InterfaceInit(data);
    }

    public static void SwapItem(TeamUserSlot srcSlot, TeamUserSlot dstSlot)
    {

    }
}
