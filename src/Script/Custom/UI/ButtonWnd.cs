/*
 * A checkbox-style tab button that moves its Caption child between two offsets as it is checked
 * and unchecked. On a user check of a non-default tab with StrWnd set, it tests the master's grade
 * and a required task, then either opens the window named by StrWnd through MasterWnd.Create or
 * toasts the requirement and re-checks the sibling that starts checked. The Tip setter drives a
 * badge sprite and count label.
 */
using UnityEngine;
using System.Collections.Generic;

public class ButtonWnd : UICheckbox
{
    public Vector2 CapCheck = Vector3.zero;
    public Vector2 CapUncheck = Vector2.zero;
    public string StrWnd = null;
    public int needGrade = 0;
    public int needTask = 0;

    public UISprite spBack = null;
    public UILabel lbCnt = null;
    static Dictionary<string, int> qy = null;
    /// <summary>
    /// Receives the new check state; the caption's z stays at -1 in both states.
    /// </summary>
    void OnActivate(bool bCheck)
    {
        Transform tCaption = transform.FindChild("Caption");
        if (bCheck)
        {
            if (tCaption)
            {
                tCaption.localPosition = new Vector3(CapCheck.x, CapCheck.y, -1f);
            }
            // The startsChecked tab skips gating, so falling back to it never re-runs these
            // checks.
            if (!startsChecked && !string.IsNullOrEmpty(StrWnd))
            {
                // Stays empty only when no requirement fails; each failing check overwrites it
                // with its message.
                string needTips = string.Empty;
                //判断等级
                if (needGrade > TownMain.GetMasterInfo().iGrade)
                {
                    needTips = "需要领主等级达到[00FF00]" + needGrade + "[-]";
                    Toast.Show(needTips);
                }
                //判断任务
                if (needTask != 0)
                {
                    G_TaskRelation info;
                    info = new G_TaskRelation();
                    // Fills info by reference; the task name is stored as bytes and converted for
                    // display.
                    ScriptInfo.GetTaskInfo(needTask, ref info);
                    needTips = "需要完成任务[00FF00]" + Converter.Bytes2String(info.cTaskName) + "[-]";
                    Toast.Show(needTips);
                }
                //打开界面或者要求
                if (string.IsNullOrEmpty(needTips))
                {
                    MasterWnd.Create(StrWnd);
                }
                else
                {
                    // Scans every ButtonWnd under the parent, this one included, and checks the
                    // first default tab.
                    ButtonWnd[] arrBts = transform.parent.GetComponentsInChildren<ButtonWnd>();
                    foreach (var bt in arrBts)
                    {
                        if (bt.startsChecked)
                        {
                            bt.isChecked = true;
                            break;
                        }
                    }
                }
            }
        }
        else if (tCaption)
        {
            tCaption.localPosition = new Vector3(CapUncheck.x, CapUncheck.y, -1f);
        }
    }
    /// <summary>
    /// Write-only badge: " " hides it and clears the count, "!" and "full" pick fixed sprites
    /// without touching the label, anything else such as "3" becomes the count text; nothing
    /// happens unless both spBack and lbCnt are set.
    /// </summary>
    public string Tip
    {
        set
        {
            if (spBack && lbCnt)
            {
                switch (value)
                {
                    case " ":
                        spBack.alpha = 0;
                        lbCnt.text = string.Empty; ;
                        break;
                    case "!":
                        spBack.alpha = 1;
                        spBack.spriteName = "uitxt_1";
                        break;
                    case "full":
                        spBack.alpha = 1;
                        spBack.spriteName = "uitxt_2";
                        break;
                    default:
                        spBack.alpha = 1;
                        lbCnt.text = value;
                        break;
                }
                // Resizes the sprite to its native pixel size.
                spBack.MakePixelPerfect();
            }
        }
    }
}
