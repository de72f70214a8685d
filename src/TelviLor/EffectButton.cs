/*
 * Swaps a UISprite between its normal, pressed and grey sprite names and toggles optional effect
 * objects. SetEnabled(false) shows the grey sprite and stops OnPress from swapping until the
 * button is enabled again. OnPress acts only while both the component and m_bEnabled are on.
 */
using UnityEngine;

public class EffectButton : MonoBehaviour 
{
	protected bool m_bEnabled = true;
	public UISprite	target;
	public string normalSprite;
	public string pressedSprite;
	public string greySprite;
	public GameObject pressEffect;
	public GameObject nomalEffect;
	
	// Change the sprite when pressed.
	protected virtual void OnPress (bool pressed)
	{
		if (enabled && m_bEnabled && target != null)
		{
			target.spriteName = pressed ? pressedSprite : normalSprite;
			target.MakePixelPerfect();
			if (pressEffect != null)
			{
				pressEffect.SetActive(pressed);
			}
		}
	}

	public void SetEnabled(bool bEnabled)
	{
		m_bEnabled = bEnabled;
        if (target != null)
        {
            // Enabling again restores the normal sprite.
            target.spriteName = bEnabled ? normalSprite : greySprite;
            target.MakePixelPerfect();
        }
	}

	public void SetNomalEffect(bool bActive)
	{
		if (nomalEffect != null)
		{
			nomalEffect.SetActive(bActive);
		}
	}
}
