/*
 * Pet icon built on Obj<PetItemStruct>, whose data supplies the pet config ID. Base and BaseType
 * look up their config rows again on each access, with BaseType going through Base to the pet
 * type. Init sets the first child sprite to the type's icon.
 */
using UnityEngine;


// 宠物类
public class PetItem : Obj<PetItemStruct> 
{
    void Start()
    {

    }

    void Update()
    {

    }
    
    // 宠物基本信息
    public G_PetBase Base
    {
        get 
        {
            G_PetBase baseInfo = new G_PetBase();
            // A zero return marks a failed lookup; the error is logged and the default row is
            // still returned.
            if (0 == ScriptInfo.GetPetBase(mData.iID, ref baseInfo))
            {
                Debug.LogError("GetItemBase Fail!");
            }
            return baseInfo;
        }
    }


    // 类型
    public G_PetType BaseType
    {
        get
        {
            G_PetType baseInfo = new G_PetType();
            if (0 == ScriptInfo.GetPetType(Base.iTypeID, ref baseInfo))
            {
                Debug.LogError("GetItemBase Fail!");
            }
            return baseInfo;
        }
    }

    public override void Init(PetItemStruct data)
    {
        base.Init(data);
        UISprite icon = GetComponentInChildren<UISprite>();

        icon.spriteName = System.Text.Encoding.UTF8.GetString(BaseType.szIcon).TrimEnd('\0');
        icon.MakePixelPerfect();
    }
}
