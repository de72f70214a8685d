/*
 * A three-state sprite button: it shows normalSprite at start, pressedSprite while held and
 * invalidSprite while disabled, and resizes to native pixels after each swap. The write-only
 * bInvalid property also turns the GameObject's collider off or on, which stops or resumes NGUI
 * press events.
 */
using UnityEngine;

public class ImageButton3 : MonoBehaviour
{
    public UISprite target;
    public string normalSprite;
    public string invalidSprite;
    public string pressedSprite;

    // Use this for initialization
    void Start()
    {
        if (target == null)
            target = GetComponentInChildren<UISprite>();

        if (normalSprite != string.Empty)
        {
            target.spriteName = normalSprite;
            target.MakePixelPerfect();
        }
     
    }

    void OnPress(bool pressed)
    {
        if (target != null)
        {
            // An empty sprite name skips the swap, so a button without a pressed sprite keeps its
            // current look.
            string spriteName = pressed ? pressedSprite : normalSprite;
            if(spriteName != string.Empty)
            {
                target.spriteName = spriteName;
        target.MakePixelPerfect();
            }
        }
    }

    public bool bInvalid
    {
        set
        {
            if (value)
            {
                collider.enabled = false;
                if (invalidSprite != string.Empty)
                {
                    target.spriteName = invalidSprite;
                    target.MakePixelPerfect();
                }
            }
            else
            {
                collider.enabled = true;
                if (normalSprite != string.Empty)
                {
                    target.spriteName = normalSprite;
                    target.MakePixelPerfect();
                }
            }
        }
    }
}
