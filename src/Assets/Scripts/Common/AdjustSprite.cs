/*
 * Resizes a UISprite once at Start with GlobalMethod.AdjustIconSize. It uses the set width and
 * height, or the screen size divided by AutoScale.fReduseSize when either one is zero.
 */
using UnityEngine;

public class AdjustSprite : MonoBehaviour
{
	public int m_iWidth;
	public int m_iHeight;

    public UISprite m_sprite;

    void Start()
    {
        if (m_sprite==null)
        {
            m_sprite = this.GetComponent<UISprite>();
        }

		if (m_iWidth == 0 || m_iHeight == 0)
		{
			GlobalMethod.AdjustIconSize(m_sprite, (int)(Screen.width / AutoScale.fReduseSize), (int)(Screen.height / AutoScale.fReduseSize), false);
		}
		else
		{
			GlobalMethod.AdjustIconSize(m_sprite, m_iWidth, m_iHeight, false);
		}
    }
}
