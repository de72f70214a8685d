// 图标+数值控件(DynamicPrefabs/UIUnit/IconValue)：显示资源或道具的图标和数量，点击时弹出对应提示
using UnityEngine;

public class IconValue : MonoBehaviour
{
    public UISprite spIcon;     // 图标
    public UILabel lbValue;     // 数值

    /// <summary>
    /// These hold the values from the last full Init, and OnClick uses them for the tooltip.
    /// </summary>
    private GuideLack.ELackType m_eType = GuideLack.ELackType.ELT_RES;
    private int m_iID = 0;
    private int m_iValue = 0;
    private GameObject m_goTipPanel = null;    // 提示挂在哪个面板下, 为空时不弹提示

    /// <summary>
    /// 显示的是资源还是道具.
    /// </summary>
    public GuideLack.ELackType Type
    {
        get { return m_eType; }
    }

    /// <summary>
    /// 控件大小(用于排列).
    /// </summary>
    public Vector3 Size
    {
        // The size is recomputed on every access from the bounds of this widget and its children.
        get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform).size; }
    }

    /// <summary>
    /// 设置图标和数值.
    /// </summary>
    /// <param name="eType">资源/道具</param>
    /// <param name="iID">资源类型或道具ID</param>
    /// <param name="iValue">数量, 0 时不显示</param>
    /// <param name="strPrefix">数量前缀, 如 "x"</param>
    /// <param name="goTipPanel">点击时提示的父面板</param>
    public void Init(GuideLack.ELackType eType, int iID, int iValue = 0, string strPrefix = "", GameObject goTipPanel = null)
    {
        m_eType = eType;
        m_iID = iID;
        m_goTipPanel = goTipPanel;
        // The icon is set only here. The value-only overload keeps the type, ID and tip panel.
        GuideLack.InitIcon(spIcon, eType, iID);
        Init(iValue, strPrefix);
    }

    /// <summary>
    /// 只更新数值.
    /// </summary>
    public void Init(int iValue, string strPrefix)
    {
        m_iValue = iValue;
        // Zero shows nothing. Negatives keep the prefix, so "x" with -3 gives "x-3".
        lbValue.text = iValue != 0 ? strPrefix + iValue : string.Empty;
    }

    void OnClick()
    {
        // Without a tip panel, clicks are ignored.
        if (m_goTipPanel == null)
            return;

        // Any tip already under the panel is hidden before the new one opens.
        BaseTip.Hide(m_goTipPanel);
        switch (m_eType)
        {
            case GuideLack.ELackType.ELT_RES:
                // The resource tip also gets the amount, while the item tip gets only the ID.
                CRes.ToolTip(m_goTipPanel, gameObject, m_iID, m_iValue);
                break;
            case GuideLack.ELackType.ELT_ITEM:
                Item.ToolTip(m_goTipPanel, gameObject, m_iID);
                break;
        }
    }
}
