/*
 * Shows a skill's name, description and icon in a single shared tooltip instance. Show loads the
 * prefab, then ShowTip creates the instance only if none exists and refills it otherwise. Hide
 * destroys the instance, and OnDestroy clears the static reference so the next Show creates a new
 * one.
 */
using UnityEngine;

public class SkillTip : BaseTip
{
    public UILabel lbName;
    public UILabel lbContent;
    public UISprite spIcon;
    public UISlicedSprite spBg;

    static SkillTip mInstance = null;

    // Use this for initialization
    void Start()
    {
        // 挡住底层鼠标事件
        BoxCollider box = NGUITools.AddWidgetCollider(gameObject);
        box.center = new Vector3(box.center.x, box.center.y, -0.5f);

        // 挡住上层鼠标事件
        EventBlocker block = gameObject.AddComponent<EventBlocker>();
        block.m_evb = EventBlocker.EventBlockType.Cancel;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnDestroy()
    {
        // The reference is cleared only when this object is the registered instance, so destroying
        // some other copy leaves it in place.
        if (mInstance == this)
            mInstance = null;
    }

    void OnButtonExit()
    {
        Object.Destroy(gameObject);
    }

    void Init(int iSkillID)
    {
        G_SkillMain skMain = new G_SkillMain();
        // A result of 1 means the skill was found; on any other result the labels keep their
        // previous text.
        if (ScriptInfo.GetSkillMain(iSkillID, ref skMain) == 1)
        {
            lbName.text =
                GlobalMethod.getIDStr(skMain.iID) +
                GlobalMethod.getIDStr(skMain.iSkillPos) +
                "[00ff00]" + Converter.RealTrim(ref skMain.szName) + "[-]";
            lbContent.text = Converter.RealTrim(ref skMain.szDesc);
            // The icon name is set in the callback once the atlas has loaded.
            AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/ICOSkill", spIcon, (atlas, sp) => { sp.spriteName = "sk_" + skMain.iIcon; });

            Transform trans = spBg.transform;
            Transform tlabel = lbContent.transform;
            Vector3 labelScale = tlabel.localScale;
            // Height example: a relative height of 3 with a label y scale of 20 gives 3 × 21 = 63.
            // Both borders and the label's downward offset are added on top.
            Vector3 newscale = lbContent.relativeSize;
            newscale.x *= labelScale.x;
            newscale.y *= labelScale.y+1;	// 额外*1 是用来多添几行高度
            newscale.x += spBg.border.x + spBg.border.z;
            newscale.y += spBg.border.y + spBg.border.w + -lbContent.transform.localPosition.y;        // 文字不贴顶
            newscale.z = 1;
            // Only the background's height changes; its width stays as it is.
            trans.localScale = new Vector3(trans.localScale.x, newscale.y, trans.localScale.z);
        }
    }

    public void Init(Skill skill)
    {
        this.Obj = skill;
        Init(skill.Data.iID);

        AdjustPosition(transform, skill.transform);
    }

    static void ShowTip(GameObject parent, Skill skill)
    {
        if (mInstance == null)
        {
            GameObject goSkillTip = AssetBundleLoader.AddChild("DynamicPrefabs/UIToolTip/SkillTip", parent);
            mInstance = goSkillTip.GetComponent<SkillTip>();
        }
        mInstance.Init(skill);
    }

    public static void Show(GameObject parent, Skill skill)
    {
        if (skill)
        {
            // The prefab is loaded first; ShowTip then creates or reuses the instance under the
            // parent.
            AssetBundleLoader.LoadPrefab("DynamicPrefabs/UIToolTip/SkillTip", (go) => { ShowTip(parent, skill); });
        }
    }

    public static void Hide()
    {
        if (mInstance != null)
        {
            Object.Destroy(mInstance.gameObject);
        }
    }

}
