/*
 * Base shop window holding a list of ShopSlot goods for one ShopType. UpdateDisplay refreshes the
 * slot whose item matches an incoming item record for this shop. ShowItemTip records the selected
 * item in a static field shared by all shop windows. CalcNextRefreshTime turns the configured
 * refresh times into the text for the next refresh. Subclasses can override listGoods and the
 * empty drag and slot hooks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ShopWnd : MasterWnd
{
    /// <summary>
    /// The numeric values matter, because UpdateDisplay compares them with CMD_G_ItemData.iIndex.
    /// </summary>
    public enum ShopType
    {
        None = 0,
        Normal = 1,
        Mall = 2,
        Black = 3,
        Personal = 5
    }

    public struct GoodKey
    {
        public ShopType type;
        public int key;
    }

    public ShopType Type = ShopType.None;
    public UIPanel pnClip;
    public UILabel lbMoney;

    protected static Item mItem = null;
    public static Item SelectedItem
    {
        get { return mItem; }
    }

    protected List<ShopSlot> slotList = new List<ShopSlot>();
    /// <summary>
    /// UpdateDisplay searches this list, while OnDestroy returns the slotList entries to the pool.
    /// </summary>
    protected virtual List<ShopSlot> listGoods
    {
        get { return slotList; }
    }

    void Awake()
    {
        if (pnClip != null)
        {
            UIDraggablePanel p = pnClip.GetComponent<UIDraggablePanel>();
            if (p != null)
            {
                p.onDragFinished = OnDragFinished;
            }
        }
        GuideArrow.Pause();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    protected override void OnDestroy()
    {
        foreach (ShopSlot slot in slotList)
        {
            slot.DestroyPooled();
        }
        base.OnDestroy();
    }

    private void OnDragFinished()
    {
    }

    protected virtual void AdjustDragPosition()
    {
    }

    protected virtual void AsignSlot(ShopSlot slot, int idx)
    {
    }

    public override void ShowItemTip(object obj)
    {
        mItem = obj as Item;
    }

    public override void UpdateDisplay(object obj)
    {
        if (obj is CMD_G_ItemData)
        {
            CMD_G_ItemData cmd = (CMD_G_ItemData)obj;
            // Only updates for this shop's type are applied, and only the first slot whose item ID
            // matches is refreshed.
            if (cmd.iIndex == (int)Type)
            {
                foreach (ShopSlot slot in listGoods)
                {
                    if (slot.Obj.Data.iID == cmd.iID)
                    {
                        slot.AddObj(cmd, null);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads config keys 620-629 for the black market and 610-619 otherwise; each entry with
    /// fMinVal above 0 is a refresh time in seconds after midnight. The result is the nearest time
    /// more than 60 ahead of now, or the first configured time plus one day when none remains.
    /// Example: with times 36000 and 72000, at 15:00 the result is 20点0分0秒. At 21:00 both are past,
    /// so 122400 minus 86400 gives 明天10点0分0秒.
    /// </summary>
    public string CalcNextRefreshTime()
    {
        int skeyBegin = 0, skeyEnd = 0;
        if (Type == ShopType.Black)
        {
            skeyBegin = 620;
            skeyEnd = 629;
        }
        else 
        {
            skeyBegin = 610;
            skeyEnd = 619;
        }

        float now = GlobalMethod.CalcTotalSeconds(DateTime.Now);
        float last = float.MaxValue;
        float seconds = 0f;
        for (int i = skeyBegin; i <= skeyEnd; i++)
        {
            G_ValueRange cmd = new G_ValueRange();
            if (ScriptInfo.GetValueRange(i, ref cmd)
                && cmd.fMinVal > 0f)
            {
                float abs = GlobalMethod.CalcTotalSeconds(DateTime.Today.AddSeconds(cmd.fMinVal));
                float diff = abs - now;
                if (seconds == 0f)
                    seconds = cmd.fMinVal + (24 * 3600);
                if (diff > 60 && diff < last)
                {
                    last = diff;
                    seconds = cmd.fMinVal;
                }
            }
        }
        // When no entry qualifies, seconds stays 0 and the result is 0点0分0秒.
        string day = string.Empty;
        if (seconds > (24 * 3600))
        {
            seconds -= (24 * 3600);
            day = "明天";
        }
        // Splits the time of day into hours, minutes and seconds: 72000 gives 20, 0 and 0.
        int hour = (int)seconds / 3600;
        int min = (int)seconds % 3600 / 60;
        int sec = (int)seconds % 3600 % 60;

        return day + hour.ToString() + "点" + min.ToString() + "分" + sec.ToString() + "秒";
    }
}
