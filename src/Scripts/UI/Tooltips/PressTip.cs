/*
 * Shows a short text popup. The base Show loads the prefab, then the callback sets the text and
 * fits the background over the label's parent bounds, with 20 by 10 units of padding.
 */
using UnityEngine;

public class PressTip : BasePressTip
{
    public UILabel m_lbText;
    public UISprite m_spBg;

    public static void Show(string strText)
    {
        Show("DynamicPrefabs/UIToolTip/PressTip", null,
                (go) =>
                {
                    PressTip pressTip = go.GetComponent<PressTip>();
                    pressTip.Init(strText);
                });
    }

    void Init(string strText)
    {
        m_lbText.text = strText;
        Bounds bound = NGUIMath.CalculateRelativeWidgetBounds(m_lbText.transform.parent);
        m_spBg.transform.localPosition = bound.center;
        m_spBg.transform.localScale = bound.size + new Vector3(20, 10, 0);
    }
}
