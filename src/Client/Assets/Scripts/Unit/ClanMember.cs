/*
 * CLI_ClanMember pairs a clan id with a user id. ClanMember uses that pair to read the member
 * record from ClanData and shows the member's occupation. Under a ClanMemberSlot or ClanRelicSlot
 * it shows a static avatar. Anywhere else it shows the master sprite playing a looping daiji_
 * animation at 4 frames per second.
 */
using UnityEngine;

// Clan id, user id
public struct CLI_ClanMember
{
    public uint ClanID;
    public uint UserID;

    public CLI_ClanMember(uint clan, uint user)
    {
        ClanID = clan;
        UserID = user;
    }
}

public class ClanMember : Obj<CLI_ClanMember>
{
    public UISprite spIcon;

    private void Start()
    {

    }

    private void Update()
    {

    }

    /// <summary>
    /// Reads the CT_CLAN_MEMBER record keyed by UserID from the ClanData instance for ClanID.
    /// </summary>
    public CMD_G_FightTeamMember getInfo()
    {
        return ClanData.GetInstance(Data.ClanID).GetData<CMD_G_FightTeamMember>((int)ClientType.CT_CLAN_MEMBER,
            Data.UserID);
    }

    public override void Init(CLI_ClanMember data)
    {
        base.Init(data);

        var info = getInfo();

        // Clearing the sprite name first keeps the previous image from showing while the atlas
        // loads.
        spIcon.spriteName = null;

        if (transform.parent.GetComponent<ClanMemberSlot>() != null || transform.parent.GetComponent<ClanRelicSlot>() != null)
        {
            AssetBundleLoader.LoadAtlas(
                "DynamicPrefabs/BattleUnitAvatar/tx_" + info.iOccupation,
                spIcon, (atlas, sp) =>
                {
                    sp.MakePixelPerfect();
                }
            );
        }
        else
        {
            AssetBundleLoader.LoadAtlas(
                "DynamicPrefabs/BattleUnit/Masters/" + info.iOccupation + "/ma" + info.iOccupation,
                spIcon, (atlas, sp) =>
                {
                    sp.spriteName = "daiji_1";
                    sp.MakePixelPerfect();

                    // The animation component is added only after the atlas loads, so its frames
                    // resolve against the loaded atlas.
                    var anim = spIcon.gameObject.AddComponent<UISpriteAnimationEx>();
                    anim.mFPS = 4;
                    anim.m_bIsLoop = true;
                    anim.namePrefix = "daiji_";
                }
            );
        }
    }
}
