/*
 * Enables dragging of the reward text only when the label's scaled height is at least the panel's
 * clip height; dragging starts disabled.
 */
using UnityEngine;

public class RewardList : MonoBehaviour
{
    public UILabel mLabelText;
    public UIPanel mPanel;
    public UIDragPanelContents mDragPanelContents;

     void Start()
    {
        mDragPanelContents.enabled = false;
    }

     void Update()
    {
    }

     public void SetText(string txt)
     {
         mLabelText.text = txt;
         // NGUI clipRange.w is the clip height: a label 300 units tall at scale 1 in a 200-unit
         // clip turns dragging on.
         if (NGUIMath.CalculateRelativeWidgetBounds(mLabelText.transform).size.y * mLabelText.transform.localScale.y < mPanel.clipRange.w)
         {
             mDragPanelContents.enabled = false;
         }
         else
         {
             mDragPanelContents.enabled = true;
         }
     }
}
