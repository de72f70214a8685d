/*
 * A buff slot that cannot be dragged, because Awake sets MvToggle to None. Adding a buff computes
 * the remaining seconds and shows the description, plus a second arrow sprite when the first
 * attribute value is negative. A once-per-second countdown then updates the label, and when it
 * reaches zero the slot removes itself through the BuffList window.
 */
using UnityEngine;

public class BuffSlot : BaseSlot
{
    public const string Prefab = "DynamicPrefabs/UIUnit/BuffSlot";

    public const float Width = 200;
    public const float Height = 100;

    private UILabel lbTime;
    private UILabel lbEffect;
    private UISprite spArrow;

    private float leftTime;

    private void Awake()
    {
        lbTime = transform.Find("lbTime").GetComponent<UILabel>();
        lbEffect = transform.Find("lbEffect").GetComponent<UILabel>();
        spArrow = transform.Find("spArrow").GetComponent<UISprite>();

        MvToggle = MoveToggle.None;
    }

    /// <summary>
    /// Formats the remaining time as hours:minutes:seconds; for example, 3725 gives 01:02:05. The
    /// label turns red under 60 seconds, and at zero the repeat is cancelled and the buff is
    /// removed.
    /// </summary>
    private void CountDuration()
    {
        int time = (int)leftTime;
        string timestr = string.Format(
                "{0:00}:{1:00}:{2:00}",
                time / 3600,
                time % 3600 / 60,
                time % 3600 % 60
            );

        lbTime.text = timestr;

        if (leftTime < 60)
            lbTime.color = Color.red;

        leftTime--;
        if (leftTime <= 0)
        {
            CancelInvoke();

            /// 移除自己
            var wnd = MasterWnd.Wnd as BuffList;
            if (wnd != null)
                wnd.RemoveBuff(this);
        }
    }

    public override BaseObj AddObj(System.ValueType data, GameObject parent)
    {
        var obj = base.AddObj(data, parent);
        var buff = Obj as Buff;

        // Remaining time is the buff's leftTime field minus GlobalMethod.CalcTotalSeconds of the
        // current time.
        leftTime = buff.Data.leftTime - GlobalMethod.CalcTotalSeconds(System.DateTime.Now);

        lbEffect.text = Converter.Bytes2String(Item.GetBase(buff.Data.iID).szDesc);
        var b = new G_ItemBuff();
        ScriptInfo.GetItemBuff(buff.Data.iID, ref b);
        if (b.Attr[0].fValue < 0)
        {
            spArrow.spriteName = "win_jiantou2";
        }

        // The existing timer is cancelled before restarting, so adding a buff again does not run
        // two countdowns.
        CancelInvoke("CountDuration");
        InvokeRepeating("CountDuration", 0, 1);

        return obj;
    }

    public override string strObj
    {
        get { return "DynamicPrefabs/UIUnit/Buff"; }
    }
}
