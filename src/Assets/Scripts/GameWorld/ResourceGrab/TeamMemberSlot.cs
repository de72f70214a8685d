/*
 * TeamMember is the dragged object that shows one clan member's icon, and TeamMemberSlot holds it
 * in the SpotSettingPanel member list. A long press or a mostly vertical drag lifts a copy of the
 * member. Dropping it on a DependSlot puts it there and sends any member already in that
 * DependSlot back to its own list slot. InArray marks a member who has already been placed and
 * shows the mark object, and a long press is refused while it is set.
 */
using UnityEngine;

/// <summary>
/// 小队成员对象
/// </summary>
public class TeamMember : Obj<CLI_ClanMember>
{
    public UISprite spIcon;

    void Start()
    {
    }

    void Update()
    {
    }

    public CMD_G_FightTeamMember getInfo()
    {
        // Looks up the member record in the ClanData instance of Data.ClanID, keyed by
        // Data.UserID.
        return ClanData.GetInstance(Data.ClanID).GetData<CMD_G_FightTeamMember>(ClanData.MEMBER, Data.UserID);
    }
    public override void Init(CLI_ClanMember data)
    {
        base.Init(data);
        CMD_G_FightTeamMember member = this.getInfo();
        //判断是头像还是弓箭兵让小箭头
        if (this.transform.parent.GetComponent<TeamMemberSlot>() != null)
        {
            // A parent with a TeamMemberSlot means the object sits in the member list and shows
            // the avatar for the occupation. Any other parent, such as a DependSlot, loads the
            // occupation's unit sheet instead and plays it as a looping idle animation.
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnitAvatar/tx_" + member.iOccupation, this.spIcon, (atlas, sp) => { sp.MakePixelPerfect(); });
        }
        else
        {
            //这是小箭头
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/BattleUnit/Masters/" + member.iOccupation + "/ma" + member.iOccupation, this.spIcon, (atlas, sp) =>
            {
                sp.spriteName = "daiji_1";
                sp.MakePixelPerfect();
                UISpriteAnimationEx anix = sp.gameObject.AddComponent<UISpriteAnimationEx>();
                // Frames named with the daiji_ prefix play at 4 frames per second and loop.
                anix.mFPS = 4; anix.m_bIsLoop = true; anix.namePrefix = "daiji_";
            });
        }
    }
}

public class TeamMemberSlot : Slot<TeamMember, CLI_ClanMember>
{
    public const float Width = 130.0f;
    public const float Height = 125.0f;

    /// <summary>
    /// Static, so it is shared by every slot. It is set when a drag is mostly horizontal and
    /// cleared on the next press.
    /// </summary>
    static bool bScrolling = false;

    private bool mInArray; //标识是否已经上阵

    public bool InArray
    {
        get
        {
            return this.mInArray;
        }
        set
        {
            mInArray = value;
            // goMark is found in Awake, so InArray must not be set before Awake has run.
            goMark.gameObject.SetActive(mInArray);
        }
    }

    private GameObject goMark;
    private UILabel lbName;

    void Awake()
    {
        this.gameObject.AddComponent<Longpress>();
        dragObj = this.gameObject.AddComponent<UIDragObject>();
        dragObj.dragEffect = UIDragObject.DragEffect.None;
        dragObj.momentumAmount = 0.0f;
        dragObj.scale = Vector3.zero;

        // The parent must carry a UIDraggablePanel, so horizontal drags scroll the member list.
        this.gameObject.AddComponent<UIDragPanelContents>().draggablePanel = cachedTransform.parent.GetComponent<UIDraggablePanel>();

        MvToggle = MoveToggle.OnLongpressed;
        // Objects are lifted only by a long press, and as copies, so the list keeps its member
        // while a copy is dragged.
        dragType = DragType.Copy;

        lbName = transform.Find("lbName").GetComponent<UILabel>();
        goMark = transform.Find("GOMark").gameObject;
        goMark.SetActive(false);
    }
	// Use this for initialization
	void Start ()
    {	
	}
	
	// Update is called once per frame
	void Update ()
    {	
	}

    #region Trigger Method//触发
    protected override void OnClick()
    {
    }

    protected override void OnPress(bool pressed)
    {
        base.OnPress(pressed);

        if (pressed && bScrolling)
        {
            bScrolling = false;
        }
    }

    protected override void OnDrag(Vector2 delta)
    {
        if (bScrolling)
        {
            //检测滚动方向
            return;
        }

        // Delta (2, 10) is mostly vertical and starts a lift through OnLongpress. Delta (10, 2)
        // sets bScrolling, and further drags are ignored until the next press.
        float deltaX = Mathf.Abs(delta.x);
        if (deltaX < Mathf.Abs(delta.y))
        {
            OnLongpress();
        }
        else
        {
            bScrolling = true;
        }
    }

    protected override void OnLongpress()
    {
        // Lifting is allowed only while SpotSettingPanel is the open window and this member is not
        // yet placed.
        if ((MasterWnd2.InstanceEx is SpotSettingPanel) && InArray == false)
        {
            base.OnLongpress();
        }
    }
    #endregion
    public override string strObj
    {
        get
        {
            return "DynamicPrefabs/ResourceGrab/TeamMember";
        }
    }

    /// <summary>
    /// A drop on a DependSlot moves the member there and marks this slot InArray. A drop anywhere
    /// else puts the object back into this slot.
    /// </summary>
    protected override void ReleaseItem(TeamMember obj, Collider col)
    {
        GameObject goCheck = col == null ? null : col.gameObject;
        DependSlot slot = goCheck == null ? null : goCheck.GetComponent<DependSlot>();

        if (slot != null)
        {
            //如果目标槽中有值判断是来自slot，还是本panel inArray
            if (slot.Obj)
            {
                // Finds the list slot of the member being replaced; the cast assumes
                // SpotSettingPanel is the current window.
                TeamMemberSlot exiSlot = (MasterWnd2.InstanceEx as SpotSettingPanel).FindSlot(slot.Obj.Data.UserID);
                if (exiSlot)
                {
                    exiSlot.PutObj(slot.Obj);
                    exiSlot.InArray = false;
                }
            }

            //如果在slot中，什么也不做，否则还原
            slot.PutObj(obj);

            InArray = true;
        }
        else
        {
            this.PutObj(obj);
        }
    }


    public override void AddObj(CLI_ClanMember data, GameObject parent = null)
    {
        base.AddObj(data,parent);
        CMD_G_FightTeamMember member = ClanData.GetInstance(data.ClanID).GetData<CMD_G_FightTeamMember>(
            ClanData.MEMBER, data.UserID);
        // The name and fighting power use NGUI colour markup, where [-] ends a colour.
        lbName.text = "[692a00]" + member.cNickName + "\n战斗力: [-][ffeeac]" + member.iFightingPower + "[-]";
        InArray = false;
    }

}
