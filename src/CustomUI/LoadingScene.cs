/*
 * At start, sizes the tip background spTip to the help label's printed text, scaled by the label
 * and padded by 160 horizontally and 20 vertically. It also adds an AutoScale component when none
 * is present.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour
{
    public UISlider slider;
    public UILabel lbProgress;
    public UILabel lbHelp;
    
    public UISlicedSprite spTip;

    // Use this for initialization
    void Start()
    {
        Vector2 vec =  lbHelp.font.CalculatePrintedSize(lbHelp.text, true, UIFont.SymbolStyle.None);
        spTip.cachedTransform.localScale = new Vector3(vec.x * lbHelp.cachedTransform.localScale.x + 160, vec.y * lbHelp.cachedTransform.localScale.y + 20, 1);

        AutoScale asl = GetComponent<AutoScale>();
        if (asl == null)
        {
            this.gameObject.AddComponent<AutoScale>();
        }
    }
    
    // Update is called once per frame
    void Update()
    {
    }
}
