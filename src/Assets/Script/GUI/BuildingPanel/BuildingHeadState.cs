/*
 * Status icon shown above a building, loaded as a prefab under a given parent. Create packs the
 * icon name and the hide flag into a Param and passes it to AssetBundleLoader.AddChild. Ready
 * unpacks that Param and calls Init, which sets the icon and picks a background sprite for it.
 */
using UnityEngine;

//=============================建筑状态的图标
public class BuildingHeadState : MonoBehaviour
{
    public UISprite m_spIcon;
    public GameObject m_objBack;

    private UISprite m_spBg;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void Ready(object param)
    {
        // Unboxing throws InvalidCastException if the object is not a Param.
        Param p = (Param)param;

        Init(p.strIcon, p.bHideBack);
    }

    //在指定地方创建头顶状态图标
    public static void Create(GameObject parent, string strIcon, 
        bool bHideBack = false, AssetBundleLoader.DelegateAdded onFinish = null)
    {
        Param param = new Param();
        param.bHideBack = bHideBack;
        param.strIcon = strIcon;

        AssetBundleLoader.AddChild(
            parent,
            "DynamicPrefabs/BuildingPanel/BuildingHeadState",
            param,
            onFinish);
    }

    struct Param
    {
        public string strIcon;
        public bool bHideBack;
    }

    public void Init(string strIcon, bool bHideBack = false)
    {
        m_spIcon.spriteName = strIcon;
        m_spIcon.MakePixelPerfect();

        // The background sprite is cached on the first Init.
        if (m_spBg == null)
            m_spBg = m_objBack.GetComponent<UISprite>();

        //修改图片
        if ("bt_kongxian" != strIcon)
        {
            // Every icon other than "bt_kongxian" gets this background, and that one icon gets
            // "bt_shijian".
            m_spBg.spriteName = "win_shouhuo";
        }
        else
        {
            m_spBg.spriteName = "bt_shijian";
        }
        m_spBg.MakePixelPerfect();

        //是否隐藏背景板
        if (bHideBack)
            m_objBack.SetActive(false);
        else
            m_objBack.SetActive(true);
    }

}
