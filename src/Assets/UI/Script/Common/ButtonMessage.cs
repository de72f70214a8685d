/*
 * Button that swaps its background and text sprites while pressed, runs an assigned callback on
 * click, and can be switched into a disabled look.
 */
using UnityEngine;

public class ButtonMessage : MonoBehaviour
{
    public UISprite targetBack;
    public UISprite targetText;

    public string normalSpriteBack;
    public string pressedSpriteBack;
    public string activeSpriteBack;

    public string normalSpriteText;
    public string pressedSpriteText;
    public string activeSpriteText;


    public ButtonMessageFun m_msgFun;

    void Start()
    {
    }
    void Update()
    {
    }

    void OnClick()
    {
        if (m_msgFun != null)
        {
            m_msgFun();
        }
    }
    /// <summary>
    /// Enabling only turns the collider back on and leaves the sprites as they are until the next
    /// press; disabling shows the active sprites and turns the collider off so the button stops
    /// receiving press and click events.
    /// </summary>
    public void SetButtonState(bool bActive)
    {
        if (bActive)
        {
            collider.enabled = true;
        }
        else
        {
            if (targetBack != null)
            {
                targetBack.spriteName = activeSpriteBack;
            }

            if (targetText != null)
            {
                targetText.spriteName = activeSpriteText;
            }
            collider.enabled = false;
        }
    }

    /// <summary>
    /// Both sprites are resized to their new sprite's pixel size on each press change.
    /// </summary>
    void OnPress(bool pressed)
    {
        if (targetBack != null)
        {
            targetBack.spriteName = pressed ? pressedSpriteBack : normalSpriteBack;
            targetBack.MakePixelPerfect();
        }
        if (targetText != null)
        {
            targetText.spriteName = pressed ? pressedSpriteText : normalSpriteText;
            targetText.MakePixelPerfect();
        }
    }

}
