using UnityEngine;



//副本服务
public class CMD_DUPLICATE
{
    public const int WORLD_SCENE = 6;   //大世界场景ID
    /// <summary>
    /// Scene and stage ids used by the dungeon service; WORLD_SCENE is the id of the open-world
    /// scene.
    /// </summary>
    public const int SCENARIO = 40;     //关卡
    /// <summary>
    /// Length of hosted (auto) combat; the unit is not set here.
    /// </summary>
    public const int TRUSTEESHIP_TIME = 300; //托管战斗时间
}
