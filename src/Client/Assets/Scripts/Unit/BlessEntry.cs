/*
 * Shows one bless entry: it looks up the bless record by id and sets its name and icon. Type 2
 * records load the item icon atlas and take the sprite name from the record. Type 1 records use
 * the building atlas. A failed lookup clears both the icon atlas and the name.
 */
using UnityEngine;

public class BlessEntry : Obj<int>
{
    public const float Width = 100;
    public UISprite spIcon;
    public UILabel lbName;

    private void Start()
    {

    }

    private void Update()
    {

    }

    public override void Init(int data)
    {
        base.Init(data);

        var info = new G_FightTeamBless();
        // A non-zero return means the record was found and info is filled.
        if (FightTeamStructs.G_GetFightTeamBless(data, ref info) != 0)
        {
            /// 加成类型 2.道具 1.建筑
            if (info.iAdditionType == 2)
            {
                /// 道具
                AssetBundleLoader.LoadAtlas(
                    "DynamicPrefabs/Icon/ICOItem",
                    spIcon, (atlas, sp) =>
                    {
                        // Runs only after the atlas has loaded, so the sprite name is set against
                        // the right atlas.
                        sp.spriteName = Converter.Bytes2String(info.cPicName);
                    }
                );
            }
            else if (info.iAdditionType == 1)
            {
                /// 建筑
                CallBackFun cbFun = new CallBackFun((atlas) => { spIcon.atlas = (UIAtlas)atlas; });
                // Only the atlas is assigned here; the sprite name stays as it was.
                BuildingDataInfo.GetBuildingAtalas(info.iAdditionObj, cbFun);
            }

            lbName.text = Converter.Bytes2String(info.cName);
        }
        else
        {
            spIcon.atlas = null;
            lbName.text = string.Empty;
        }
    }
}
