/*
 * UI entry for one egg in the hatch list. CreateEgg adds the egg prefab under a parent through
 * AssetBundleLoader, passing the egg as parameter. Ready expects that PetEggData, names the object
 * by egg ID, and fills the icon and count.
 */
using UnityEngine;

public class PetEggItem : MonoBehaviour {

    public UISprite m_spriteIcon;
    public UILabel m_lbCount;
    
    PetEggData m_eggData;

    void Update()
    {
    }


    public static void CreateEgg(GameObject parent, PetEggData eggData, AssetBundleLoader.DelegateAdded onFinish)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Pet/PetEggItem", eggData, onFinish);
    }

    void Ready (object param)
    {
        PetEggData eggData = param as PetEggData;
        name = eggData.iEggID.ToString();
        InitItem(eggData);
    }

    void InitItem(PetEggData eggData)
    {
        m_eggData = eggData;

        G_ItemBase itemInfo = m_eggData.InfoItemBase;
        // The icon name is the item's UTF-8 icon bytes with trailing NULs removed; the count label
        // reads like x3.
        m_spriteIcon.spriteName = System.Text.Encoding.UTF8.GetString(itemInfo.szIcon).TrimEnd('\0');
        m_lbCount.text = "x" + m_eggData.GetEggCount();
    }

    public PetEggData eggData { get { return m_eggData; } }
}
