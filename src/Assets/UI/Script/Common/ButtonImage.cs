using UnityEngine;

/// <summary>
/// Very simple script that allows the specified target to toggle between three
/// different spritenames based on the hover and press state.
/// </summary>

public class ButtonImage : MonoBehaviour
{
    public UISprite target;
   
    public string normalSprite;
    public string hoverSprite;
    public string pressedSprite;

    /// <summary>
    /// With no target assigned, falls back to the first UISprite on this object or its children.
    /// </summary>
    void Start()
    {
        if (target == null)
        {
            target = GetComponentInChildren<UISprite>();
        }
    }

    /// <summary>
    /// Hovering out and releasing both return to normalSprite, so releasing while still hovered
    /// shows normal, not hover.
    /// </summary>
    void OnHover(bool isOver)
    {
        if (target != null)
        {
            target.spriteName = isOver ? hoverSprite : normalSprite;
            target.MakePixelPerfect();
        }
    }

    void OnPress(bool pressed)
    {
        if (target != null)
        {
            target.spriteName = pressed ? pressedSprite : normalSprite;
            target.MakePixelPerfect();
        }
    }
}
