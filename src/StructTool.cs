/*
 * Converts game message structs to and from byte arrays, either through native functions in the
 * DataConverter library or through .NET marshaling. Each struct that has native support comes with
 * two entry points. An XToString function writes the struct into an unmanaged buffer, and a
 * StringToX function fills the struct from one. A private StConv<T> wraps one such pair and is
 * stored in the static mapStructs table under the struct's short type name, which InsertFunc adds.
 * The public StructFromBytes, BytesFromStruct, StructsFromBytes and BytesFromStructs look the type
 * up in that table first; otherwise they fall back to Marshal.PtrToStructure or
 * Marshal.StructureToPtr over a scratch buffer from AllocHGlobal, and they free that buffer before
 * returning.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


/// <summary>
/// Every member is static, so no instance of this MonoBehaviour has to exist in a scene for the
/// conversions to work. P/Invoke resolves each import on its first call, so a missing DataConverter
/// library or entry point only fails when that function is first used.
/// </summary>
public class StructTool : MonoBehaviour
{
    /// <summary>
    /// Reader half of a pair: it fills a from the unmanaged buffer p of pLen bytes.
    /// StConv.fromBytes calls a reader like this only after copying Marshal.SizeOf(T) bytes into p.
    /// The int it returns is never checked by the callers here. EntryPoint must match the exported
    /// symbol exactly, spelling and case included, or the first call throws
    /// EntryPointNotFoundException.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToFightingSave")]
    public static extern int StringToFightingSave(ref CMD_G_FightingSave a, ref IntPtr p, int pLen);

    /// <summary>
    /// Writer half of the pair above: it fills the unmanaged buffer p of pLen bytes from a. The
    /// callers here always pass a buffer of exactly Marshal.SizeOf bytes and copy it into a managed
    /// array afterwards. Because p is passed by ref, the native side receives the address of the
    /// pointer variable, not the buffer address itself.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "FightingSaveToString")]
    public static extern int FightingSaveToString(ref IntPtr p, int pLen, ref CMD_G_FightingSave a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToFightingReward")]
    public static extern int StringToFightingReward(ref CMD_G_FightingReward a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "FightingRewardToString")]
    public static extern int FightingRewardToString(ref IntPtr p, int pLen, ref CMD_G_FightingReward a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToEnuipSkillInfo")]
    public static extern int StringToEnuipSkillInfo(ref EnuipSkillInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "EnuipSkillInfoToString")]
    public static extern int EnuipSkillInfoToString(ref IntPtr p, int pLen, ref EnuipSkillInfo a);

    /// <summary>
    /// This pair works on CMD_G_MonsterInfo. Struct2Ptr's case for that struct calls
    /// MosterInfoToString, so the exported names and the struct name are linked only through these
    /// declarations.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToMosterInfo")]
    public static extern int StringToMosterInfo(ref CMD_G_MonsterInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "MosterInfoToString")]
    public static extern int MosterInfoToString(ref IntPtr p, int pLen, ref CMD_G_MonsterInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToEquipSkill")]
    public static extern int StringToEquipSkill(ref CMD_G_EquipSkill a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "EquipSkillToString")]
    public static extern int EquipSkillToString(ref IntPtr p, int pLen, ref CMD_G_EquipSkill a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToEquipSkillSuc")]
    public static extern int StringToEquipSkillSuc(ref CMD_G_EquipSkillSuc a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "EquipSkillSucToString")]
    public static extern int EquipSkillSucToString(ref IntPtr p, int pLen, ref CMD_G_EquipSkillSuc a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToElmAttr")]
    public static extern int StringToElmAttr(ref CMD_G_ElmAttr a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "ElmAttrToString")]
    public static extern int ElmAttrToString(ref IntPtr p, int pLen, ref CMD_G_ElmAttr a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToGetElmAttr")]
    public static extern int StringToGetElmAttr(ref CMD_G_GetElmAttr a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "GetElmAttrToString")]
    public static extern int GetElmAttrToString(ref IntPtr p, int pLen, ref CMD_G_GetElmAttr a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToEatSomeElm")]
    public static extern int StringToEatSomeElm(ref CMD_G_EatSomeElm a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "EatSomeElmToString")]
    public static extern int EatSomeElmToString(ref IntPtr p, int pLen, ref CMD_G_EatSomeElm a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToEatAllElm")]
    public static extern int StringToEatAllElm(ref CMD_G_EatAllElm a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "EatAllElmToString")]
    public static extern int EatAllElmToString(ref IntPtr p, int pLen, ref CMD_G_EatAllElm a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToEquipData")]
    public static extern int StringToEquipData(ref CMD_G_EquipData a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "EquipDataToString")]
    public static extern int EquipDataToString(ref IntPtr p, int pLen, ref CMD_G_EquipData a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToForgeEquip")]
    public static extern int StringToForgeEquip(ref CMD_G_ForgeEquip a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "ForgeEquipToString")]
    public static extern int ForgeEquipToString(ref IntPtr p, int pLen, ref CMD_G_ForgeEquip a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToForgeEquipSuc")]
    public static extern int StringToForgeEquipSuc(ref CMD_G_ForgeEquipSuc a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "ForgeEquipSucToString")]
    public static extern int ForgeEquipSucToString(ref IntPtr p, int pLen, ref CMD_G_ForgeEquipSuc a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToBattleArrayInfo")]
    public static extern int StringToBattleArrayInfo(ref CMD_G_BattleArrayInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "BattleArrayInfoToString")]
    public static extern int BattleArrayInfoToString(ref IntPtr p, int pLen, ref CMD_G_BattleArrayInfo a);

    /// <summary>
    /// The struct here is G_TaskSystem, while the entry points say TaskSystemInfo. The Struct2Ptr
    /// case "G_TaskSystem" is what ties the two together.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToTaskSystemInfo")]
    public static extern int StringToTaskSystemInfo(ref G_TaskSystem a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "TaskSystemInfoToString")]
    public static extern int TaskSystemInfoToString(ref IntPtr p, int pLen, ref G_TaskSystem a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToActiveData")]
    public static extern int StringToActiveData(ref CMD_G_ActiveData a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "ActiveDataToString")]
    public static extern int ActiveDataToString(ref IntPtr p, int pLen, ref CMD_G_ActiveData a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToPVPFightingInfo")]
    public static extern int StringToPVPFightingInfo(ref PVPFightingInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "PVPFightingInfoToString")]
    public static extern int PVPFightingInfoToString(ref IntPtr p, int pLen, ref PVPFightingInfo a);

    /// <summary>
    /// The LookUserInfo pair carries a PVPUserInfo. Struct2Ptr matches the struct name
    /// "PVPUserInfo" and calls LookUserInfoToString.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToLookUserInfo")]
    public static extern int StringToLookUserInfo(ref PVPUserInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "LookUserInfoToString")]
    public static extern int LookUserInfoToString(ref IntPtr p, int pLen, ref PVPUserInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToPVPFightingRecord")]
    public static extern int StringToPVPFightingRecord(ref CMD_G_PVPFightingRecord a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "PVPFightingRecordToString")]
    public static extern int PVPFightingRecordToString(ref IntPtr p, int pLen, ref CMD_G_PVPFightingRecord a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToPVPRankingInfo")]
    public static extern int StringToPVPRankingInfo(ref CMD_G_PVPRankingInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "PVPRankingInfoToString")]
    public static extern int PVPRankingInfoToString(ref IntPtr p, int pLen, ref CMD_G_PVPRankingInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToPVPInfo")]
    public static extern int StringToPVPInfo(ref CMD_G_PVPInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "PVPInfoToString")]
    public static extern int PVPInfoToString(ref IntPtr p, int pLen, ref CMD_G_PVPInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToPVPFightingReward")]
    public static extern int StringToPVPFightingReward(ref CMD_G_PVPFightingReward a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "PVPFightingRewardToString")]
    public static extern int PVPFightingRewardToString(ref IntPtr p, int pLen, ref CMD_G_PVPFightingReward a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToTurntableInfo")]
    public static extern int StringToTurntableInfo(ref CMD_G_TurntableInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "TurntableInfoToString")]
    public static extern int TurntableInfoToString(ref IntPtr p, int pLen, ref CMD_G_TurntableInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToRaidsReward")]
    public static extern int StringToRaidsReward(ref CMD_G_RaidsReward a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "RaidsRewardToString")]
    public static extern int RaidsRewardToString(ref IntPtr p, int pLen, ref CMD_G_RaidsReward a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToFightTeamBase")]
    public static extern int StringToFightTeamBase(ref CMD_G_FightTeamBase a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "FightTeamBaseToString")]
    public static extern int FightTeamBaseToString(ref IntPtr p, int pLen, ref CMD_G_FightTeamBase a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToFightTeamMember")]
    public static extern int StringToFightTeamMember(ref CMD_G_FightTeamMember a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "FightTeamMemberToString")]
    public static extern int FightTeamMemberToString(ref IntPtr p, int pLen, ref CMD_G_FightTeamMember a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToFightTeamHelpSummonInfo")]
    public static extern int StringToFightTeamHelpSummonInfo(ref CMD_G_FightTeamHelpSummonInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "FightTeamHelpSummonInfoToString")]
    public static extern int FightTeamHelpSummonInfoToString(ref IntPtr p, int pLen, ref CMD_G_FightTeamHelpSummonInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToResSpotInfo")]
    public static extern int StringToResSpotInfo(ref CMD_G_ResSpotInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "ResSpotInfoToString")]
    public static extern int ResSpotInfoToString(ref IntPtr p, int pLen, ref CMD_G_ResSpotInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToResSpotDepend")]
    public static extern int StringToResSpotDepend(ref CMD_G_ResSpotDepend a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "ResSpotDependToString")]
    public static extern int ResSpotDependToString(ref IntPtr p, int pLen, ref CMD_G_ResSpotDepend a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToResSpotDependPost")]
    public static extern int StringToResSpotDependPost(ref CMD_G_ResSpotDependPost a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "ResSpotDependPostToString")]
    public static extern int ResSpotDependPostToString(ref IntPtr p, int pLen, ref CMD_G_ResSpotDependPost a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToTeamDuplicateRoomInfo")]
    public static extern int StringToTeamDuplicateRoomInfo(ref CMD_G_TeamDuplicateRoomInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "TeamDuplicateRoomInfoToString")]
    public static extern int TeamDuplicateRoomInfoToString(ref IntPtr p, int pLen, ref CMD_G_TeamDuplicateRoomInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToTeamDuplicatePos")]
    public static extern int StringToTeamDuplicatePos(ref CMD_G_TeamDuplicatePos a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "TeamDuplicatePosToString")]
    public static extern int TeamDuplicatePosToString(ref IntPtr p, int pLen, ref CMD_G_TeamDuplicatePos a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToElemTowerSlotInfo")]
    public static extern int StringToElemTowerSlotInfo(ref ElemTowerSlotInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "ElemTowerSlotInfoToString")]
    public static extern int ElemTowerSlotInfoToString(ref IntPtr p, int pLen, ref ElemTowerSlotInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToElementTowerInfo")]
    public static extern int StringToElementTowerInfo(ref CMD_G_ElementTowerInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "ElementTowerInfoToString")]
    public static extern int ElementTowerInfoToString(ref IntPtr p, int pLen, ref CMD_G_ElementTowerInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToElementFloor")]
    public static extern int StringToElementFloor(ref CMD_G_ElementFloor a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "ElementFloorToString")]
    public static extern int ElementFloorToString(ref IntPtr p, int pLen, ref CMD_G_ElementFloor a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToElementFloorOccupySuc")]
    public static extern int StringToElementFloorOccupySuc(ref CMD_G_ElementFloorOccupySuc a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "ElementFloorOccupySucToString")]
    public static extern int ElementFloorOccupySucToString(ref IntPtr p, int pLen, ref CMD_G_ElementFloorOccupySuc a);

    /// <summary>
    /// Reader for CMD_G_TowerPassReward. Its writer below is exported as
    /// TowerPassRewardSucToString, and Struct2Ptr's CMD_G_TowerPassReward case calls that writer.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToTowerPassReward")]
    public static extern int StringToTowerPassReward(ref CMD_G_TowerPassReward a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "TowerPassRewardSucToString")]
    public static extern int TowerPassRewardSucToString(ref IntPtr p, int pLen, ref CMD_G_TowerPassReward a);

    /// <summary>
    /// The WorldBossTopInfo pair carries a CMD_G_WorldBossInfo. Struct2Ptr reaches the writer
    /// through the case "CMD_G_WorldBossInfo".
    /// </summary>
    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToWorldBossTopInfo")]
    public static extern int StringToWorldBossTopInfo(ref CMD_G_WorldBossInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "WorldBossTopInfoToString")]
    public static extern int WorldBossTopInfoToString(ref IntPtr p, int pLen, ref CMD_G_WorldBossInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToWorldBossCurrInfo")]
    public static extern int StringToWorldBossCurrInfo(ref CMD_G_WorldBossCurrInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "WorldBossCurrInfoToString")]
    public static extern int WorldBossCurrInfoToString(ref IntPtr p, int pLen, ref CMD_G_WorldBossCurrInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToWorldBossActiveReward")]
    public static extern int StringToWorldBossActiveReward(ref CMD_G_WorldBossActiveReward a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "WorldBossActiveRewardToString")]
    public static extern int WorldBossActiveRewardToString(ref IntPtr p, int pLen, ref CMD_G_WorldBossActiveReward a);

    /// <summary>
    /// Here the writer is declared before its reader. Declaration order has no effect on binding,
    /// because each extern is resolved by its own EntryPoint.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "MasterDataToString")]
    public static extern int MasterDataToString(ref IntPtr p, int pLen, ref CMD_G_MasterInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToMasterData")]
    public static extern int StringToMasterData(ref CMD_G_MasterInfo a, ref IntPtr p, int pLen);

    /// <summary>
    /// The exported reader and writer names differ in form, StringToFightingTeamPVE against
    /// FightTeamPVEToString, and both act on FightingTeamPVE. Struct2Ptr has no case for this
    /// struct.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToFightingTeamPVE")]
    public static extern int StringToFightingTeamPVE(ref FightingTeamPVE a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "FightTeamPVEToString")]
    public static extern int FightTeamPVEToString(ref IntPtr p, int pLen, ref FightingTeamPVE a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToFightingTeamPVP")]
    public static extern int StringToFightingTeamPVP(ref FightingTeamPVP a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "FightTeamPVPToString")]
    public static extern int FightTeamPVPToString(ref IntPtr p, int pLen, ref FightingTeamPVP a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToTeamDuplicateScene")]
    public static extern int StringToTeamDuplicateScene(ref CMD_G_TeamDuplicateScene a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "TeamDuplicateSceneToString")]
    public static extern int TeamDuplicateSceneToString(ref IntPtr p, int pLen, ref CMD_G_TeamDuplicateScene a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToEnchantReward")]
    public static extern int StringToEnchantReward(ref G_EnchantReward a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "EnchantRewardToString")]
    public static extern int EnchantRewardToString(ref IntPtr p, int pLen, ref G_EnchantReward a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToFightTeamRecruit")]
    public static extern int StringToFightTeamRecruit(ref CMD_G_FightTeamRecruit a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "FightTeamRecruitToString")]
    public static extern int FightTeamRecruitToString(ref IntPtr p, int pLen, ref CMD_G_FightTeamRecruit a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToFightTeamInfo")]
    public static extern int StringToFightTeamInfo(ref CMD_G_FightTeamInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "FightTeamInfoToString")]
    public static extern int FightTeamInfoToString(ref IntPtr p, int pLen, ref CMD_G_FightTeamInfo a);

    /// <summary>
    /// None of the CS pairs, the DragonBall pairs, the crusade pair or the ResSpotDependApply pair
    /// below has a case in Struct2Ptr. They are reached by calling them directly or through a
    /// StConv registered with InsertFunc.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToCSSeatFightInfo")]
    public static extern int StringToCSSeatFightInfo(ref CMD_G_CSSeatFightInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "CSSeatFightInfoToString")]
    public static extern int CSSeatFightInfoToString(ref IntPtr p, int pLen, ref CMD_G_CSSeatFightInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToCSFinalEight")]
    public static extern int StringToCSFinalEight(ref CMD_G_CSFinalEight a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "CSFinalEightToString")]
    public static extern int CSFinalEightToString(ref IntPtr p, int pLen, ref CMD_G_CSFinalEight a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToCSReadyInfo")]
    public static extern int StringToCSReadyInfo(ref CMD_G_CSReadyInfo a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "CSReadyInfoToString")]
    public static extern int CSReadyInfoToString(ref IntPtr p, int pLen, ref CMD_G_CSReadyInfo a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToCSSeatFightSynPos")]
    public static extern int StringToCSSeatFightSynPos(ref CMD_G_CSSeatFightSynPos a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "CSSeatFightSynPosToString")]
    public static extern int CSSeatFightSynPosToString(ref IntPtr p, int pLen, ref CMD_G_CSSeatFightSynPos a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToDragonBallFindSuc")]
    public static extern int StringToDragonBallFindSuc(ref CMD_G_DragonBallFindSuc a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "DragonBallFindSucToString")]
    public static extern int DragonBallFindSucToString(ref IntPtr p, int pLen, ref CMD_G_DragonBallFindSuc a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToDragonBallWishSuc")]
    public static extern int StringToDragonBallWishSuc(ref CMD_G_DragonBallWishSuc a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "DragonBallWishSucToString")]
    public static extern int DragonBallWishSucToString(ref IntPtr p, int pLen, ref CMD_G_DragonBallWishSuc a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToFightTeamCrusade")]
    public static extern int StringToFightTeamCrusade(ref CMD_G_FightTeam_Crusade a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "FightTeamCrusadeToString")]
    public static extern int FightTeamCrusadeToString(ref IntPtr p, int pLen, ref CMD_G_FightTeam_Crusade a);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "StringToResSpotDependApply")]
    public static extern int StringToResSpotDependApply(ref CMD_G_ResSpotDependApply a, ref IntPtr p, int pLen);

    [System.Runtime.InteropServices.DllImport("DataConverter", EntryPoint = "ResSpotDependApplyToString")]
    public static extern int ResSpotDependApplyToString(ref IntPtr p, int pLen, ref CMD_G_ResSpotDependApply a);

    /// <summary>
    /// Generic form of every XToString import. It lets a StConv&lt;T&gt; hold a typed reference to
    /// one writer, for example a DelegateStruct2Bytes&lt;CMD_G_ElmAttr&gt; made from
    /// ElmAttrToString.
    /// </summary>
    private delegate int DelegateStruct2Bytes<T>(ref System.IntPtr p, int pLen, ref T a);

    /// <summary>
    /// Generic form of every StringToX import. Its parameter order is the reverse of
    /// DelegateStruct2Bytes, just as the imports are, so passing a reader where a writer is
    /// expected fails to compile instead of misbehaving at runtime.
    /// </summary>
    private delegate int DelegateBytes2Struct<T>(ref T a, ref System.IntPtr p, int pLen);

    /// <summary>
    /// Binds one struct type T to its native writer and reader, and turns single values or arrays
    /// of T into bytes and back. It uses the marshaled size of T (Marshal.SizeOf) as the byte
    /// length of each element, which can differ from the managed size.
    /// </summary>
    private class StConv<T> where T : struct
    {
        /// <summary>
        /// Short type name without namespace, the same string InsertFunc uses as the mapStructs
        /// key.
        /// </summary>
        string name;
        DelegateStruct2Bytes<T> funcToBytes;
        DelegateBytes2Struct<T> funcToStruct;

        public StConv(DelegateStruct2Bytes<T> toBytes, DelegateBytes2Struct<T> toStruct)
        {
            this.name = typeof(T).Name;
            this.funcToBytes = toBytes;
            this.funcToStruct = toStruct;
        }
        public string Name
        {
            get
            {
                return this.name;
            }
        }
        /// <summary>
        /// Example: for a struct whose marshaled size is 24, it allocates a 24-byte unmanaged
        /// buffer, lets the native writer fill it, copies all 24 bytes into data and frees the
        /// buffer. The result is always exactly that size, whatever the writer returns.
        /// </summary>
        public byte[] toBytes(T st)
        {
            // For a struct value st.GetType() is T itself, so this equals
            // Marshal.SizeOf(typeof(T)).
            int nLen = System.Runtime.InteropServices.Marshal.SizeOf(st.GetType());
            IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(nLen);
            Byte[] data = new Byte[nLen];
            funcToBytes(ref buffer, nLen, ref st);

            // The copy has to happen before FreeHGlobal, because after that point the unmanaged
            // memory may no longer be read.
            System.Runtime.InteropServices.Marshal.Copy(buffer, data, 0, nLen);
            System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            return data;
        }

        /// <summary>
        /// Reads only the first Marshal.SizeOf(T) bytes and ignores any extra. Example: with a size
        /// of 16, a 20-byte bs uses bytes 0–15, while a 10-byte bs logs an error and returns new
        /// T() with every field zero or null. A null bs throws at bs.Length.
        /// </summary>
        public T fromBytes(byte[] bs)
        {
            T st = new T();
            int nSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
            if (nSize <= bs.Length)
            {
                // The bytes are staged in unmanaged memory because the native reader takes an
                // IntPtr, not a managed array.
                IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(nSize);
                System.Runtime.InteropServices.Marshal.Copy(bs, 0, buffer, nSize);
                funcToStruct(ref st, ref buffer, nSize);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            }
            else
            {
                UnityEngine.Debug.LogError(string.Format("bs:{0} < st:{1}", bs.Length, nSize));
            }
            return st;
        }

        /// <summary>
        /// Every element is written by the native writer to the start of the unmanaged buffer and
        /// then copied to offset nLen * i of data. Example: nLen 8 and three elements give a
        /// 24-byte result, with element 2 in bytes 16–23. An empty array yields an empty byte array
        /// with no native call.
        /// </summary>
        public byte[] toBytesArray(T[] st)
        {
            int nLen = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
            IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(nLen * st.Length);
            Byte[] data = new Byte[nLen * st.Length];
            for (int i = 0; i < st.Length; ++i)
            {
                funcToBytes(ref buffer, nLen, ref st[i]);
                System.Runtime.InteropServices.Marshal.Copy(buffer, data, nLen * i, nLen);
            }
            System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            return data;
        }

        /// <summary>
        /// Splits bs into bs.Length / nLen whole elements. A length that is not a multiple of the
        /// element size only logs an error. Example: with nLen 12 and 40 bytes, three elements are
        /// read from bytes 0–35 and the last 4 bytes are dropped.
        /// </summary>
        public T[] fromBytesArray(byte[] bs)
        {
            int nLen = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
            if (nLen == 0 || bs.Length % nLen != 0)
            {
                UnityEngine.Debug.LogError(string.Format("bs:{0} !% st:{1}", bs.Length, nLen));
            }

            // One element-sized buffer is reused for the whole loop. Each pass overwrites it with
            // the next nLen bytes before the reader runs.
            IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(nLen);
            int nArraySize = bs.Length / nLen;
            T[] sts = new T[nArraySize];
            for (int i = 0; i < nArraySize; ++i)
            {
                System.Runtime.InteropServices.Marshal.Copy(bs, nLen * i, buffer, nLen);
                // sts[i] is passed by ref, so the native reader fills the array slot in place and
                // does not work on a copy.
                funcToStruct(ref sts[i], ref buffer, nLen);
            }
            System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            return sts;
        }
    }
    static Dictionary<string, int> pt;

    /// <summary>
    /// Registry keyed by typeof(T).Name. It holds one StConv&lt;T&gt; per struct, stored as object
    /// because the generic types differ. Only InsertFunc adds to it. Two struct types with the same
    /// short name in different namespaces share one key, so a lookup for the second finds the first
    /// type's converter.
    /// </summary>
    static StrMap<object> mapStructs = new StrMap<object>();

    /// <summary>
    /// Registers the native pair for T only if its name is not present yet, so the first
    /// registration for a name wins and later calls do nothing. Example:
    /// InsertFunc&lt;CMD_G_ElmAttr&gt;(ElmAttrToString, StringToElmAttr) sends every later ElmAttr
    /// conversion through the native library.
    /// </summary>
    static void InsertFunc<T>(DelegateStruct2Bytes<T> toBytes, DelegateBytes2Struct<T> toStruct) where T : struct
    {
        if (!mapStructs.ContainsKey(typeof(T).Name))
        {
            mapStructs.Add(typeof(T).Name, new StConv<T>(toBytes, toStruct));
        }
    }
    /// <summary>
    /// Only logs, first the number of entries and then each registered type name on its own line.
    /// This shows which types will take the native path rather than the marshaling fallback.
    /// </summary>
    public static void InitStructMapFunc()
    {
        UnityEngine.Debug.Log("InitStructMapFunc: " + mapStructs.Count);
        foreach (var key in mapStructs.Keys)
        {
            UnityEngine.Debug.Log(key);
        }
    }

    /// <summary>
    /// Decodes one T from the start of bs. It uses the registered native reader when the type name
    /// is found, and the marshaling fallback otherwise. If the name is found but the stored entry
    /// is a converter for another type with the same short name, the cast yields null and
    /// default(T) is returned without any log.
    /// </summary>
    public static T StructFromBytes<T>(byte[] bs) where T : struct
    {
        object obj;
        bool result = mapStructs.TryGetValue(typeof(T).Name, out obj);
        if (result)
        {
            StConv<T> st = obj as StConv<T>;
            if (st != null)
                return st.fromBytes(bs);
        }
        else
        {
            // The fallback keeps the same length rule as StConv.fromBytes: it needs at least
            // Marshal.SizeOf(T) bytes and reads only that many. Example: size 32 and a 40-byte
            // array decode from bytes 0–31.
            T st = new T();
            int nSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
            if (nSize <= bs.Length)
            {
                IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(nSize);
                System.Runtime.InteropServices.Marshal.Copy(bs, 0, buffer, nSize);

                try
                {
                    // PtrToStructure builds the value from the struct's declared layout
                    // attributes, so the field order and packing of T decide how the bytes are
                    // read.
                    st = (T)System.Runtime.InteropServices.Marshal.PtrToStructure(buffer, typeof(T));
                }
                catch (System.Exception ex)
                {
                    // On a marshaling failure the error is logged and the zeroed new T() is still
                    // returned. The buffer is freed either way, because FreeHGlobal comes after
                    // the catch.
                    Debug.LogError(ex.Message + ": " + typeof(T).Name);
                }
                System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            }
            else
            {
                // This branch allocates nothing, so no unmanaged memory has to be freed here.
                Debug.LogError(string.Format("{0} expect {1}, bs = {2}", typeof(T).Name, nSize, bs.Length));
            }
            return st;
        }
        // Reached only when the name is registered but the entry is not a StConv<T>.
        return default(T);
    }

    /// <summary>
    /// Returns Marshal.SizeOf(T) bytes on either path, or null when the registered entry for the
    /// name is not a StConv&lt;T&gt;. Callers therefore have to handle a null result as well as a
    /// zero-filled one.
    /// </summary>
    public static byte[] BytesFromStruct<T>(T st) where T : struct
    {
        object obj;
        bool result = mapStructs.TryGetValue(typeof(T).Name, out obj);
        if (result)
        {
            StConv<T> s = obj as StConv<T>;
            if (s != null)
                return s.toBytes(st);
        }
        else
        {
            int nSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
            Byte[] data = new Byte[nSize];
            IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(nSize);
            try
            {
                // fDeleteOld is false because buffer is freshly allocated memory with no earlier
                // structure in it whose marshaled references would need releasing.
                System.Runtime.InteropServices.Marshal.StructureToPtr(st, buffer, false);
                System.Runtime.InteropServices.Marshal.Copy(buffer, data, 0, nSize);
            }
            catch (System.Exception ex)
            {
                // On failure data stays all zeros but is still returned with full length, so a
                // failed conversion looks like a zeroed struct to the caller.
                Debug.LogError(ex.Message + ": " + typeof(T).Name);
            }

            System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            return data;
        }
        return null;
    }

    /// <summary>
    /// iOffSet skips a leading header by copying the remaining bytes into tmpbs. Example: 50 bytes
    /// with iOffSet 10 leave 40 bytes, which for an 8-byte struct makes 5 elements. iOffSet must
    /// lie between 0 and bs.Length, since a larger value gives a negative array size and the
    /// allocation throws.
    /// </summary>
    public static T[] StructsFromBytes<T>(byte[] bs, int iOffSet = 0) where T : struct
    {
        object obj;
        // With offset 0 the input array is used as is and no copy is made.
        byte[] tmpbs = bs;
        if (iOffSet != 0)
        {
            tmpbs = new Byte[bs.Length - iOffSet];
            Array.Copy(bs, iOffSet, tmpbs, 0, bs.Length - iOffSet);
        }
        // Lookup and null-cast behaviour are the same as in StructFromBytes, and this method
        // returns null when the entry is not a StConv<T>.
        bool result = mapStructs.TryGetValue(typeof(T).Name, out obj);
        if (result)
        {
            StConv<T> st = obj as StConv<T>;
            if (st != null)
                return st.fromBytesArray(tmpbs);
        }
        else
        {
            // A length that is not a multiple of the element size only logs. Any trailing partial
            // element is dropped by the integer division below, as in StConv.fromBytesArray.
            int nLen = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
            if (nLen == 0 || tmpbs.Length % nLen != 0)
            {
                Debug.LogError(string.Format("{0} expect {1} * n, bs = {2}", typeof(T).Name, nLen, tmpbs.Length));
            }

            int nArraySize = tmpbs.Length / nLen;
            T[] sts = new T[nArraySize];
            IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(nLen);
            // A single try wraps the whole loop. If an exception hits element k, elements k and
            // later stay at default and the partly filled array is still returned.
            try
            {
                for (int i = 0; i < nArraySize; ++i)
                {
                    System.Runtime.InteropServices.Marshal.Copy(tmpbs, nLen * i, buffer, nLen);
                    sts[i] = (T)System.Runtime.InteropServices.Marshal.PtrToStructure(buffer, typeof(T));
                }
            }
            catch (System.Exception ex)
            {
                // The type name is logged through NGUIDebug as well as the Unity error log.
                NGUIDebug.Log("PtrToStructure: " + typeof(T).Name);
                Debug.LogError(ex.Message + ": " + typeof(T).Name);
            }
            System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            return sts;
        }
        return null;
    }

    /// <summary>
    /// Output is nLen * sts.Length bytes with element i at offset i * nLen. Example: nLen 12 and 4
    /// elements give 48 bytes, with element 3 in bytes 36–47. It returns null when the registered
    /// entry is not a StConv&lt;T&gt;.
    /// </summary>
    public static byte[] BytesFromStructs<T>(T[] sts) where T : struct
    {
        object obj;
        bool result = mapStructs.TryGetValue(typeof(T).Name, out obj);
        if (result)
        {
            StConv<T> st = obj as StConv<T>;
            if (st != null)
                return st.toBytesArray(sts);
        }
        else
        {
            int nLen = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
            Byte[] data = new Byte[nLen * sts.Length];
            // Only one element-sized buffer is allocated, and it is overwritten for each element
            // before being copied out.
            IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(nLen);
            try
            {
                for (int i = 0; i < sts.Length; ++i)
                {
                    // Assigning to object boxes a copy of the element, which is what the
                    // object-taking StructureToPtr overload receives.
                    object st = sts[i];
                    System.Runtime.InteropServices.Marshal.StructureToPtr(st, buffer, false);
                    System.Runtime.InteropServices.Marshal.Copy(buffer, data, i * nLen, nLen);
                }
            }
            catch (System.Exception ex)
            {
                // When an element fails, its bytes and those of every later element stay zero,
                // because the copy for that element never runs.
                NGUIDebug.Log("PtrToStructure: " + typeof(T).Name);
                Debug.LogError(ex.Message + ": " + typeof(T).Name);
            }

            System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);
            return data;
        }
        return null;
    }
    /// <summary>
    /// Converts one boxed struct of any type to bytes, sized by Marshal.SizeOf of its runtime type.
    /// strType is string.Empty, which matches none of the case labels, so the default branch runs
    /// and the bytes come from Marshal.StructureToPtr. A null tStruct throws at GetType before
    /// anything is allocated.
    /// </summary>
    public static Byte[] Struct2Ptr(System.Object tStruct)
    {
        int nLen = System.Runtime.InteropServices.Marshal.SizeOf(tStruct.GetType());
        Byte[] data = new Byte[nLen];
        IntPtr buffer = System.Runtime.InteropServices.Marshal.AllocHGlobal(nLen);

        string strType = string.Empty;
        switch (strType)
        {
            // Each case unboxes tStruct to the named type, which throws InvalidCastException if
            // the runtime type differs, and lets that struct's native writer fill buffer. The
            // writer's return value is ignored.
            case "CMD_G_FightingSave":
                CMD_G_FightingSave cMD_G_FightingSave = (CMD_G_FightingSave)tStruct;
                StructTool.FightingSaveToString(ref buffer, nLen, ref cMD_G_FightingSave);
                break;
            case "CMD_G_FightingReward":
                CMD_G_FightingReward cMD_G_FightingReward = (CMD_G_FightingReward)tStruct;
                StructTool.FightingRewardToString(ref buffer, nLen, ref cMD_G_FightingReward);
                break;
            case "EnuipSkillInfo":
                EnuipSkillInfo enuipSkillInfo = (EnuipSkillInfo)tStruct;
                StructTool.EnuipSkillInfoToString(ref buffer, nLen, ref enuipSkillInfo);
                break;
            case "CMD_G_MonsterInfo":
                CMD_G_MonsterInfo cMD_G_MonsterInfo = (CMD_G_MonsterInfo)tStruct;
                StructTool.MosterInfoToString(ref buffer, nLen, ref cMD_G_MonsterInfo);
                break;
            case "CMD_G_EquipSkill":
                CMD_G_EquipSkill cMD_G_EquipSkill = (CMD_G_EquipSkill)tStruct;
                StructTool.EquipSkillToString(ref buffer, nLen, ref cMD_G_EquipSkill);
                break;
            case "CMD_G_EquipSkillSuc":
                CMD_G_EquipSkillSuc cMD_G_EquipSkillSuc = (CMD_G_EquipSkillSuc)tStruct;
                StructTool.EquipSkillSucToString(ref buffer, nLen, ref cMD_G_EquipSkillSuc);
                break;
            case "CMD_G_ElmAttr":
                CMD_G_ElmAttr cMD_G_ElmAttr = (CMD_G_ElmAttr)tStruct;
                StructTool.ElmAttrToString(ref buffer, nLen, ref cMD_G_ElmAttr);
                break;
            case "CMD_G_GetElmAttr":
                CMD_G_GetElmAttr cMD_G_GetElmAttr = (CMD_G_GetElmAttr)tStruct;
                StructTool.GetElmAttrToString(ref buffer, nLen, ref cMD_G_GetElmAttr);
                break;
            case "CMD_G_EatSomeElm":
                CMD_G_EatSomeElm cMD_G_EatSomeElm = (CMD_G_EatSomeElm)tStruct;
                StructTool.EatSomeElmToString(ref buffer, nLen, ref cMD_G_EatSomeElm);
                break;
            case "CMD_G_EatAllElm ":
                CMD_G_EatAllElm cMD_G_EatAllElm = (CMD_G_EatAllElm)tStruct;
                StructTool.EatAllElmToString(ref buffer, nLen, ref cMD_G_EatAllElm);
                break;
            case "CMD_G_EquipData":
                CMD_G_EquipData cMD_G_EquipData = (CMD_G_EquipData)tStruct;
                StructTool.EquipDataToString(ref buffer, nLen, ref cMD_G_EquipData);
                break;
            case "CMD_G_ForgeEquip":
                CMD_G_ForgeEquip cMD_G_ForgeEquip = (CMD_G_ForgeEquip)tStruct;
                StructTool.ForgeEquipToString(ref buffer, nLen, ref cMD_G_ForgeEquip);
                break;
            case "CMD_G_ForgeEquipSuc":
                CMD_G_ForgeEquipSuc cMD_G_ForgeEquipSuc = (CMD_G_ForgeEquipSuc)tStruct;
                StructTool.ForgeEquipSucToString(ref buffer, nLen, ref cMD_G_ForgeEquipSuc);
                break;
            case "CMD_G_BattleArrayInfo":
                CMD_G_BattleArrayInfo cMD_G_BattleArrayInfo = (CMD_G_BattleArrayInfo)tStruct;
                StructTool.BattleArrayInfoToString(ref buffer, nLen, ref cMD_G_BattleArrayInfo);
                break;
            case "G_TaskSystem":
                G_TaskSystem g_TaskSystem = (G_TaskSystem)tStruct;
                StructTool.TaskSystemInfoToString(ref buffer, nLen, ref g_TaskSystem);
                break;
            case "CMD_G_ActiveData":
                CMD_G_ActiveData cMD_G_ActiveData = (CMD_G_ActiveData)tStruct;
                StructTool.ActiveDataToString(ref buffer, nLen, ref cMD_G_ActiveData);
                break;
            case "PVPFightingInfo":
                PVPFightingInfo pVPFightingInfo = (PVPFightingInfo)tStruct;
                StructTool.PVPFightingInfoToString(ref buffer, nLen, ref pVPFightingInfo);
                break;
            case "PVPUserInfo":
                PVPUserInfo pVPUserInfo = (PVPUserInfo)tStruct;
                StructTool.LookUserInfoToString(ref buffer, nLen, ref pVPUserInfo);
                break;
            case "CMD_G_PVPFightingRecord":
                CMD_G_PVPFightingRecord cMD_G_PVPFightingRecord = (CMD_G_PVPFightingRecord)tStruct;
                StructTool.PVPFightingRecordToString(ref buffer, nLen, ref cMD_G_PVPFightingRecord);
                break;
            case "CMD_G_PVPRankingInfo":
                CMD_G_PVPRankingInfo cMD_G_PVPRankingInfo = (CMD_G_PVPRankingInfo)tStruct;
                StructTool.PVPRankingInfoToString(ref buffer, nLen, ref cMD_G_PVPRankingInfo);
                break;
            case "CMD_G_PVPInfo":
                CMD_G_PVPInfo cMD_G_PVPInfo = (CMD_G_PVPInfo)tStruct;
                StructTool.PVPInfoToString(ref buffer, nLen, ref cMD_G_PVPInfo);
                break;
            case "CMD_G_PVPFightingReward":
                CMD_G_PVPFightingReward cMD_G_PVPFightingReward = (CMD_G_PVPFightingReward)tStruct;
                StructTool.PVPFightingRewardToString(ref buffer, nLen, ref cMD_G_PVPFightingReward);
                break;
            case "CMD_G_TurntableInfo":
                CMD_G_TurntableInfo cMD_G_TurntableInfo = (CMD_G_TurntableInfo)tStruct;
                StructTool.TurntableInfoToString(ref buffer, nLen, ref cMD_G_TurntableInfo);
                break;
            case "CMD_G_RaidsReward":
                CMD_G_RaidsReward cMD_G_RaidsReward = (CMD_G_RaidsReward)tStruct;
                StructTool.RaidsRewardToString(ref buffer, nLen, ref cMD_G_RaidsReward);
                break;
            case "CMD_G_FightTeamBase":
                CMD_G_FightTeamBase cMD_G_FightTeamBase = (CMD_G_FightTeamBase)tStruct;
                StructTool.FightTeamBaseToString(ref buffer, nLen, ref cMD_G_FightTeamBase);
                break;
            case "CMD_G_FightTeamMember":
                CMD_G_FightTeamMember cMD_G_FightTeamMember = (CMD_G_FightTeamMember)tStruct;
                StructTool.FightTeamMemberToString(ref buffer, nLen, ref cMD_G_FightTeamMember);
                break;
            case "CMD_G_FightTeamHelpSummonInfo":
                CMD_G_FightTeamHelpSummonInfo cMD_G_FightTeamHelpSummonInfo = (CMD_G_FightTeamHelpSummonInfo)tStruct;
                StructTool.FightTeamHelpSummonInfoToString(ref buffer, nLen, ref cMD_G_FightTeamHelpSummonInfo);
                break;
            case "CMD_G_ResSpotInfo":
                CMD_G_ResSpotInfo cMD_G_ResSpotInfo = (CMD_G_ResSpotInfo)tStruct;
                StructTool.ResSpotInfoToString(ref buffer, nLen, ref cMD_G_ResSpotInfo);
                break;
            case "CMD_G_ResSpotDepend":
                CMD_G_ResSpotDepend cMD_G_ResSpotDepend = (CMD_G_ResSpotDepend)tStruct;
                StructTool.ResSpotDependToString(ref buffer, nLen, ref cMD_G_ResSpotDepend);
                break;
            case "CMD_G_ResSpotDependPost":
                CMD_G_ResSpotDependPost cMD_G_ResSpotDependPost = (CMD_G_ResSpotDependPost)tStruct;
                StructTool.ResSpotDependPostToString(ref buffer, nLen, ref cMD_G_ResSpotDependPost);
                break;
            case "CMD_G_TeamDuplicateRoomInfo":
                CMD_G_TeamDuplicateRoomInfo cMD_G_TeamDuplicateRoomInfo = (CMD_G_TeamDuplicateRoomInfo)tStruct;
                StructTool.TeamDuplicateRoomInfoToString(ref buffer, nLen, ref cMD_G_TeamDuplicateRoomInfo);
                break;
            case "CMD_G_TeamDuplicatePos":
                CMD_G_TeamDuplicatePos cMD_G_TeamDuplicatePos = (CMD_G_TeamDuplicatePos)tStruct;
                StructTool.TeamDuplicatePosToString(ref buffer, nLen, ref cMD_G_TeamDuplicatePos);
                break;
            case "ElemTowerSlotInfo":
                ElemTowerSlotInfo elemTowerSlotInfo = (ElemTowerSlotInfo)tStruct;
                StructTool.ElemTowerSlotInfoToString(ref buffer, nLen, ref elemTowerSlotInfo);
                break;
            case "CMD_G_ElementTowerInfo":
                CMD_G_ElementTowerInfo cMD_G_ElementTowerInfo = (CMD_G_ElementTowerInfo)tStruct;
                StructTool.ElementTowerInfoToString(ref buffer, nLen, ref cMD_G_ElementTowerInfo);
                break;
            case "CMD_G_ElementFloor":
                CMD_G_ElementFloor cMD_G_ElementFloor = (CMD_G_ElementFloor)tStruct;
                StructTool.ElementFloorToString(ref buffer, nLen, ref cMD_G_ElementFloor);
                break;
            case "CMD_G_ElementFloorOccupySuc":
                CMD_G_ElementFloorOccupySuc cMD_G_ElementFloorOccupySuc = (CMD_G_ElementFloorOccupySuc)tStruct;
                StructTool.ElementFloorOccupySucToString(ref buffer, nLen, ref cMD_G_ElementFloorOccupySuc);
                break;
            case "CMD_G_TowerPassReward":
                CMD_G_TowerPassReward cMD_G_TowerPassReward = (CMD_G_TowerPassReward)tStruct;
                StructTool.TowerPassRewardSucToString(ref buffer, nLen, ref cMD_G_TowerPassReward);
                break;
            case "CMD_G_WorldBossInfo":
                CMD_G_WorldBossInfo cMD_G_WorldBossInfo = (CMD_G_WorldBossInfo)tStruct;
                StructTool.WorldBossTopInfoToString(ref buffer, nLen, ref cMD_G_WorldBossInfo);
                break;
            case "CMD_G_WorldBossCurrInfo":
                CMD_G_WorldBossCurrInfo cMD_G_WorldBossCurrInfo = (CMD_G_WorldBossCurrInfo)tStruct;
                StructTool.WorldBossCurrInfoToString(ref buffer, nLen, ref cMD_G_WorldBossCurrInfo);
                break;
            case "CMD_G_WorldBossActiveReward":
                CMD_G_WorldBossActiveReward cMD_G_WorldBossActiveReward = (CMD_G_WorldBossActiveReward)tStruct;
                StructTool.WorldBossActiveRewardToString(ref buffer, nLen, ref cMD_G_WorldBossActiveReward);
                break;
            case "G_EnchantReward":
                G_EnchantReward g_EnchantReward = (G_EnchantReward)tStruct;
                StructTool.EnchantRewardToString(ref buffer, nLen, ref g_EnchantReward);
                break;
            case "CMD_G_FightTeamRecruit":
                CMD_G_FightTeamRecruit cMD_G_FightTeamRecruit = (CMD_G_FightTeamRecruit)tStruct;
                StructTool.FightTeamRecruitToString(ref buffer, nLen, ref cMD_G_FightTeamRecruit);
                break;
            case "CMD_G_FightTeamInfo":
                CMD_G_FightTeamInfo cMD_G_FightTeamInfo = (CMD_G_FightTeamInfo)tStruct;
                StructTool.FightTeamInfoToString(ref buffer, nLen, ref cMD_G_FightTeamInfo);
                break;
            default:
                // fDeleteOld is false here for the same reason as in BytesFromStruct, since the
                // buffer was just allocated.
                System.Runtime.InteropServices.Marshal.StructureToPtr(tStruct, buffer, false);
                break;
        }
        // Exactly nLen bytes are copied whichever branch ran, and then the unmanaged buffer is
        // released.
        System.Runtime.InteropServices.Marshal.Copy(buffer, data, 0, nLen);
        System.Runtime.InteropServices.Marshal.FreeHGlobal(buffer);

        return data;
    }
}
