/*
 * Fills one row of a ranking list and reacts to clicks on it. SetData shows the rank, a top-three
 * badge and colour-tagged labels, and remembers the row's user ID. A click opens, hides or shows
 * the single shared UIFloatMenu with view, add-friend and challenge entries. The chosen entry
 * comes back through OnSelectionChange and becomes a network request. The static Challenge can
 * also be called from elsewhere with a diamond amount.
 */
using System;
using UnityEngine;

public class LBChainItem : MonoBehaviour
{
    /// <summary>
    /// Target of the view, friend and challenge requests. It is 0 until SetData runs.
    /// </summary>
    private uint m_iUserId = 0;
    public UISprite m_SpBadge;
    public ArtDigits m_adRank;
    public UILabel m_lbChain;
    public UILabel m_lbClass;
    public UILabel m_lbLevel;
    public UILabel m_lbNickName;
    public UILabel m_lbPower;

    public void SetData(uint iUserId, int iRank, int iChain, int iClass, int iLevel, string szNickName, int iPower)
    {
        // The incoming rank is zero-based and shown from 1, so rank 0 displays "1" with badge
        // "win_1". The badge is set only when m_adRank is assigned, and it is hidden below third
        // place.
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
        if (null != this.m_lbChain)
        {
            // Labels use NGUI colour markup "[rrggbb]…[-]". The chain value gets the lighter
            // ffeeac highlight, while the other columns use 692a00.
            this.m_lbChain.text = "[ffeeac]" + iChain.ToString() + "[-]";
        }
        if (null != this.m_lbClass)
        {
            G_ClassStatus cs = new G_ClassStatus();
            // The class name comes from the class table for iClass and is passed through RealTrim
            // before display.
            ScriptInfo.GetClassStatus(iClass, ref cs);
            this.m_lbClass.text = "[692a00]" + Converter.RealTrim(ref cs.strName) + "[-]";
        }
        if (null != this.m_lbLevel)
        {
            this.m_lbLevel.text = "[692a00]" + iLevel.ToString() + "[-]";
        }
        if (null != this.m_lbNickName)
        {
            this.m_lbNickName.text = "[692a00]" + szNickName + "[-]";
        }
        if (null != this.m_lbPower)
        {
            this.m_lbPower.text = "[692a00]" + iPower.ToString() + "[-]";
        }
    }

    void CheckPlayeInfo()
    {
        // Asks the server for the target user's details, sending both the own ID and the target
        // ID, then closes the menu.
        CMD_G_ViewUser vu = new CMD_G_ViewUser();

        vu.dwUserID = TownMain.GetMasterInfo().dwUserID;
        vu.dwDstUserID = m_iUserId;

        HandleGameNetMessage.SendNetData(Converter.Struct2Bytes(vu), CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_VIEW_USER);
        UIFloatMenu.Close();
    }

    void Challenge()
    {
        Challenge(m_iUserId);
    }

    public static void Challenge(uint userId, int diamond = 0)
    {
        UIFloatMenu.Close();
        CMD_G_CooldownData cd = PlayerData.MyData.GetData<CMD_G_CooldownData>(PlayerData.CD, (int)CD_DATATYPE.TOP_CHALLENGE);
        // cd.leftTime is an end time on the same seconds scale as CalcTotalSeconds(DateTime.Now).
        // For example, an end of 1000 with now at 940 leaves 60 seconds, so a toast is shown and
        // nothing is sent.
        long leftTime = cd.leftTime - GlobalMethod.CalcTotalSeconds(DateTime.Now);
        if (leftTime > 0)
        {
            Toast.Show(GSTR.dictTopChallengErrorTxt[ENUM_TopChallenge.TOPCHALLENGE_TIME] + GlobalMethod.GetLeftTime(cd.leftTime), null, "DynamicPrefabs/UIToast/Toast");
            return;
        }

        CMD_G_MasterData masterInfo = TownMain.GetMasterInfo();
        // diamond is added to the balance, so a cost is given as a negative number. For example,
        // -20 with 15 diamonds gives -5 and shows the shortage box. The default 0 passes unless
        // the balance is already negative.
        if (diamond + masterInfo.iDiamond < 0)
        {
            MessageBox.ShosLackDiamond("钻石不足");
            return;
        }
        byte[] byBuffer = StructTool.BytesFromStruct<CMD_G_TOPCHALLENGE>(new CMD_G_TOPCHALLENGE()
        {
            dwUserID = PlayerData.MyData.GetData<CMD_G_MasterData>().dwUserID,
            dwDstUserID = userId,
            iDiamond = diamond,
        });        

        HandleGameNetMessage.SendNetData(byBuffer, CMD_GAME.MAIN_G_TOP_ENV, CMD_GAME.SUB_G_TOP_CHALLENGE);
    }

    void OnClick()
    {
        // The first click loads the atlas and builds the menu in the load callback. A click while
        // the menu is open for this row hides it; any other click shows it.
        if (!UIFloatMenu.Instance)
        {
            AssetBundleLoader.LoadAtlas("Atlas/UI/UICommon", null,
                delegate(UIAtlas atlas, UISprite sp)
                {
                    UIFloatMenu.Create(Unit.goTemp, atlas, "win_tangkuang", "bt_lv");
                    UIFloatMenu.Instance.Create(m_lbNickName.font, 25, new string[] { "查看", "加为好友", "挑战" });
                    UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
                    UIFloatMenu.Instance.target = gameObject;
                    UIFloatMenu.Instance.EnableItem("加为好友", m_iUserId != PlayerInfo.m_dwGameID && !SocialData.IsFriend(m_iUserId));
                    UIFloatMenu.Instance.EnableItem("挑战", !(m_iUserId == PlayerInfo.m_dwGameID));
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

        // The menu is shared by all rows, so its handler, target and enabled entries are rebound
        // to this row on every click. If the menu is not built yet the method stops here; the load
        // callback does the same setup.
        if (!UIFloatMenu.Instance) return;
        UIFloatMenu.Instance.onSelectionChange = OnSelectionChange;
        UIFloatMenu.Instance.target = gameObject;
        // Add-friend is enabled only for other users who are not yet friends. Challenge is never
        // enabled on the player's own row.
        UIFloatMenu.Instance.EnableItem("加为好友", m_iUserId != PlayerInfo.m_dwGameID && !SocialData.IsFriend(m_iUserId));
        UIFloatMenu.Instance.EnableItem("挑战", !(m_iUserId == PlayerInfo.m_dwGameID));
    }
    void OnSelectionChange(string item)
    {
        switch (item)
        {
            case "查看":
                CheckPlayeInfo();
                break;
            case "加为好友":
                // The name sent is the label's text, which carries the colour markup that SetData
                // put on it.
                SocialData.SendAddFriend(m_iUserId, m_lbNickName.text);
                break;
            case "挑战":
                Challenge();
                break;
            default:
                break;
        }
    }
}
