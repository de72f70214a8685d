/// <summary>
/// 场景信息
/// </summary>
public struct CMD_G_SceneInfo
{
    /// <summary>
    /// Has no StructLayout attribute; all fields are int, so default layout gives 16 bytes.
    /// </summary>
    public int bCompress; /// 是否压缩0为没有压缩，1以上为压缩后大小
    public int iBuyFightingSize; /// 购买挑战次数大小
    public int iRewardSize; /// 奖励大小
    public int iSceneSize; /// 场景大小
};
