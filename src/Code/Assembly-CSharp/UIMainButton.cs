/*
 * Shows a badge on a button, with the sprite and count label chosen by the Tip string.
 */
using UnityEngine;

public class UIMainButton : UIButton
{
    public UISprite spBack;
    public UILabel lbCnt;

    public string Tip
    { 
        set 
        {
            switch(value)
            {
                // A single space hides the badge, "!" and "full" pick fixed sprites without
                // touching the count text, and any other value becomes the count.
                case " ":
                    spBack.alpha = 0.0f;
                    lbCnt.text = string.Empty;
                    break;
                case "!":
                    spBack.alpha = 1.0f;
                    spBack.spriteName = "uitxt_1";
                    break;
                case "full":
                    spBack.alpha = 1.0f;
                    spBack.spriteName = "uitxt_2";
                    break;
                default:
                    spBack.alpha = 1.0f;
                    lbCnt.text = value;
                    break;
            }
            spBack.MakePixelPerfect();
        } 
    }
}
