/*
 * Button for one pet in a pet list. CreatePetButton loads the prefab through AssetBundleLoader
 * with the PetBaseInfo as parameter. Ready names the object after the pet index and fills
 * whichever labels and icon are assigned. Update then keeps the fight-state marker in step with
 * the pet.
 */
using UnityEngine;

public class PetItemButton : MonoBehaviour
{
    public UISprite m_spriteIcon;
    public UILabel m_labelName;
    public UILabel m_labelLv;
    public GameObject m_state;   //战斗中或休息
    PetBaseInfo m_petData;



    void Start()
    {
    }

    void Update()
    {
        // Fight state 1 shows the marker and 0 hides it; other values leave it as it is. Checking
        // activeSelf avoids calling SetActive every frame.
        if (m_petData.iFightState == 1 && !m_state.activeSelf)
        {
            m_state.SetActive(true);
        }
        else if (m_petData.iFightState == 0 && m_state.activeSelf)
        {
            m_state.SetActive(false);
        }
    }


    public static void CreatePetButton(GameObject parent, PetBaseInfo petInfo, AssetBundleLoader.DelegateAdded onFinish)
    {
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Pet/PetItemButton", petInfo, onFinish);
    }

    void Ready(object param)
    {
        PetBaseInfo petData = param as PetBaseInfo;
        name = "PetItemButton" + petData.iIndex;
        InitItem(petData);
    }

    void InitItem(PetBaseInfo petInfo)
    {
        m_petData = petInfo;
        if (m_labelName != null)
        {
            m_labelName.text = m_petData.strName;
        }
        if (m_labelLv != null)
        {
            m_labelLv.text = "LV " + m_petData.iGrade;
        }
        if (m_spriteIcon != null)
        {
            // The icon name is set only once the pet icon atlas has loaded.
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/PetIcon", m_spriteIcon, delegate(UIAtlas atlas, UISprite sp)
            {
                sp.spriteName = System.Text.Encoding.UTF8.GetString(m_petData.InfoPetBase.szIcon).TrimEnd('\0');
            });
        }
    }

    //返回数据，调试用
    public PetBaseInfo petData { get { return m_petData; } }
}
