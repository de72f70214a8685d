/*
 * Shows the star-reward chest for the current world and claims it over the network. A static
 * isUpdate flag makes Update refresh the chest on the next frame. The refresh reads the next
 * reward row and shows the star count against its cost, in whole stars. When enough stars are
 * collected, the chest opens, its collider turns on and a child spins. A click sends the world ID
 * and the current reward ID to the server.
 */
using UnityEngine;
using System.Text;

public class Reward : MonoBehaviour
{
    public enum RewardState
    {
        REWARD_NOT_ENOUGH = 0,
        REWARD_ENOUGH,
        REWARD_RECEIVE,
    };

    public UILabel labelStar;
    public UISprite sprite;
    public UILabel labelReward;
    public UILabel labelTips;
    public BoxCollider boxCollider;
    /// <summary>
    /// Static, so one set flag is used up by the first Reward whose Update runs next.
    /// </summary>
    public static bool isUpdate = false;

    Transform Rotate;
    Transform rotate1;
    Transform rotate2;

    //当前应该领取的奖励ID
    public int rewordID
    {
        get
        {
            // The claimed index for this world; the table is one-based, so row rewardID + 2 is the
            // next reward. With index 0 it checks row 2 and returns 1, and CheckReword then reads
            // row 2 again. With no such row the result is -1.
            int rewardID = DuplicateData.mRewardInfo[DuplicateWorldMap.entryWorldSceneID];
            G_WorldSceneReward worldSceneReward = new G_WorldSceneReward();
            int count = ScriptInfo.GetWorldSceneReward(DuplicateWorldMap.entryWorldSceneID + 1, rewardID + 2, ref worldSceneReward);
            if (count > 0)
            {
                return rewardID + 1;
            }
            else
            {
                return -1;
            }
        }
    }

    void Start()
    {
        Rotate = transform.Find("Child");
        // rotate1 spins 5 degrees a frame, but only while its parent Child is active.
        rotate1 = Rotate.Find("rotate1");
        Rotate.gameObject.SetActive(false);
    }

    void Update()
    {
        if (isUpdate)
        {
            isUpdate = false;
            CheckReword();
        }

        if (Rotate.gameObject.activeSelf)
        {
            rotate1.Rotate(0, 0, 5);
        }
    }

    /// <summary>
    /// 检测奖励
    /// </summary>
    public int CheckReword()
    {
        // rewordID recomputes a table lookup on every read, and CheckReword reads it several
        // times.
        labelTips.gameObject.SetActive(rewordID < 0 ? true : false);
        if (rewordID < 0)
        {
            // Star counts are kept in half stars and shown halved with integer division; with no
            // next reward, the target shows as "--".
            labelStar.text = DuplicateScenario.starNumCur / 2 + "/--";
        }

        G_WorldSceneReward worldSceneReward = new G_WorldSceneReward();
        int count = ScriptInfo.GetWorldSceneReward(DuplicateWorldMap.entryWorldSceneID + 1, rewordID + 1, ref worldSceneReward);
        // With rewordID -1 this looks up row 0; when no row comes back, the chest shows as closed,
        // cannot be clicked and stops spinning.
        if (count <= 0)
        {
            sprite.spriteName = "icon_baoxiang2";
            sprite.color = Color.white;
            boxCollider.enabled = false;
            Rotate.gameObject.SetActive(false);
            return -1;
        }

        // Example: 7 half stars collected against a cost of 10 shows "3/5", and the chest stays
        // closed because 10 is more than 7.
        labelStar.text = DuplicateScenario.starNumCur / 2 + "/" + worldSceneReward.iScore / 2;
        if (worldSceneReward.iScore <= DuplicateScenario.starNumCur)
        {
            sprite.spriteName = "icon_baoxiang1";
            sprite.color = Color.white;
            boxCollider.enabled = true;
            Rotate.gameObject.SetActive(true);
        }
        else
        {
            sprite.spriteName = "icon_baoxiang2";
            sprite.color = Color.white;
            boxCollider.enabled = false;
            Rotate.gameObject.SetActive(false);
        }

        return rewordID;
    }

    void OnClick()
    {
        CMD_G_GetReward getReward = new CMD_G_GetReward();
        getReward.dwUserID = PlayerInfo.m_dwGameID;
        // The world ID goes out unshifted, while the table lookups use it plus one.
        getReward.iWorldSceneID = DuplicateWorldMap.entryWorldSceneID;
        getReward.iRewardID = rewordID;

        byte[] tmpMsg = Converter.Struct2Bytes(getReward);

        HandleGameNetMessage.SendNetData(tmpMsg, CMD_GAME.MAIN_G_DUPLICATE_EVENT, CMD_GAME.SUB_G_GET_REWARD);

    }

    void RewardTxt()
    {
        StringBuilder sb = new StringBuilder();

        G_WorldSceneReward worldSceneReward = new G_WorldSceneReward();
        ScriptInfo.GetWorldSceneReward(DuplicateWorldMap.entryWorldSceneID + 1, rewordID + 1, ref worldSceneReward);

        // Each reward field adds a line only when it is positive; an item is added only when its
        // base data is found.
        if (worldSceneReward.iExperience > 0)
        {
            sb.Append("经验 +" + worldSceneReward.iExperience);
        }
        if (worldSceneReward.iGold > 0)
        {
            sb.Append("\n金币 +" + worldSceneReward.iGold);
        }
        if (worldSceneReward.iDiamond > 0)
        {
            sb.Append("\n钻石 +" + worldSceneReward.iDiamond);
        }
        if (worldSceneReward.iPotential > 0)
        {
            sb.Append("\n潜能点 +" + worldSceneReward.iPotential);
        }
        if (worldSceneReward.iSkillPrint > 0)
        {
            sb.Append("\n技能点 +" + worldSceneReward.iSkillPrint);
        }
        G_ItemBase itemBase = new G_ItemBase();
        if (worldSceneReward.iCount1 > 0 && ScriptInfo.GetItemBase(worldSceneReward.iGoodsID1, ref itemBase))
        {
            sb.Append("\n道具 +" + ChatMessage.BytesToString(itemBase.szName) + "x" + worldSceneReward.iCount1);
        }
        if (worldSceneReward.iCount2 > 0)
        {
            itemBase = new G_ItemBase();
            if (ScriptInfo.GetItemBase(worldSceneReward.iGoodsID2, ref itemBase))
            {
                sb.Append("\n道具 +" + ChatMessage.BytesToString(itemBase.szName) + "x" + worldSceneReward.iCount2);
            }
        }
        labelReward.text = sb.ToString();

        labelReward.alpha = 1;
    }
}
