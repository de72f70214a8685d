/*
 * Fills one ranking row showing rank, top-three badge, nickname, level, class, power and team
 * name, and remembers the row's user ID. A click opens, hides or shows the single shared
 * UIFloatMenu with view and add-friend entries. The chosen entry comes back through
 * OnSelectionChange and becomes a network request.
 */
using System;
using UnityEngine;

public class LBFlagItem : MonoBehaviour
{
    private uint m_iUserId = 0;
    public UISprite m_SpBadge;
    public ArtDigits m_adRank;
    public UILabel m_lbNickName;
    public UILabel m_lbLevel;
    public UILabel m_lbClass;
    public UILabel m_lbPower;
    public UILabel m_lbTeamName;

    public void SetData(uint iUserId, int iRank, string szNickName, int iLevel, int iClass, int iPower, string szTeamName)
    {
        // The zero-based rank is shown from 1. Ranks 1–3 show badge sprites "win_1" to "win_3";
        // lower ranks hide the badge.
        iRank = iRank + 1;
        this.m_iUserId = iUserId;
        if (null != this.m_adRank)
        {
            this.m_adRank.SetValueEffect(iRank, ArtDigits.EAlign.Middle, ArtDigits.EEffect.None);
            if (null != this.m_SpBadge)
            {
                switch (iRank)
                {
                    case 1:
                    case 2:
                    case 3:
                        this.m_SpBadge.gameObject.SetActive(true);
                        this.m_SpBadge.spriteName = "win_" + iRank.ToString();
                        break;
                    default:
                        this.m_SpBadge.gameObject.SetActive(false);
                        break;
                }
            }
        }
        if (null != this.m_lbNickName)
        {
            this.m_lbNickName.text = "[692a00]" + szNickName + "[-]";
        }
        if (null != this.m_lbLevel)
        {
            this.m_lbLevel.text = "[692a00]" + iLevel.ToString() + "[-]";
        }
        if (null != this.m_lbClass)
        {
            G_ClassStatus cs = new G_ClassStatus();
            // The class name is looked up by iClass in the class table and trimmed before display.
            ScriptInfo.GetClassStatus(iClass, ref cs);
            this.m_lbClass.text = "[692a00]" + Converter.RealTrim(ref cs.strName) + "[-]";
        }
        if (null != this.m_lbPower)
        {
            // Power is the highlighted column in this row, in ffeeac; the other labels use 692a00.
            this.m_lbPower.text = "[ffeeac]" + iPower.ToString() + "[-]";
        }
        if (null != this.m_lbTeamName)
        {
            this.m_lbTeamName.text = "[692a00]" + szTeamName + "[-]";
        }
    }

    void CheckPlayeInfo()
    {
        // Requests the target user's details using the own ID and this row's ID, then closes the
        // menu.
        CMD_G_ViewUser vu = new CMD_G_ViewUser();

        vu.dwUserID = TownMain.GetMasterInfo().dwUserID;
        vu.dwDstUserID = m_iUserId;

        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(vu), CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_VIEW_USER);
        UIFloatMenu.Close();
    }

    void OnClick()
    {
        // The first click builds the menu inside the asynchronous atlas load callback. A click
        // while it is open for this row hides it; otherwise it is shown.
        if (!UIFloatMenu.Instance)
        {
            AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null,
                delegate(UIAtlas atlas, UISprite sp)
                {
                    UIFloatMenu.Create(Unit.goTemp, atlas, "win_tangkuang", "bt_lv");
                    UIFloatMenu.Instance.Create(m_lbNickName.font, 25, new string[] { "查看", "加为好友" });
                    UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
                    UIFloatMenu.Instance.target = gameObject;
                    UIFloatMenu.Instance.EnableItem("加为好友", m_iUserId != PlayerInfo.m_dwGameID && !SocialData.IsFriend(m_iUserId));
                });
        }
        else if (UIFloatMenu.Instance.IsOpen && UIFloatMenu.Instance.target == gameObject)
        {
            UIFloatMenu.Instance.Hide();
        }
        else
        {
            UIFloatMenu.Instance.Show();
        }

        // Because every row shares the menu, the handler, target and add-friend state are rebound
        // on each click. The method stops if the menu is not built yet.
        if (!UIFloatMenu.Instance) return;
        UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
        UIFloatMenu.Instance.target = gameObject;
        UIFloatMenu.Instance.EnableItem("加为好友", m_iUserId != PlayerInfo.m_dwGameID && !SocialData.IsFriend(m_iUserId));
    }
    void OnSelectionChange(string item)
    {
        switch (item)
        {
            case "查看":
                CheckPlayeInfo();
                break;
            case "加为好友":
                // The label text sent as the name still contains the colour markup set in SetData.
                SocialData.SendAddFriend(m_iUserId, m_lbNickName.text);
                break;
            default:
                break;
        }
    }
}
